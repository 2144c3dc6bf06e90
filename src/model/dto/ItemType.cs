namespace com.telrania.dice.legends.model.dto
{
	/// <summary>
	/// Kind of an item template; ItemTemplate keeps it as an int. The dice skin is named both DICE
	/// and avatar_dice by its users, so both names give the same value.
	/// </summary>
	public enum ItemType
	{
		DICE = 1,
		avatar_dice = DICE
	}
}
