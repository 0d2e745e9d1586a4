/*
 * Cancelable device-change event data whose device instance comes through a wrapped delegate, not
 * as a value passed in directly.
 */
using System;
using System.ComponentModel;

namespace System.Native.DeviceManagement {
  public class CancelDeviceChangeEventArgs : CancelEventArgs {
    public CancelDeviceChangeEventArgs(Func<DEVINST> getDeviceInstDelegate, bool cancel)
      : base(cancel) {
      // A null delegate is rejected here, at construction, and not when DeviceInst is read.
      if (getDeviceInstDelegate == null)
        throw new ArgumentNullException("getDeviceInstDelegate");
      this._DeviceInst = new OnDemand<DEVINST>(getDeviceInstDelegate);
    }

    public DEVINST DeviceInst {
      get { return this._DeviceInst.Value; }
    }

    private OnDemand<DEVINST> _DeviceInst;
  }
}
