/*
 * Keeps an ordered, editable list of report provider templates, seeded with three, and picks the
 * first one whose usage equals a report descriptor's usage. The collection and list members
 * forward directly to the inner list. TryGetReportProvider never returns a stored entry. It
 * creates a new instance of the matched entry's type and assigns the descriptor to it, so the
 * stored entries only act as templates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Native;
using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.Reports;
using System.Native.DeviceManagement.Hid.HidCollections;

namespace System.Native.DeviceManagement.Hid.Reports
{
	internal class DefaultReportProviderStore : IReportProviderStore
	{
		private readonly IList<IReportProvider> _InternalList;

		#region Constructors

		public DefaultReportProviderStore()
		{
			// The order matters, because the first matching entry wins in TryGetReportProvider.
			_InternalList = new List<IReportProvider> { new ScannedDataReportProvider(), new ValueReportProvider(), new TriggerReportProvider() };
		}

		#endregion

		#region IReportProviderStore Members

		public int Count { get { return _InternalList.Count; } }

		public bool IsReadOnly { get { return _InternalList.IsReadOnly; } }

		public void Add(IReportProvider item)
		{
			_InternalList.Add(item);
		}

		public void Clear()
		{
			_InternalList.Clear();
		}

		public bool Contains(IReportProvider item)
		{
			return _InternalList.Contains(item);
		}

		public void CopyTo(IReportProvider[] array, int arrayIndex)
		{
			_InternalList.CopyTo(array, arrayIndex);
		}

		public bool Remove(IReportProvider item)
		{
			return _InternalList.Remove(item);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<IReportProvider> GetEnumerator()
		{
			return _InternalList.GetEnumerator();
		}

		#endregion

		#region IList<IReportProvider> Members

		public IReportProvider this[int index]
		{
			get
			{
				return _InternalList[index];
			}
			set
			{
				_InternalList[index] = value;
			}
		}

		public int IndexOf(IReportProvider item)
		{
			return _InternalList.IndexOf(item);
		}

		public void Insert(int index, IReportProvider item)
		{
			_InternalList.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			_InternalList.RemoveAt(index);
		}

		#endregion

		#region IReportProviderStore Members

		/// <summary>
		/// Instead of returning false, this throws when the provider, the descriptor or either
		/// usage is null. Because TryGetReportProvider calls it for each entry, a null-usage entry
		/// reached during the search raises an exception there.
		/// </summary>
		public bool CanProcess(IReportProvider provider, IHidReportDescriptor reportDescriptor)
		{
			if (provider == null)
			{
				throw new ArgumentNullException("provider");
			}

			if (reportDescriptor == null)
			{
				throw new ArgumentNullException("reportDescriptor");
			}

			if (provider.Usage == null)
			{
				throw new ArgumentException("Report processor usage is null", "provider");
			}

			if (reportDescriptor.Usage == null)
			{
				throw new ArgumentException("Report usage is null", "reportDescriptor");
			}

			return provider.Usage.Equals(reportDescriptor.Usage);
		}

		public bool TryGetReportProvider(IHidReportDescriptor reportDescriptor, out IReportProvider result)
		{
			// FirstOrDefault stops at the first match, so later entries are not checked. An empty
			// list or no match leaves result null and returns false.
			var provider = _InternalList.FirstOrDefault(x => CanProcess(x, reportDescriptor));
			if (provider != null)
			{
				// Activator.CreateInstance needs a public parameterless constructor on the matched
				// type, or it throws. State held by the stored template is not carried over to the
				// new instance.
				result = (IReportProvider)Activator.CreateInstance(provider.GetType());
				result.ReportDescriptor = reportDescriptor;
			}
			else
			{
				result = null;
			}
			return result != null;
		}

		#endregion
	}
}
