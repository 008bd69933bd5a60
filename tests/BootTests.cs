using Xunit;

namespace Tests
{
	public class BootTests
	{
		// the logo shows (with the game's cursor, set at start), a key fades it, the movie plays, a key skips it
		// and scene "Asura" is activated
		[Fact]
		public void KeysFadeTheLogoThenSkipTheMovieIntoTheGame()
		{
			// The second look is spelt "Log" so that its output can be told apart from the earlier
			// "show Logo" when it is read back.
			HostRun run = HostRun.Play(string.Join("\n",
				"wait 0.5", "show Logo", "show Cursor",
				"press Space", "wait 0.5", "show Log",
				"wait 0.6", "show Movie",
				"press Return", "wait 0.5", "show"));

			Assert.Equal(0, run.ExitCode);
			Assert.EndsWith("Logo (0.0, 0.0, 0.0)", run.After("show Logo"));
			Assert.Contains("\nCursor Cursor, hot spot (0.0, 0.0)\n", run.After("show Cursor"));
			Assert.EndsWith("Logo (0.0, 0.0, 0.0) alpha 0.50", run.After("show Log"));
			Assert.Contains("Movie (0.0, 0.0, 0.0) playing Intro; texture Intro (playing)", run.After("show Movie"));
			Assert.Contains("-- scene Asura", run.After("show"));
		}
	}
}
