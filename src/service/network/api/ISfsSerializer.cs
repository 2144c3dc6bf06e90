/*
 * Two-way conversion between a serializable type T and an Sfs2X ISFSObject.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.service.network.api
{
    public interface ISfsSerializer<T> where T : SerializableSFSType
    {
        ISFSObject Serialize(T data);
        T Deserialize(ISFSObject data);
    }
}
