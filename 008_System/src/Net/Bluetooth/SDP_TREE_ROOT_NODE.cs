using System;
using System.IO;

#if PocketPC
namespace System.Net.Bluetooth
#elif Smartphone
namespace System.Net.Bluetooth
#elif WindowsCE
namespace System.Net.Bluetooth
#else
namespace System.Native
#endif
{
#if WindowsCE
	[System.CLSCompliant(false)]
#endif

    public struct SDP_TREE_ROOT_NODE
    {
        public SDP_NODE RootNode;
        public byte[] Source;

        private SDP_TREE_ROOT_NODE(SDP_NODE root, byte[] source)
        {
            this.RootNode = root;
            this.Source = source;
        }

        public static SDP_TREE_ROOT_NODE Parse(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            SDP_TREE_ROOT_NODE root;
            using (BinaryReader reader = new ServiceRecordReader(new System.IO.MemoryStream(value)))
            {
                SDP_NODE node = SDP_NODE.Parse(reader);
                root = new SDP_TREE_ROOT_NODE(node, value);
            }
            return root;
        }
    }
}
