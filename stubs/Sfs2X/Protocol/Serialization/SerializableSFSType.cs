// Replacement for the SmartFox 2X client: marker for classes that PutClass/GetClass can carry.
namespace Sfs2X.Protocol.Serialization
{
	/// <summary>
	/// Implemented by classes sent as SmartFox classes: their instance fields are written with the
	/// class name, and the class needs a parameterless constructor to be rebuilt.
	/// </summary>
	public interface SerializableSFSType
	{
	}
}
