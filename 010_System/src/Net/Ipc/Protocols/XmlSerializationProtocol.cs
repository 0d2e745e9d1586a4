/*
 * Supplies the framed binary protocol's serialize and deserialize steps with XML serialization, so
 * each message body after the start byte and length prefix is XML text.
 */
namespace System.Net.Ipc.Protocols
{
  using System.IO;
  using System.Net.Ipc.Messages;
  using System.Xml.Serialization;

  internal class XmlSerializationProtocol : SerializedBinaryProtocol
  {
    /// <summary>
    /// The serializer is rooted at IpcMessage and also lists the ping and acknowledgement types, so
    /// those derived messages can be written and read back.
    /// </summary>
    private XmlSerializer _Serializer = new XmlSerializer(typeof(IpcMessage), new Type[] { typeof(IpcPingMessage), typeof(IpcAcknowledgement) });

    protected override IIpcMessage DeserializeMessage(Stream stream)
    {
      return (IIpcMessage)this._Serializer.Deserialize(stream);
    }

    protected override void SerializeMessage(IIpcMessage message, Stream outputStream)
    {
      this._Serializer.Serialize(outputStream, message);
    }
  }
}
