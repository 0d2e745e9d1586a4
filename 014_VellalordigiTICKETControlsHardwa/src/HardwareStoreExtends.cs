using System;
using System.Linq;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware
{
	/// <summary>
	/// Allocation from a store: its devices are tried in their sort order (primary devices before
	/// fallbacks) and the first that accepts the allocation is taken.
	/// </summary>
	public static class HardwareStoreExtends
	{
		public static bool TryAllocate<TDevice>(this HardwareStore<TDevice> store, out TDevice result)
			where TDevice : IHardwareDevice, IComparable<TDevice>
		{
			result = store.Devices.OrderBy(x => x).FirstOrDefault(x => x.TryAllocate());
			return result != null;
		}

		/// <exception cref="InvalidOperationException">No device of the store could be allocated.</exception>
		public static TDevice Allocate<TDevice>(this HardwareStore<TDevice> store)
			where TDevice : IHardwareDevice, IComparable<TDevice>
		{
			TDevice result;
			if (!store.TryAllocate(out result))
			{
				throw new InvalidOperationException(string.Format("Unable to allocate a device from '{0}'", store.GetType().FriendlyName()));
			}
			return result;
		}
	}
}
