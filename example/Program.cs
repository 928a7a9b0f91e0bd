// The start: plays Magic Breaker from standard input, one command a line (see README).
using System;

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
			if (!Game.Run(line))
			{
				break;
			}
			Console.Write(Game.Describe());
		}
	}
}
