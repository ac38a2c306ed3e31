/*
 * Reads the Scenery text resource, splits it at ten-dash separators, keeps the first non-empty
 * block and splits that at lone asterisk lines into Sceneries.
 */
using UnityEngine;
using System;

public static class ParseScenario
{
    public static string[] Sceneries;
 
    public static void LoadScenarios()//Only for planet 1 scenario
    {
		string[] separator = new string[1];
		separator[0] = "----------";
		string[] scenarios = ((TextAsset)Resources.Load("Scenery",typeof(TextAsset))).text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
		separator[0] = "\n*\n";
		Sceneries = scenarios[0].Split(separator, StringSplitOptions.RemoveEmptyEntries);
    }

}
