// Runs the host as the player starts it: a new process on a script, with its own save folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The printed output and the exit code of one finished host process.
	/// </summary>
	public sealed class HostRun
	{
		public readonly string Output;
		public readonly int ExitCode;

		HostRun(string output, int exitCode)
		{
			Output = output;
			ExitCode = exitCode;
		}

		// a new profile, then Play and New Game: the tutorial prompt
		public static readonly string NewGame = string.Join("\n",
			"wait 0.5", "press Space", "wait 1.2", "press Space", "wait 1",
			"press Return", "wait 0.3", "type Arjun", "wait 0.1", "press Return", "wait 0.5", "press Return", "wait 1.5",
			"click Play", "wait 0.5", "click NewGame", "wait 0.5", "");

		// a new profile, a new NoobLike campaign as the Warrior, the loading screen, and "press to start"
		public static readonly string NewCampaign = NewGame + string.Join("\n", "click TutorialPromptNo", "wait 0.5",
			"click TutorialConfirmPromptNo", "wait 0.5", "click NoobLike", "wait 0.5", "click StartRun", "wait 12",
			"click PressToStart", "wait 2", "");

		// the logo and the movie skipped, the saved profile picked: the main menu
		public const string ToTheMenu = "wait 0.5\npress Space\nwait 1.2\npress Space\nwait 1\npress Return\nwait 1.5\n";

		// the hero swings all around him, with the mouse at each of the eight points in turn, that many rounds
		public static string Swings(int rounds)
		{
			// The eight points circle the screen's middle (960, 540), starting below it. Each
			// point gets one swing and 0.6 s.
			string round = string.Concat(new[] { "960 800", "1400 800", "1400 540", "1400 280", "960 280", "500 280", "500 540", "500 800" }
				.Select(at => "mouse " + at + "\npress Space\nwait 0.6\n"));
			return string.Concat(Enumerable.Repeat(round, rounds));
		}

		public static string NewSaveFolder()
		{
			// A unique folder under the temp path, so no two runs share save files.
			string path = Path.Combine(Path.GetTempPath(), "asura-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		public static HostRun Play(string script, string saveFolder = null)
		{
			// The host is run from its built assembly under dotnet.
			var start = new ProcessStartInfo("dotnet", "\"" + typeof(Host.Program).Assembly.Location + "\"")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
			};
			// ASURA_DATA points the host at its save folder. A new empty one is used when none is
			// given.
			start.Environment["ASURA_DATA"] = saveFolder ?? NewSaveFolder();
			using (Process p = Process.Start(start))
			{
				p.StandardInput.Write(script);
				// Closing the input ends the script, so the host reaches its end after the last
				// command.
				p.StandardInput.Close();
				// Standard error is read alongside standard output, so neither pipe fills up and
				// stalls the process.
				var error = p.StandardError.ReadToEndAsync();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				// The error text follows the output, so asserts and failure messages see both.
				return new HostRun(output + error.Result, p.ExitCode);
			}
		}

		// the text that "show" printed after the given command (its first run, or its last)
		public string After(string command) { return Shown(command, Output.IndexOf("> " + command + "\n", StringComparison.Ordinal)); }

		public string Last(string command) { return Shown(command, Output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal)); }

		string Shown(string command, int at)
		{
			// This skips "> ", the command and the newline. For "show HP" that is 7 + 3 = 10
			// characters.
			if (at >= 0) at += command.Length + 3;
			// A missing echo fails the test with the whole output to read.
			Assert.True(at >= 0, "the script never ran: " + command + "\n" + Output);
			// The shown text ends at the next echoed command, or at the end of the output.
			int end = Output.IndexOf("\n> ", at, StringComparison.Ordinal);
			return end < 0 ? Output.Substring(at) : Output.Substring(at, end - at);
		}
	}
}
