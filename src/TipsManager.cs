using UnityEngine;

public static class TipsManager
{
    public static string GetNextTip()
    {
        // Reloads and splits the tip file on every call; a file with no non-empty lines makes
        // tips[0] throw.
        var tips = (Resources.Load("Tips", typeof(TextAsset)) as TextAsset).text.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        var num = PlayerPrefs.GetInt("LastTip", 0);
        // Wraps to 0 after the last tip, e.g. with 4 tips the order is 1, 2, 3, 0.
        num = num + 1 < tips.Length ? num + 1 : 0;
        PlayerPrefs.SetInt("LastTip", num);
        return tips[num];
    }
}
