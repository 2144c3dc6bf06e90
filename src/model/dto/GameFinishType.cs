namespace com.telrania.dice.legends.model.dto
{
	/// <summary>
	/// How a game ended, from the FINISH_TYPE room variable: played to the end, a client failed to
	/// load, the server ended it, or a player left.
	/// </summary>
	public enum GameFinishType
	{
		NORMAL,
		LOAD_FAILED,
		SERVER_ZONK,
		USER_LEAVE
	}
}
