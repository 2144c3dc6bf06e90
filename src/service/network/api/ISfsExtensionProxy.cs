/*
 * Request and response routing for one Sfs2X extension. CreateRequest builds a request for message
 * type T from parameters and a room, and HandleResponse receives a serializable response together
 * with a request guid. Handlers register per message type and request uuid, with a flag for a
 * single delivery.
 */
using System;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;
using Sfs2X.Entities;

namespace com.telrania.dice.legends.service.network.api
{
    public interface ISfsExtensionProxy
    {
        void HandleResponse(SerializableSFSType response, string requestGuid);
        IRequest CreateRequest<T>(ISFSObject parameters, Room room) where T : SerializableSFSType;

        void AddResponseHandler(
            Type messageType,
            Action<SerializableSFSType> handler,
            string requestUuid,
            bool once);

        /// <summary>
        /// Unlike the add overloads, removal takes no once flag.
        /// </summary>
        void RemoveResponseHandler(Type messageType, Action<SerializableSFSType> handler, string requestUuid);
        void AddResponseHandler<T>(Action<T> handler, string requestUuid, bool once) where T : SerializableSFSType;
        void RemoveResponseHandler<T>(Action<T> handler, string requestUuid) where T : SerializableSFSType;
    }
}
