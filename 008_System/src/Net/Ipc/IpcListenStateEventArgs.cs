using System;
#if !WindowsCE
#endif

#if PocketPC
namespace System.Net.Ipc
#elif Smartphone
namespace System.Net.Ipc
#elif WindowsCE
namespace System.Net.Ipc
#else
namespace System.Net.Ipc
#endif
{
    public class IpcListenStateEventArgs : EventArgs
    {
        public IpcListenState State { get; private set; }

        internal IpcListenStateEventArgs(IpcListenState state)
        {
            this.State = state;
        }
    }
}
