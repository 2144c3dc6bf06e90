namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// Kind of game a template starts. GameTemplate keeps it as an int, so the order of the members
	/// gives the values the server sends.
	/// </summary>
	public enum GameType {
		H2H,
		TOURNAMENT,
		JACKPOT
	}
}
