namespace com.telrania.dice.legends.model.dto
{
	/// <summary>
	/// Server room variables; the server variable name is the member name.
	/// </summary>
	public enum GameRoomVariable
	{
		GAME_STATUS,
		CURRENT_PLAYER,
		DICE,
		SELECTED_DICE,
		TURN_TIMER_START,
		WINNER_PLAYER,
		FINISH_TYPE,
		FINISH_MAX_ROUND,
		JACKPOT_BALANCE,
		JACKPOT_LAST_WINNER
	}
}
