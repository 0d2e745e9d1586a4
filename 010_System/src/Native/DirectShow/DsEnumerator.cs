using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Lists the devices of one filter category through the system device enumerator, wrapping
	/// each moniker as T. The list is read afresh on every access.
	/// </summary>
	[ComVisible(false)]
	public class DsEnumerator<T> : DsObject<ICreateDevEnum> where T : DsMoniker
	{
		private static readonly Guid CLSID_SystemDeviceEnum = new Guid("62be5d10-60eb-11d0-bd3b-00a0c911ce86");

		private readonly Guid _Category;

		public DsEnumerator(Guid category)
			: base(CLSID_SystemDeviceEnum)
		{
			_Category = category;
		}

		/// <summary>
		/// Empty when the enumerator could not be created or the category holds no device
		/// (CreateClassEnumerator returns S_FALSE and no enumerator then).
		/// </summary>
		public List<T> Objects
		{
			get
			{
				List<T> result = new List<T>();
				IEnumMoniker monikers;
				Guid category = _Category;

				if((MPUnknown != null) && (MPUnknown.CreateClassEnumerator(ref category, out monikers, 0) == (int)HRESULT.S_OK) && (monikers != null))
				{
					IMoniker[] array = new IMoniker[1];

					while(monikers.Next(1, array, IntPtr.Zero) == (int)HRESULT.S_OK)
					{
						result.Add((T)Activator.CreateInstance(typeof(T), array[0]));
					}

					Marshal.ReleaseComObject(monikers);
				}

				return result;
			}
		}

		public T this[int index] => Objects.ElementAtOrDefault(index);
		public T this[string name] => Objects.FirstOrDefault(x => x.Name == name);
		public T this[Guid clsid] => Objects.FirstOrDefault(x => x.ClassId == clsid);
	}
}
