using System.Linq;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.view.ftue.lobby;
using com.telrania.dice.legends.view.lobby.gameselector;
using LocalServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The tutorials of a first start as the host's player taps them (roll, the highlighted dice, save, the result's
	/// close; the buttons the lobby tutorial guides), and the tutorial progress they are chosen by and save.
	/// </summary>
	public class TutorialTests
	{
		private const string Status = "client/api/client/profile/tutorial.GET.json";

		private static string Saved
		{
			get { return PlayerPrefs.GetString(DataKey.TutorialState.ToString()); }
		}

		[Fact]
		public void AFirstStartPlaysTheGameplayTutorialToItsEndAndGoesOnToTheLobby()
		{
			TestApp.Start(TestApp.DataWith(Status, "{ \"status\": \"\" }"), login: "guest");
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby", 40));

			Assert.Equal(new[] { "TutorialJackpotGameplay", "Loading", "Lobby" }, TestApp.ScenesLoaded.SkipWhile(s => s != "TutorialJackpotGameplay"));
			// The Roll step's checkpoint was saved, then the pass took its place.
			Assert.Contains(GameServerStandIn.HttpRequests, r => r.Method == "POST" && r.Path.EndsWith("/profile/tutorial") && r.Body.Contains("GameplayTutorial:"));
			Assert.Equal("GameplayTutorial", Saved);
		}

		[Fact]
		public void TheLobbyTutorialRunsOnceAndItsLastStepStartsTheHeadToHeadGame()
		{
			var device = TestApp.Start(TestApp.DataWith(Status, "{ \"status\": \"GameplayTutorial\" }"), login: "guest");
			// The pass is kept once the client service has answered its POST, which may come after the game's scene.
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "HeadToHeadGameplay" && Saved == "GameplayTutorial,LobbyTutorial", 40));
			Assert.True(TestApp.Asked("H2hSearchGameRequest"));
			Assert.Equal("GameplayTutorial,LobbyTutorial", Saved);

			TestApp.Start(TestApp.DataWith(Status, "{ \"status\": \"GameplayTutorial\" }"), device, "guest");
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby" && TestApp.Find<GameTemplateButton>() != null && TestApp.Find<LobbyTutorialController>() == null));
			TestApp.RunFor(5);
			Assert.Equal("Lobby", TestApp.ActiveScene);
		}

		[Fact]
		public void ALobbyTutorialLeftAfterItsCheckpointResumesThereAndRunsToItsEnd()
		{
			// Left at the game's button, the second step: a restart would guide the profile button first and save its checkpoint.
			TestApp.Start(TestApp.DataWith(Status, "{ \"status\": \"GameplayTutorial,LobbyTutorial:" + Animator.StringToHash("SelectGame") + "\" }"), login: "guest");
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "HeadToHeadGameplay" && Saved == "GameplayTutorial,LobbyTutorial", 40));
			Assert.True(TestApp.Asked("H2hSearchGameRequest"));
			Assert.DoesNotContain(GameServerStandIn.HttpRequests, r => r.Method == "POST" && r.Path.EndsWith("/profile/tutorial") && r.Body.Contains("LobbyTutorial:" + Animator.StringToHash("Profile")));
		}

		[Fact]
		public void TheProgressIsLoadedFromTheClientServiceOnceThenTheDevicesCopyWins()
		{
			var device = TestApp.Start(TestApp.DataWith(Status, "{ \"status\": \"GameplayTutorial\" }"), login: "guest");
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
			Assert.DoesNotContain("TutorialJackpotGameplay", TestApp.ScenesLoaded);
			Assert.Equal("GameplayTutorial", Saved);

			TestApp.Start(TestApp.DataWith(Status, "{ \"status\": \"\" }"), device, "none");
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
			Assert.DoesNotContain("TutorialJackpotGameplay", TestApp.ScenesLoaded);
			Assert.DoesNotContain(GameServerStandIn.HttpRequests, r => r.Method == "GET" && r.Path.EndsWith("/profile/tutorial"));
		}
	}
}
