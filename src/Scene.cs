namespace com.telrania.dice.legends
{
	/// <summary>
	/// The game's scenes. A value's name is the Unity scene name (Scene.Lobby.ToString() is
	/// "Lobby"), so the names must match the scenes in the build or their asset bundles.
	/// </summary>
	public enum Scene
	{
		Preloader,
		Loading,
		Login,
		Lobby,
		JackpotLobby,
		TournamentLobby,
		JackpotGameplay,
		HeadToHeadGameplay,
		TournamentGameplay,
		TutorialJackpotGameplay,
		Debug
	}
}
