/*
 * Abstract base for HID collection controls: derived types supply the enumerator, Count and
 * indexer, and the non-generic IEnumerable.GetEnumerator forwards to the generic one, so both ways
 * of enumerating yield the same sequence.
 */
using System.Collections.Generic;
using System.Native.DeviceManagement.Hid.Headers;
using System.Native.DeviceManagement.Hid.HidCollections.ReportFields;

namespace System.Native.DeviceManagement.Hid.HidCollections
{
	internal abstract class HidCollectionBase<T> :
		HidControlBase,
		IHidCollection<T>
		where T : IHidControl
	{
		#region IEnumerable<T>

		public abstract IEnumerator<T> GetEnumerator();

		#endregion

		#region IEnumerable

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region IReadOnlyCollection<T>

		public abstract int Count { get; }

		#endregion

		#region IReadOnlyList<T>

		public abstract T this[int index] { get; }
		#endregion
	}
}
