/*
 * Provides a print method that takes any object and does nothing with it.
 */
using UnityEngine;

public static class Print
{
	public static void print (object output)
	{
	}
}
