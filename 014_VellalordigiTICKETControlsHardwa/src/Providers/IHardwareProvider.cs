/*
 * A source that exposes a read-only observable list of devices of one type.
 */
using System;
using System.Collections.ObjectModel;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers
{
	public interface IHardwareProvider<TDevice>
		where TDevice : IHardwareDevice, IComparable<TDevice>
	{
		ReadOnlyObservableCollection<TDevice> Devices { get; }
	}
}
