namespace com.telrania.dice.legends.model.dto
{
	/// <summary>
	/// Game-server extension a request goes to. The name is the extension command sent and
	/// received (SmartFoxProxy parses replies with Enum.Parse); the number travels in
	/// BaseCommand.serviceType, where 0 is kept for the login command.
	/// </summary>
	public enum ServiceType
	{
		PROFILE = 1,
		LOBBY = 2,
		JACKPOT = 3,
		H2H = 4,
		TOURNAMENT = 5,
		GAME_PLAY = 6,
		BONUS = 7,
		GIFT = 8
	}
}
