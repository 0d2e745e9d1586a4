/*
 * Base for report providers that are bound to one HID usage. Derived classes give the Usage and
 * build typed reports from raw bytes, and the explicit IReportProvider.CreateReport exposes those
 * reports as IHidReport. Assigning a report descriptor runs OnReportChanged, which rejects
 * descriptors whose usage is missing or differs from the provider's.
 */
using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.Headers;
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.HidCollections.ReportFields;

namespace System.Native.DeviceManagement.Hid.Reports
{
	public abstract class ReportProviderBase<TReport> : IReportProvider
		where TReport : IHidReport
	{
		private IHidReportDescriptor _ReportDescriptor;

		protected abstract TReport CreateReport(byte[] data);

		public abstract Usage Usage { get; }

		public HIDP_REPORT_TYPE ReportType
		{
			// Reading ReportType dereferences the descriptor, so one must have been assigned
			// first.
			get { return _ReportDescriptor.ReportType; }
		}

		public IHidReportDescriptor ReportDescriptor
		{
			get { return _ReportDescriptor; }
			set
			{
				// Assigning the same reference again skips OnReportChanged entirely.
				if (_ReportDescriptor != value)
				{
					var lastValue = _ReportDescriptor;
					_ReportDescriptor = value;
					OnReportChanged(lastValue, value);
				}
			}
		}

		IHidReport IReportProvider.CreateReport(byte[] data)
		{
			return (IHidReport)CreateReport(data);
		}

		protected virtual void OnReportChanged(IHidReportDescriptor oldValue, IHidReportDescriptor newValue)
		{
			// A null descriptor, which clears the provider, passes without any usage check.
			if (newValue != null)
			{
				if (newValue.Usage == null)
					throw new ArgumentException("Usage is null", "newValue");
				if (!this.Usage.Equals(newValue.Usage))
					throw new ArgumentException("Invalid usage", "newValue");
			}
		}
	}
}
