/*
 * Plugs XmlSerializer into SerializedBinaryProtocol, writing each message as XML to the output
 * stream and reading it back. IpcPingMessage and IpcAcknowledgement are registered as extra types
 * of the IpcMessage root.
 */
using System.IO;
using System.Net.Ipc.Messages;
using System.Xml.Serialization;


namespace System.Net.Ipc.Protocols {
    internal class XmlSerializationProtocol : SerializedBinaryProtocol {
        private XmlSerializer _Serializer = new XmlSerializer(typeof( IpcMessage ), new[] {
			typeof(IpcPingMessage),
			typeof(IpcAcknowledgement)});

        protected override IIpcMessage DeserializeMessage(Stream stream) {
            // A deserialized object that does not implement IIpcMessage comes back as null.
            return this._Serializer.Deserialize(stream) as IIpcMessage;
        }
        protected override void SerializeMessage(IIpcMessage message, Stream outputStream) {
            this._Serializer.Serialize(outputStream, message);
        }
    }
}
