namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// What an item condition counts. ItemCondition stores it as an int.
	/// </summary>
	public enum ConditionParameterType {
		H2H_WIN,
		TOURNAMENT_WIN,
		JACKPOT_WIN
	}
}
