using com.telrania.dice.legends.model.ftue;
using com.telrania.dice.legends.view.ftue;
using com.telrania.dice.legends.view.ftue.gameplay;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The gameplay tutorial on a first start, and the tutorial progress it is chosen by and saves.</summary>
	public class TutorialTests
	{
		private const string Status = "client/api/client/profile/tutorial.GET.json";

		[Fact]
		public void AFirstStartPlaysTheGameplayTutorialFromTheRollTapToItsScriptedRoll()
		{
			TestApp.Start(TestApp.DataWith(Status, "{ \"status\": \"\" }"), login: "guest");
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "TutorialJackpotGameplay"));
			Assert.True(TestApp.RunUntil(() => TestApp.Find<GameplayTutorial>() != null && TestApp.Find<GameplayTutorial>().Animator.CurrentState == "Bank"));

			var mediator = TestApp.Find<GameplayTutorial>().GetComponent<GameplayTutorialMediator>();
			Assert.Equal(new[] { 1, 5, 2, 3, 4, 6 }, mediator.TutorialGameplayModel.RoundDice);
			// The Roll step is its checkpoint, kept under the tutorial's name.
			int checkpoint;
			Assert.True(mediator.TutorialService.GetTutorialState("GameplayTutorial", out checkpoint));
			Assert.Equal(Animator.StringToHash("Roll"), checkpoint);
		}

		[Fact]
		public void APassedGameplayTutorialGoesStraightToTheLobby()
		{
			TestApp.Start(TestApp.DataWith(Status, "{ \"status\": \"GameplayTutorial\" }"), login: "guest");
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
			Assert.DoesNotContain("TutorialJackpotGameplay", TestApp.ScenesLoaded);
		}

		[Fact]
		public void SavingTheStateAgainAddsNoEmptyPassedTutorial()
		{
			var state = new TutorialState();
			state.Deserialize("");
			state.ActiveTutorialState["LobbyTutorial"] = 7;
			state.PassTutorial("GameplayTutorial");
			state.Deserialize(state.Serialize());
			state.Deserialize(state.Serialize());

			Assert.Equal(new[] { "GameplayTutorial" }, state.PassedTutorials);
			Assert.Equal(7, state.ActiveTutorialState["LobbyTutorial"]);
		}
	}
}
