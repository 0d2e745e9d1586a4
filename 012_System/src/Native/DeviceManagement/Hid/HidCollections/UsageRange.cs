/*
 * Presents an inclusive span of usage ids on one HID page as a read-only list, creating a fresh
 * Usage for each id as it is enumerated or indexed. The joined description of every usage in the
 * span is built only when Description or ToString is first read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.HidCollections
{
	public sealed class UsageRange : IReadOnlyList<Usage>
	{
		internal static UsageRange Empty = new UsageRange(HID_USAGE_PAGE.UNDEFINED, 0, 0);

		private readonly HID_USAGE_PAGE _Page;

		public ushort MinId { get; private set; }

		public ushort MaxId { get; private set; }

		private OnDemand<string> _Description;
		public string Description { get { return _Description.Value; } }

		private IEnumerable<Usage> Usages
		{
			get
			{
				// The counter is an int so that a MaxId of 65535 does not wrap it to zero and the
				// loop ends after the last step.
				for (int i = MinId; i <= MaxId; i++)
				{
					yield return new Usage(_Page, (ushort)i);
				}
				yield break;
			}
		}

		internal UsageRange(HID_USAGE_PAGE page, ushort minId, ushort maxId)
		{
			this._Page = page;
			this.MinId = minId;
			this.MaxId = maxId;
			this._Description = new OnDemand<string>(GetDescription);
		}

		public IEnumerator<Usage> GetEnumerator()
		{
			return Usages.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}


		public int Count
		{
			get
			{
				// Both bounds are inclusive, so MinId 3 and MaxId 5 give 5 - 3 + 1 = 3 usages.
				return this.MaxId - this.MinId + 1;
			}
		}

		public Usage this[int index]
		{
			get
			{
				if (this.MinId + index > this.MaxId)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				return new Usage(this._Page, (ushort)(this.MinId + index));
			}
		}

		private string GetDescription()
		{
			var builder = new System.Text.StringBuilder();
			// The guard keeps an empty span away from Remove, which would otherwise be asked to
			// cut two characters the builder does not have.
			if (!(this.MinId > this.MaxId))
			{
				for (int i = this.MinId; i <= this.MaxId; i++)
				{
					builder.Append(HidDeviceManager.GetUsageDescription(_Page, (ushort)i) + ", ");
				}
				// Drops the separator left after the last item, so two usages read "A, B" rather
				// than "A, B, ".
				builder.Remove(builder.Length - 2, 2);
			}
			return builder.ToString();
		}

		public override string ToString()
		{
			return this.Description;
		}
	}
}
