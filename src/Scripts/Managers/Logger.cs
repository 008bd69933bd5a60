// The game's trace log: a line to standard output.
public static class Logger
{
	public static void Trace(string message)
	{
		System.Console.WriteLine(message);
	}
}
