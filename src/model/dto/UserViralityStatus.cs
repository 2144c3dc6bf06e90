namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// Status sent with UpdateUserViralityRequest, stored there as an int; no client code names a
	/// member.
	/// </summary>
	public enum UserViralityStatus {
	}
}
