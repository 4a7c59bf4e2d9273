// Stand-in of Unity's player (not the engine): starts the game at scene 0 and reads commands from standard input.
using System;

public static class Program
{
	public static void Main()
	{
		Player.Start();
		Player.Run(Console.In);
	}
}
