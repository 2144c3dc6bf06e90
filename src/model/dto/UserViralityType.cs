namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// Kind of virality state asked for or updated; the requests store it as an int, and no
	/// client code names a member.
	/// </summary>
	public enum UserViralityType {
	}
}
