using Sfs2X.Entities.Variables;

namespace com.telrania.dice.legends.service.network.impl
{
	/// <summary>
	/// User proxy whose variables are kept hidden from other users: every variable it sets is
	/// private, so when it is sent the server shows it to this user only.
	/// </summary>
	public class SmartFoxHiddenUserVariableProxy<TVariable> : SmartFoxUserProxy<TVariable>
	{
		public override void SetVariable<T>(TVariable variable, T value)
		{
			User.SetVariable(new SFSUserVariable(VariableNames[variable], value) { IsPrivate = true });
		}
	}
}
