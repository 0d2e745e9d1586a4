/*
 * Network stream over a CommonRfcommStream that answers DataAvailable by asking the child stream.
 */
using System;
using System.Net.Sockets;

namespace System.Net.Bluetooth.Stacks
{
    internal sealed class CommonWrappedNetworkStream : WrappedNetworkStream
    {
        private readonly CommonRfcommStream _ChildWrs;

        #region Constructor
        internal CommonWrappedNetworkStream(CommonRfcommStream childWrs)
            : base(childWrs)
        {
            // The base constructor has already received the child before this check runs, so a
            // disconnected child is rejected only after base construction.
            if (!childWrs.Connected)
            {
                throw new ArgumentException(
                    "Child stream must be connected.");
            }
            _ChildWrs = childWrs;
        }
        #endregion

        public override bool DataAvailable
        {
            get { return _ChildWrs.DataAvailable; }
        }
    }
}
