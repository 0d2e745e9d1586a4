/*
 * Lists the device's wireless radios through ordinal entry points in ossvcs.dll and switches them
 * on or off. The native call returns a linked list of RadioDeviceDetails structs. The list is
 * wrapped in SafeDevicesListHandle so that disposing it calls FreeDevicesList, and the list is
 * only walked through its Next pointers inside that using block. Each RadioDevice holds a copy of
 * one struct. Setting IsEnabled goes through ChangeRadioState with a type selector, then calls
 * Refresh, which enumerates the list again.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32.SafeHandles.jvm;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;
using System.Reflection.Emit;

namespace System.Native
{
    public static class RadioDeviceManager
    {
        /// <summary>
        /// The state argument is 1 for on and 0 for off. The wrapper below treats a return of 0 as
        /// success.
        /// </summary>
        [DllImport("ossvcs.dll", EntryPoint = "#273")]
        private static extern int ChangeRadioState(IntPtr hDevice, int state, SaveAction sa);

        /// <summary>
        /// On return, the ref holds the head of the list. A nonzero result is treated as failure by
        /// GetWirelessDeviceListHandle.
        /// </summary>
        [DllImport("ossvcs.dll", EntryPoint = "#276")]
        private static extern int GetWirelessDevices(ref IntPtr hDevicesList, int flags);

        /// <summary>
        /// It is public so that SafeDevicesListHandle.ReleaseHandle can call it.
        /// </summary>
        [DllImport("ossvcs.dll", EntryPoint = "#280")]
        public static extern int FreeDevicesList(IntPtr hDevicesList);

        /// <summary>
        /// Like the three properties after it, this enumerates all devices again on every read and
        /// returns the first one of the matching type, or null if there is none.
        /// </summary>
        public static RadioDevice WiFiDevice
        {
            get { return AllDevices.FirstOrDefault(x => x.Type == DeviceType.WiFi); }
        }

        public static RadioDevice BluetoothDevice
        {
            get { return AllDevices.FirstOrDefault(x => x.Type == DeviceType.Bluetooth); }
        }

        public static RadioDevice PhoneDevice
        {
            get { return AllDevices.FirstOrDefault(x => x.Type == DeviceType.Phone); }
        }

        public static RadioDevice UnknownDevice
        {
            get { return AllDevices.FirstOrDefault(x => x.Type == DeviceType.Unknown); }
        }

        /// <summary>
        /// Nothing is cached: each read queries the native list and builds new RadioDevice objects.
        /// </summary>
        public static RadioDevice[] AllDevices
        {
            get
            {
                return GetRadioDevices();
            }
        }

        /// <summary>
        /// For example, true becomes 1, and the call reports true only if the native result is 0.
        /// </summary>
        public static bool ChangeRadioState(IntPtr hDevice, bool state, SaveAction sa)
        {
            return ChangeRadioState(hDevice, state ? 1 : 0, sa) == 0;
        }

        /// <summary>
        /// The handle owns the list, so the caller must dispose it to free the native memory.
        /// </summary>
        private static SafeHandle GetWirelessDeviceListHandle(int flags)
        {
            var handle = new IntPtr();

            if (GetWirelessDevices(ref handle, flags) != 0)
            {
                throw new Exception("Error while getting list of radio devices!");
            }

            return new SafeDevicesListHandle(handle, true);
        }

        /// <summary>
        /// Each struct is copied in list order until a zero Next pointer is reached. If the head is
        /// zero, the result is an empty array.
        /// </summary>
        public static RadioDeviceDetails[] GetWirelessDevices(int flags)
        {
            var ret = new List<RadioDeviceDetails>();

            using (var list = GetWirelessDeviceListHandle(flags))
            {
                IntPtr next = list.DangerousGetHandle();
                while (next != IntPtr.Zero)
                {
                    // marshal the pointer to a struct
                    RadioDeviceDetails details = MarshalIntPtr.ToStruct<RadioDeviceDetails>(next);

                    // update the pointer to where the next struct starts
                    next = details.Next;

                    ret.Add(details);
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Unlike GetWirelessDevices, this passes each struct's native address to the action while
        /// the list is still alive. ChangeRadioState uses that address as the device handle.
        /// </summary>
        private static void InvokeOnWirelessDevices(
            Action<RadioDeviceDetails, IntPtr> action,
            int flags)
        {
            using (var list = GetWirelessDeviceListHandle(flags))
            {
                IntPtr next = list.DangerousGetHandle();
                while (next != IntPtr.Zero)
                {
                    // set up our data structure to receive RadioDeviceDetails
                    // marshal the pointer to a struct
                    RadioDeviceDetails details = MarshalIntPtr.ToStruct<RadioDeviceDetails>(next);

                    action.Invoke(details, next);


                    // update the pointer to where the next struct starts
                    next = details.Next;
                }
            }
        }

        public static RadioDevice[] GetRadioDevices()
        {
            RadioDeviceDetails[] ddList = GetWirelessDevices(0);
            RadioDevice[] ret = new RadioDevice[ddList.Length];
            for (int i = 0; i < ddList.Length; i++)
            {
                ret[i] = new RadioDevice(ddList[i]);
            }
            return ret;
        }

        /// <summary>
        /// Every device the selector matches is switched. The result reflects only the last
        /// matching call, and it is false if nothing matches.
        /// </summary>
        internal static bool ChangeRadioState(Func<RadioDeviceDetails, bool> radioSelector, bool value)
        {
            bool retVal = false;

            InvokeOnWirelessDevices(
                (device, hDevice) =>
                {
                    if (radioSelector(device))
                    {
                        retVal = RadioDeviceManager.ChangeRadioState(hDevice, value, SaveAction.RadioDevicesPreSave);
                    }
                },
                flags: 0);

            return retVal;
        }
    }

    /// <summary>
    /// Properties read the copied struct, so they go stale until Refresh is called.
    /// </summary>
    public class RadioDevice
    {
        private RadioDeviceDetails _RadioDeviceDetails;

        public string DeviceName
        {
            get { return Marshal.PtrToStringUni(_RadioDeviceDetails.DeviceName); }
        }

        public string DisplayName
        {
            get { return Marshal.PtrToStringUni(_RadioDeviceDetails.DisplayName); }
        }

        /// <summary>
        /// Managed maps to WiFi, Phone to Phone and Bluetooth to Bluetooth. Any other native type
        /// maps to Unknown.
        /// </summary>
        public DeviceType Type
        {
            get
            {
                return
                    (_RadioDeviceDetails.DeviceType == RadioDevType.RadioDevicesManaged)
                        ? DeviceType.WiFi :
                    (_RadioDeviceDetails.DeviceType == RadioDevType.RadioDevicesPhone)
                        ? DeviceType.Phone :
                    (_RadioDeviceDetails.DeviceType == RadioDevType.RadioDevicesBluetooth)
                        ? DeviceType.Bluetooth :
                    DeviceType.Unknown;
            }
        }

        /// <summary>
        /// This is null when the native state is neither on nor off.
        /// </summary>
        public bool? IsEnabled
        {
            get
            {
                return
                     _RadioDeviceDetails.State == RadioState.RadioDevicesStateOn ? true :
                     _RadioDeviceDetails.State == RadioState.RadioDevicesStateOff ? false :
                     new bool?();
            }
            set
            {
                Func<RadioDeviceDetails, bool> selector = null;

                var prevEnabled = IsEnabled;
                // Assigning null or the current value does nothing. For example, setting true on a
                // device that is already on makes no native call.
                if ((prevEnabled != value) && (value != null))
                {
                    if (selector == null) selector = x => (int)x.DeviceType == (int)this.Type;

                    // On success, Refresh re-reads the state so that IsEnabled reports the new
                    // value. A failed call, including the case where no device matches, throws.
                    if (RadioDeviceManager.ChangeRadioState(selector, (bool)value))
                    {
                        Refresh();
                    }
                    else
                    {
                        throw new InvalidOperationException("Unable to set radio state");
                    }
                }
            }
        }

        internal RadioDevice(RadioDeviceDetails radioDeviceDetails)
        {
            _RadioDeviceDetails = radioDeviceDetails;
        }

        /// <summary>
        /// The snapshot is replaced with that of the first device of the same Type in a fresh
        /// enumeration. First throws if no such device remains.
        /// </summary>
        public void Refresh()
        {
            _RadioDeviceDetails = RadioDeviceManager.AllDevices.First(x => x.Type == this.Type)._RadioDeviceDetails;
        }
    }

    /// <summary>
    /// A head pointer of 0 or -1 counts as invalid, and ReleaseHandle is not run for it.
    /// </summary>
    class SafeDevicesListHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        #region Methods

        public SafeDevicesListHandle(IntPtr handle, Boolean ownsHandle) :
            base(ownsHandle)
        {
            base.SetHandle(handle);
        }

        /// <summary>
        /// This always reports success, whatever FreeDevicesList returns.
        /// </summary>
        protected override Boolean ReleaseHandle()
        {
            RadioDeviceManager.FreeDevicesList(base.handle);
            return (true);
        }
        #endregion
    }
}
