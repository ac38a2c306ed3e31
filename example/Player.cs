/*
 * Drives the game from text: Start loads the "Run" scene through Scene.Build and runs a frame, and
 * Do turns each line into a message to a named object, an Escape press, a mouse x, a wait or a
 * printout. Send and key run one frame at once, while mouse and print run none.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does Unity's part for a player: loads the scene, runs the frames and hands in taps and keys.
/// </summary>
public static class Player
{
	public static void Start()
	{
		Host.Load("Run", Scene.Build);
		Host.Frame();
	}

	/// <summary>Carries out one command line; see the README for the commands.</summary>
	public static void Do(string line)
	{
		// Runs of spaces make no empty words, and a blank line gives none and does nothing.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			// A command whose guard fails, such as send with only two words, falls through to the
			// help line.
			case "send" when words.Length >= 3:
				GameObject target = Host.FindAny(words[1]);
				if (target == null || !target.activeInHierarchy)
				{
					Console.WriteLine(words[1] + ": not on the screen");
					return;
				}
				// A fourth word gives true only when it is exactly "true" and false otherwise;
				// without it the message gets null.
				target.SendMessage(words[2], words.Length > 3 ? (object)(words[3] == "true") : null);
				Host.Frame();
				break;
			case "key" when words.Length == 2 && words[1] == "escape":
				Input.PressKey(KeyCode.Escape);
				Host.Frame();
				break;
			case "mouse" when words.Length == 2:
				Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0, 0);
				break;
			case "wait" when words.Length == 2:
				// Seconds round to whole frames: if FrameTime were 0.02, wait 1 would give 50. The
				// loop stops early once the game quits.
				int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Host.FrameTime);
				for (int i = 0; i < frames && !Host.quit; i++) Host.Frame();
				break;
			case "print" when words.Length == 2:
				Console.WriteLine(words[1] + ": " + Show(Host.FindAny(words[1])));
				break;
			default:
				Console.WriteLine("commands: send PATH MESSAGE [true|false], key escape, mouse X, wait SECONDS, print PATH");
				break;
		}
	}

	static string Show(GameObject go)
	{
		if (go == null) return "not found";
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) return "\"" + label.text.Replace("\n", "\\n") + "\"";
		return (go.activeInHierarchy ? "shown" : "hidden") + " at " + go.transform.position;
	}
}
