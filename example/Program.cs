// The start: plays Magic Breaker from standard input, one command a line (see README).
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Game.Start();
		Console.Write(Game.Describe());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Game.Run(line) || Application.isQuitRequested)
			{
				break;
			}
			Console.Write(Game.Describe());
		}
	}
}
