using System;
using UnityEngine;

/// <summary>
/// Starts the game: builds the title scene and reads typed commands from standard input, one a
/// line: click PATH METHOD [ARG] | type PATH TEXT | key NAME | wait SECONDS | show [PATH] | quit.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host.Boot(Application.persistentDataPath);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Console.Write(Host.Run(line));
	}
}
