namespace com.telrania.dice.legends.model.dto
{
	/// <summary>
	/// Result code of a server operation, carried as an int in ErrorData.errorCode. Success is 0;
	/// callers name it OK, SUCCESS or NoError.
	/// </summary>
	public enum ErrorCode
	{
		OK = 0,
		SUCCESS = OK,
		NoError = OK,
		MAINTENANCE_MODE = 1
	}
}
