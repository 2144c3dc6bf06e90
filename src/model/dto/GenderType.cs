namespace com.telrania.dice.legends.model.dto
{
	/// <summary>
	/// User gender, sent as an int in LoginCommand.genderType.
	/// </summary>
	public enum GenderType
	{
		UNKNOWN = 0,
		MALE = 1,
		FEMALE = 2
	}
}
