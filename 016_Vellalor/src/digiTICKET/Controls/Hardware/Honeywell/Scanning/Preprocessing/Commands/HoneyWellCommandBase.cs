/*
 * Builds a command's three-byte prefix from the abstract PrefixByte1 to PrefixByte3 properties on
 * first access, then returns that same cached array on later calls.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands
{
    internal abstract class HoneyWellCommandBase : IHoneywellCommand
    {
        private byte[] _Prefix;

        public abstract byte PrefixByte1 { get; }

        public abstract byte PrefixByte2 { get; }

        public abstract byte PrefixByte3 { get; }

        public byte[] Prefix
        {
            get
            {
                if (_Prefix == null)
                    _Prefix = new[] { PrefixByte1, PrefixByte2, PrefixByte3 };

                return _Prefix;
            }
        }
    }
}
