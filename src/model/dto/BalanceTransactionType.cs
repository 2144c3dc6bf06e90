namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// Reason of a balance change in a ProgressDataPush, which stores it as an int.
	/// </summary>
	public enum BalanceTransactionType {
		LEVEL_UP_BONUS
	}
}
