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
			HostRun run = HostRun.Play(HostRun.NewGame + string.Join("\n", "click TutorialPromptNo", "wait 0.5",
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
