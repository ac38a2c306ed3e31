/*
 * When enabled, a click ends the current level through the GameLogic object, which is looked up at
 * start only in the scene named "Run". TurnOnLoadScreen enables a loading texture chosen by screen
 * orientation.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour
{
    [SerializeField]
    private string SceneName;
    private GameLogic MainLink;
    public int tab;
    [SerializeField]
    private int type;
    public bool enabl = true;

    void Start()
    {
        if (Application.loadedLevelName == "Run")
        {
            MainLink = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        }
    }

    void OnClick()
    {

        if (enabl)
        {
            MainLink.EndLevel();
        }
    }

    void TurnOnLoadScreen()
    {
        Transform loadScreen = GameObject.Find("LoadingScreen").transform;
        // Portrait screens get the 1024 texture; landscape or square screens get the 768 texture.
        if (Screen.height > Screen.width)
            loadScreen.FindChild("LoadingScreen1024").guiTexture.enabled = true;
        else
            loadScreen.FindChild("LoadingScreen768").guiTexture.enabled = true;

    }
}
