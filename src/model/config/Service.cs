namespace com.telrania.dice.legends.model.config
{
	/// <summary>
	/// REST services of the network config; the names are the keys of its "Services" object.
	/// </summary>
	public enum Service
	{
		Client,
		Asset,
		Capi,
		Coupon,
		Inapp
	}
}
