namespace com.telrania.dice.legends.model.dto
{
	/// <summary>
	/// Server user variables; the server variable name is the member name.
	/// </summary>
	public enum GameUserVariable
	{
		PROFILE,
		GAME_STATUS,
		DICE,
		SELECTED_DICE,
		SCORE_PANEL,
		ROUND_SCORE,
		ROUND_NUMBER,
		TOTAL_SCORE,
		TURN_TIMER_START,
		PLACE,
		PRIZE,
		WINNER
	}
}
