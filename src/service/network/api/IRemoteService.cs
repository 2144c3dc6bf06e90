/*
 * Connection and request layer keyed by ServiceType. It connects from a config or from a host and
 * port, and can reconnect or disconnect. Request bodies must be Sfs2X-serializable types; they are
 * sent either with an optional uuid and no reply handler, or paired with a typed response
 * callback. Response handlers register per service and message type, either untyped with an
 * explicit Type or generic in T.
 */
using System;
using com.telrania.dice.legends.model.dto;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;

namespace com.telrania.dice.legends.service.network.api
{
    public interface IRemoteService
    {
        event Action ConnectionEstablish;
        event Action ConnectionError;
        event Action ConnectionLost;

        bool IsConnected { get; }
        void Connect(ConfigData config);
        void Connect(string host, int port);
        void Reconnect();
        void Disconnect();

        /// <summary>
        /// uuid defaults to null, so callers that leave it out send no request id.
        /// </summary>
        void SendRequest<T>(ServiceType service, T body, string uuid = null) where T : SerializableSFSType;
        void SendRequest<T0, T1>(ServiceType service, T0 body, Action<T1> responseHandler)
            where T0 : SerializableSFSType
            where T1 : SerializableSFSType;

        void AddResponseHandler(
            ServiceType service,
            Type messageType,
            Action<SerializableSFSType> handler);

        /// <summary>
        /// Takes the same service, type and handler as AddResponseHandler, so the delegate passed
        /// there has to be kept to name it here.
        /// </summary>
        void RemoveResponseHandler(
            ServiceType service,
            Type messageType,
            Action<SerializableSFSType> handler);

        void AddResponseHandler<T>(ServiceType service, Action<T> handler) where T : SerializableSFSType;
        void RemoveResponseHandler<T>(ServiceType service, Action<T> handler) where T : SerializableSFSType;
    }
}
