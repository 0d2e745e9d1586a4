/*
 * Sealed RFCOMM stream that adds nothing, passing the port, interface and factory straight to
 * WidcommRfcommStreamBase.
 */
using System.Net.Bluetooth.Protocols.Rfcomm;

namespace System.Net.Bluetooth.Stacks.Widcomm
{
    internal sealed class WidcommRfcommStream : WidcommRfcommStreamBase
    {
        internal WidcommRfcommStream(IRfcommPort port, IRfCommIf rfCommIf, WidcommBluetoothFactoryBase factory)
            : base(port, rfCommIf, factory)
        {
        }
    }
}
