/*
 * Wraps a HID usage or usage page as a numeric Id plus a description that HidDeviceManager looks
 * up only when Description or ToString is first read.
 */
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.HidCollections
{
	public sealed class Usage
	{
		public ushort Id { get; private set; }

		private OnDemand<string> _Description;
		public string Description { get { return _Description.Value; } }

		/// <summary>
		/// A page-only usage takes the page number itself as its Id.
		/// </summary>
		internal Usage(HID_USAGE_PAGE page)
		{
			this.Id = (ushort)page;
			this._Description = new OnDemand<string>(() => HidDeviceManager.GetUsagePageDescription(page));
		}

		internal Usage(HID_USAGE_PAGE page, ushort usageId)
		{
			this.Id = usageId;
			this._Description = new OnDemand<string>(() => HidDeviceManager.GetUsageDescription(page, usageId));
		}

		public override string ToString()
		{
			return this.Description;
		}
	}
}
