using System;

/// <summary>
/// Starts the game and reads commands, one a line, until the end of input or quit.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host.launch();
		Console.WriteLine(Host.screen());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			string problem = Host.command(line);
			if (problem != null)
				Console.WriteLine(problem);
			Console.WriteLine(Host.screen());
		}
	}
}
