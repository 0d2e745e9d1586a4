using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Native.DeviceManagement
{
    /// <summary>
    /// Represents a collection of <see cref="IMessageMonitor"/>.
    /// </summary>
    internal class DeviceMessageMonitorHandler : IMessageMontitorHandler
    {
        private object _SyncRoot = new object();
        private IDictionary<IDeviceMessageMonitor, SafeHandle> _InternalCollection;
        private IntPtr _Recipient;


        public DeviceMessageMonitorHandler()
        {
            _InternalCollection = new Dictionary<IDeviceMessageMonitor, SafeHandle>();
        }


        /// <summary>
        /// Gets the message monitor.
        /// </summary>
        /// <value>
        /// The message monitor type.
        /// </value>
        public Type MonitorType
        {
            get { return typeof(IDeviceMessageMonitor); }
        }


        /// <summary>
        /// Gets a value indicating whether this <see cref="IMessageMonitorCollection"/> is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the collection is read-only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get { return false; }
        }


        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count { get; private set; }


        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(IMessageMonitor item)
        {
            var monitor = item as IDeviceMessageMonitor;
            if (monitor == null)
            {
                throw new InvalidOperationException();
            }

            lock (_SyncRoot)
            {
                // Before a window handle is known, the monitor is stored with a null handle;
                // OnWindowMessage registers it once the first message arrives.
                _InternalCollection.Add(monitor, _Recipient != IntPtr.Zero ? RegisterDeviceNotification(_Recipient, monitor) : null);
                Count = _InternalCollection.Count;
            }
        }


        public void Clear()
        {
            lock (_SyncRoot)
            {
                // Entries still waiting for a window have null handles, so only real registrations
                // are released.
                foreach (var safeHandle in _InternalCollection.Values.Where(x => x != null))
                {
                    safeHandle.Dispose();
                }
                _InternalCollection.Clear();
                Count = 0;
            }
        }


        /// <summary>
        /// Determines whether the collection contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the item is found; otherwise <c>false</c>.</returns>
        public bool Contains(IMessageMonitor item)
        {
            lock (_SyncRoot)
            {
                var monitor = item as IDeviceMessageMonitor;
                return monitor != null && _InternalCollection.ContainsKey(monitor);
            }
        }


        /// <summary>
        /// Copies the items to the specified array, starting at the specified index.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="arrayIndex">The index in the array at which copying begins.</param>
        public void CopyTo(IMessageMonitor[] array, int arrayIndex)
        {
            lock (_SyncRoot)
            {
                // Throws if the array has too little room after arrayIndex; entries copied before
                // that stay written.
                foreach (IDeviceMessageMonitor monitor in _InternalCollection.Keys)
                {
                    array[arrayIndex++] = monitor;
                }
            }
        }


        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the item is succesfully removed; otherwise <c>false</c>.</returns>
        public bool Remove(IMessageMonitor item)
        {
            bool result = false;
            var monitor = item as IDeviceMessageMonitor;
            SafeHandle safeHandle;

            lock (_SyncRoot)
            {
                // Items that are not device monitors are never stored, so they return false here
                // instead of throwing.
                if (monitor != null && _InternalCollection.TryGetValue(monitor, out safeHandle))
                {
                    if (safeHandle != null)
                    {
                        safeHandle.Dispose();
                    }
                    _InternalCollection.Remove(monitor);
                    Count = _InternalCollection.Count;
                    result = true;
                }
            }

            return result;
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="IEnumerator{T}"/> that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="IEnumerator{T}"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<IMessageMonitor> GetEnumerator()
        {
            // Enumerates the live key collection without the lock, so an Add or Remove during
            // enumeration makes it throw.
            return _InternalCollection.Keys.Cast<IMessageMonitor>().GetEnumerator();
        }


        /// <summary>
        /// Called when a Windows messages is intercepted.
        /// </summary>
        /// <param name="hRecipient">The application window handle.</param>
        /// <param name="m">The message to be evaluated.</param>
        /// <param name="handled">if set to <c>true</c> [handled].</param>
        public void OnWindowMessage(IntPtr hRecipient, ref Message m, ref bool handled)
        {
            IDeviceMessageMonitor[] monitors;
            IDeviceMessageMonitor[] array;
            int index;
            IDeviceMessageMonitor monitor;

            // register device notification handles, if applicable
            if (_Recipient == IntPtr.Zero)
            {
                _Recipient = hRecipient;
                lock (_SyncRoot)
                {
                    // Copied to an array because the loop writes values into the dictionary, which
                    // would break a live key enumeration.
                    array = _InternalCollection.Keys.ToArray();
                    for (index = 0; index < array.Length; index++)
                    {
                        monitor = array[index];
                        _InternalCollection[monitor] = RegisterDeviceNotification(_Recipient, monitor);
                    }
                }
            }

            // raise the events, if applicable
            if (!handled && m.Msg == NativeConstants.WM_DEVICECHANGE && m.LParam != IntPtr.Zero)
            {
                DeviceChangedEventArgs e = new DeviceChangedEventArgs(ref m);
                lock (_SyncRoot)
                {
                    // The snapshot is taken under the lock, but monitors are called outside it, so
                    // a monitor can add or remove monitors without deadlocking or breaking the
                    // loop.
                    monitors = _InternalCollection.Keys.ToArray();
                }
                for (array = monitors, index = 0; index < array.Length; index++)
                {
                    monitor = array[index];
                    monitor.OnDeviceChanged(e);
                    // Stops at the first monitor that marks the event handled; monitors later in
                    // the order never see it.
                    if (e.Handled)
                    {
                        break;
                    }
                }
                handled = e.Handled;
            }
        }


        private SafeHandle RegisterDeviceNotification(IntPtr hWnd, IDeviceMessageMonitor monitor)
        {
            // The filter buffer is freed once registration returns; only the returned registration
            // handle lives on.
            using (SafeHandle hBroadcast = Win32.Alloc(monitor.NotificationFilter))
            {
                return Win32.RegisterDeviceNotification(hWnd, hBroadcast, monitor.NotificationType);
            }
        }


        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="DeviceMessageMonitorHandler"/> is reclaimed by garbage collection.
        /// </summary>
        ~DeviceMessageMonitorHandler()
        {
            Dispose(false);
        }


        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Nulling the collection after clearing makes a second Dispose call do nothing.
            if (_InternalCollection != null)
            {
                Clear();
                _InternalCollection = null;
            }
        }
    }
}
