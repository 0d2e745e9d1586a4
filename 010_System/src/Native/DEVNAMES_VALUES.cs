/*
 * Managed counterpart of DEVNAMES that holds the four values as strings instead of offsets.
 */
using System.Native;
namespace System.Native
{
    public struct DEVNAMES_VALUES
    {
        public string Driver;
        public string Device;
        public string Output;
        public string Default;
    }
}
