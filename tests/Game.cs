using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene as a new player's first launch and drives it with the example's
/// commands. Every static of the game and the stand-ins is put back first, as in a new process.
/// </summary>
public sealed class Game
{
	public const string P = Scene.P;

	public static Game Start()
	{
		foreach (Assembly assembly in new[] { typeof(Settings).Assembly, typeof(Host).Assembly })
		{
			foreach (Type type in assembly.GetTypes())
			{
				if (type.ContainsGenericParameters) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (type.TypeInitializer == null) continue;
				// Runs the static initializer again; reflection's Invoke leaves one that has run alone.
				var init = new DynamicMethod("init", null, Type.EmptyTypes, type.Module, true);
				ILGenerator il = init.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				((Action)init.CreateDelegate(typeof(Action)))();
			}
		}
		var game = new Game();
		game.Capture(Player.Start);
		return game;
	}

	public string Output = string.Empty;

	string Capture(Action action)
	{
		TextWriter old = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); }
		finally { Console.SetOut(old); }
		Output += writer.ToString();
		return writer.ToString();
	}

	/// <summary>Carries out the commands and gives what they printed.</summary>
	public string Do(params string[] commands)
	{
		return Capture(() => { foreach (string c in commands) Player.Do(c.Replace("P/", P + "/")); });
	}

	/// <summary>What the screen shows at the path: a label's text without quotes, or where the object is.</summary>
	public string Show(string path)
	{
		string shown = Do("print " + path);
		shown = shown.Substring(shown.IndexOf(": ") + 2).TrimEnd();
		return shown.StartsWith("\"") ? shown.Trim('"') : shown;
	}

	public bool Shown(string path) { return Show(path).StartsWith("shown"); }

	public static T Get<T>(string path) where T : Component { return Host.FindAny(path.Replace("P/", P + "/")).GetComponent<T>(); }

	public static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	public static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>Starts a run from the home screen, through the tutorial if it shows.</summary>
	public void StartRun()
	{
		Do("send P/PanelLowButtons/ButtonRun OnClick");
		for (int i = 1; i <= 2 && Shown("P/PanelStudy"); i++) Do("send P/PanelStudy/Texture" + i + " OnClick");
	}

	public static GameLogic Logic { get { return Get<GameLogic>("GameLogic"); } }

	public static bool Crashed { get { return (bool)Field(Get<Character>("Animal"), "crashed"); } }

	public static Transform Runner { get { return Host.FindAny("Animal").transform; } }

	/// <summary>Lays one of GameLogic's prefabs on the runner's lane, dz ahead of it.</summary>
	public static GameObject Ahead(string name, float dz, float y = 0)
	{
		GameLogic logic = Logic;
		foreach (string field in new[] { "bonuses", "barriersMain", "barriersAlt", "barriersBase", "coins" })
			foreach (Transform prefab in (Transform[])Field(logic, field))
				if (prefab.name == name)
					return ((Transform)UnityEngine.Object.Instantiate(prefab, new Vector3(Runner.position.x, y, Runner.position.z + dz), Quaternion.identity)).gameObject;
		return null;
	}

	/// <summary>Puts the runner further down the track; the track is laid on from there.</summary>
	public static void Skip(float z)
	{
		Runner.position = new Vector3(0, 0, z);
	}

	/// <summary>Takes the laid track away and lays no more, so that only what a test lays is met.</summary>
	public static void ClearTrack()
	{
		GameLogic logic = Logic;
		logic.notGenFood = true;
		foreach (string list in new[] { "collectiblesOnLevel", "listOfAllThings" })
		{
			foreach (GameObject thing in (System.Collections.Generic.List<GameObject>)Field(logic, list)) UnityEngine.Object.Destroy(thing);
			((System.Collections.Generic.List<GameObject>)Field(logic, list)).Clear();
		}
	}

	/// <summary>The runner passes through what it meets.</summary>
	public static void Ghost() { Runner.GetComponent<BoxCollider>().enabled = false; }
}
