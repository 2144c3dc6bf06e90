namespace com.telrania.dice.legends.model.dto
{
	/// <summary>
	/// Status of a game, kept by the server in the GAME_STATUS room and user variables as an int;
	/// the order of the members gives the values.
	/// </summary>
	public enum GameStatus
	{
		PREPARE,
		WAIT_CLIENT_READY,
		PREPARE_STARTED,
		STARTED,
		FINISH
	}
}
