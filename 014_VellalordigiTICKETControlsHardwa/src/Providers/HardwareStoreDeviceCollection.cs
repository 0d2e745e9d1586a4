using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers
{
    /// <summary>
    /// The devices of every provider of a store in one list, which follows the providers' own
    /// lists as devices arrive and leave.
    /// </summary>
    internal class HardwareStoreDeviceCollection<TDevice> : ObservableCollection<TDevice>
        where TDevice : IHardwareDevice, IComparable<TDevice>
    {
        public void Add(IHardwareProvider<TDevice> provider)
        {
            foreach (var device in provider.Devices)
            {
                Add(device);
            }

            ((INotifyCollectionChanged)provider.Devices).CollectionChanged += OnProviderDevicesChanged;
        }

        private void OnProviderDevicesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (TDevice device in e.OldItems)
                {
                    Remove(device);
                }
            }

            if (e.NewItems != null)
            {
                foreach (TDevice device in e.NewItems)
                {
                    Add(device);
                }
            }
        }
    }
}
