namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// How many places a top rating request asks for; GetTopRatingTournamentRequest stores it as an
	/// int.
	/// </summary>
	public enum TopRatingLimitType {
		TOP_3
	}
}
