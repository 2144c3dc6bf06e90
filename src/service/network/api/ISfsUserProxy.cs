/*
 * Variable proxy bound to a settable Sfs2X user.
 */
using Sfs2X.Entities;

namespace com.telrania.dice.legends.service.network.api
{
    public interface ISfsUserProxy<TVariable> : IRemoteVariableProxy<TVariable>
    {
        User User { get; set; }
    }
}
