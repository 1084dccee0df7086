// Starts the game in the console: each argument is one step of the player's finger (see README.md).
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main (string[] args) {
			GameHost.Boot();
			foreach (string step in args) GameHost.Do(step);
			PlayerPrefs.Save();
			Console.WriteLine("--- screen ---");
			foreach (string line in GameHost.ScreenText()) Console.WriteLine(line);
			return Host.Errors.Count == 0 ? 0 : 1;
		}
	}
}
