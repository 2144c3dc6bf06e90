/*
 * Drives the program's launch through TestApp: the preloader's checks, the login screen, the
 * lobby's start chain and a second start on the same device folder. Results are read from the
 * active scene, from ScenesLoaded, from the requests the game server received, and from the text
 * of the preloader popup. Launch failures show a code in parentheses, such as (5), (1), (8) or
 * (2), and the tests match on that code. The one test that changes the process-wide internet
 * reachability sets it back in a finally block.
 */
using com.telrania.dice.legends.view.login.components;
using com.telrania.dice.legends.view.preloader.components;
using Host;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Launch, preloader, login screen and the lobby's start chain, from ApplicationRoot.</summary>
	public class StartupTests
	{
		/// <summary>
		/// Gives null while no PreloaderPopupView exists, which is why every condition checks for
		/// null before it calls Contains or StartsWith.
		/// </summary>
		private static string Message()
		{
			var popup = TestApp.Find<PreloaderPopupView>();
			return popup == null ? null : SceneBuilder.Get<Text>(popup, "_messageText").text;
		}

		[Fact]
		public void FreshInstallShowsTheLoginScreenAndAGuestChoiceReachesTheLobbyThenTheNextStartGoesThereDirectly()
		{
			// Start returns the persistent folder it used, which is kept so that the second start
			// runs on the same device storage.
			var device = TestApp.Start();
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Login"));

			var buttons = TestApp.Find<LoginButtons>();
			// Invoking onClick directly has the same effect as the player's tap on the guest
			// button.
			SceneBuilder.Get<Button>(buttons, "_guestLogin").onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
			// The lobby's start chain ends with the gifts state.
			Assert.True(TestApp.RunUntil(() => TestApp.Asked("GetDailyGiftRequest")));
			// Checked only after the chain has ended, so the order of the profile request against
			// the other requests is not tested.
			Assert.True(TestApp.Asked("ProfileDataRequest"));

			// A second start on the same folder: the choice saved by the first start skips the
			// login screen.
			TestApp.Start(persistentData: device);
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
			// Start clears ScenesLoaded, so this list holds only the second start's scenes, with
			// no Login scene among them.
			Assert.Equal(new[] { "Preloader", "Lobby" }, TestApp.ScenesLoaded);
		}

		/// <summary>
		/// A null content deletes the config file, which shows (5); maintenance set to true shows
		/// (1); a newer LatestReleaseVersionClient, given as 0.9.0 and as 0.10.0, shows the new
		/// version message.
		/// </summary>
		[Theory]
		[InlineData("network-config.json", null, "(5)")]
		[InlineData("network-config.json", "{\"variables\": {\"MaintenanceMode\": \"true\", \"LatestReleaseVersionClient\": \"0.4.1.2201\"}}", "(1)")]
		[InlineData("network-config.json", "{\"variables\": {\"MaintenanceMode\": \"false\", \"LatestReleaseVersionClient\": \"0.9.0\"}}", "new version")]
		[InlineData("network-config.json", "{\"variables\": {\"MaintenanceMode\": \"false\", \"LatestReleaseVersionClient\": \"0.10.0\"}}", "new version")]
		public void TheLaunchStopsOnAMissingConfigMaintenanceOrANewerClient(string file, string content, string shown)
		{
			TestApp.Start(TestApp.DataWith(file, content));
			// The popup text is also passed as the assertion's message, so a timeout reports what
			// the popup said.
			Assert.True(TestApp.RunUntil(() => Message() != null && Message().Contains(shown)), Message());
			Assert.NotEqual("Preloader", TestApp.ActiveScene);
		}

		[Fact]
		public void WithoutInternetTheLaunchStopsOnItsMessage()
		{
			// The setting is process-wide, so the finally block restores a reachable network for
			// the tests that run after this one.
			UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.NotReachable;
			try
			{
				TestApp.Start();
				Assert.True(TestApp.RunUntil(() => Message() != null && Message().StartsWith("No internet connection.")), Message());
				// Not even the Preloader scene is recorded, whereas a normal start records it
				// first.
				Assert.Empty(TestApp.ScenesLoaded);
			}
			finally
			{
				UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		[Fact]
		public void AFailedClientServiceLoginShowsCode8()
		{
			// Deleting login.json makes the client service login fail; the guest choice is passed
			// to Start in place of a tap on the login screen.
			TestApp.Start(TestApp.DataWith("client/api/client/login.json", null), login: "guest");
			Assert.True(TestApp.RunUntil(() => Message() != null && Message().Contains("(8)")), Message());
			Assert.Equal("Preloader", TestApp.ActiveScene);
		}

		[Fact]
		public void AGameServerLoginErrorGoesBackToTheLoginScreen()
		{
			// Replaces the game server's LoginRequest answer with an error. The launch still
			// reaches the Lobby scene, then falls back to Login and shows (2), not the server's
			// own code 8.
			var data = TestApp.DataWith("sfs/LoginRequest.json", "{\"error\": {\"code\": 8, \"message\": \"maintenance\"}}");
			TestApp.Start(data, login: "guest");
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Login"));
			Assert.Contains("(2)", Message());
		}
	}
}
