using System.Native;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// SDP attribute identifiers (Bluetooth Assigned Numbers, SDP). Text attributes sit at an
    /// offset from a language base; the primary language's base is 0x0100.
    /// </summary>
    public enum ServiceAttributeId : ushort
    {
        /// <summary>The service name in the primary language: base 0x0100, offset 0x0000.</summary>
        ServiceName = 0x0100,
    }

    /// <summary>
    /// One attribute of a <see cref="ServiceRecord"/>: the id node and the value node that follows
    /// it. A text value is its bytes; a sequence is an object array of its elements' values.
    /// </summary>
    public class ServiceAttribute
    {
        public ServiceAttribute(SDP_NODE id, SDP_NODE value)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            if (value == null)
                throw new ArgumentNullException("value");

            Id = (ServiceAttributeId)Convert.ToUInt16(id.Value);
            Value = GetValue(value);
        }

        public ServiceAttributeId Id { get; private set; }

        public object Value { get; private set; }

        private static object GetValue(SDP_NODE node)
        {
            if (node.Link == null)
                return node.Value;

            var result = new object[node.Link.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = GetValue(node.Link[i]);
            return result;
        }
    }
}
