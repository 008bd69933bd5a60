using Xunit;

namespace Tests
{
	public class CampaignTests
	{
		// JOBS #7: Start → no tutorial → NoobLike → the Warrior → the loading screen → press to start, and the hero
		// stands at the floor's start with the HUD up and the floor's rooms built around
		[Fact]
		public void ANewCampaignStartsOnFloorOne()
		{
			HostRun run = HostRun.Play(string.Join("\n",
				"wait 0.5", "press Space", "wait 1.2", "press Space", "wait 1",
				"press Return", "wait 0.3", "type Arjun", "wait 0.1", "press Return", "wait 0.5", "press Return", "wait 1.5",
				"click Play", "wait 0.5", "click NewGame", "wait 0.5", "click TutorialPromptNo", "wait 0.5",
				"click TutorialConfirmPromptNo", "wait 0.5", "click NoobLike", "wait 0.5", "show WarriorState",
				"click StartRun", "wait 2", "show LoadingText", "wait 10", "show PressToStart",
				"click PressToStart", "wait 2", "show Asura", "show Stamina", "show Floor1"));

			Assert.Contains("text \"Start\"", run.After("show WarriorState"));
			Assert.Contains("LoadingScreen/LoadingText (", run.After("show LoadingText"));
			Assert.Contains("LoadingScreen/PressToStart (", run.After("show PressToStart"));
			Assert.Contains("\nAsura (0.0, 0.6, 0.0)", run.After("show Asura"));
			Assert.Contains("HUD/Stamina (", run.After("show Stamina"));
			string floor = run.After("show Floor1");
			Assert.Contains("/Floor1Boss (", floor);
			Assert.Contains("/Floor1CorridorStraight (", floor);
		}
	}
}
