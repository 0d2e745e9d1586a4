/*
 * Models one HID report as a read-only, ordered list of fields built from its button and value
 * capability arrays. The list and the report size are built lazily on first use and never rebuilt.
 * Any of ReportFields, ReportSize, Count, the indexer or enumeration triggers the build, which
 * runs under a lock. Fields are sorted by data index, and each gets its list position and a
 * running offset. Lookups match by Usage or by reference, and Equals compares the header values
 * first and then the fields one by one.
 */
using System.Native.DeviceManagement.Hid.Headers;
using System.Native.DeviceManagement.Hid.HidCollections.ReportFields;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace System.Native.DeviceManagement.Hid.HidCollections
{
	internal class HidReportDescriptor : HidControlBase, IHidReportDescriptor, IHidControl, IReadOnlyList<IReportField>, IEquatable<IHidReportDescriptor>
	{
		private readonly HIDP_BUTTON_CAPS[] _ButtonCaps;
		private IList<IReportField> _ReportFields;
		private int _ReportSize;
		private Usage _Usage;
		private readonly HIDP_VALUE_CAPS[] _ValueCaps;
		/// <summary>
		/// Guards only the one-time build in EnsureReportFieldsCollection.
		/// </summary>
		private object _SyncRoot = new object();

		public HidReportDescriptor(byte reportId, HIDP_REPORT_TYPE reportType, Usage usage, HIDP_BUTTON_CAPS[] buttonCaps, HIDP_VALUE_CAPS[] valueCaps)
		{
			if (usage == null)
			{
				throw new ArgumentNullException("usage");
			}

			ReportId = reportId;
			ReportType = reportType;
			_Usage = usage;
			// Null arrays become empty ones, so the build loops need no null tests. With both
			// arrays empty, the report has no fields and a ReportSize of 1.
			_ButtonCaps = buttonCaps ?? new HIDP_BUTTON_CAPS[0];
			_ValueCaps = valueCaps ?? new HIDP_VALUE_CAPS[0];
		}

		private IList<IReportField> ReportFields
		{
			get
			{
				EnsureReportFieldsCollection();
				return _ReportFields;
			}
		}

		public sealed override Usage Usage
		{
			get { return _Usage; }
		}

		public byte ReportId { get; private set; }

		public int ReportSize
		{
			get
			{
				EnsureReportFieldsCollection();
				return _ReportSize;
			}
		}

		public HIDP_REPORT_TYPE ReportType { get; private set; }

		public bool Equals(IHidReportDescriptor other)
		{
			// Reading ReportSize and Count here forces the field list to be built. The cheap
			// header tests run first, so reports that differ there fail before the item-by-item
			// comparison.
			return other != null
				&& ReportId == other.ReportId
				&& ReportSize == other.ReportSize
				&& ReportType == other.ReportType
				&& Usage.Equals(other.Usage)
				&& ReportFields.Count == other.Count
				&& EnumerableExtends.EquatableItemsEquals<IReportField>(this, other);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} Report Id: {1}, Size: {2}", ReportType, ReportId, ReportSize);
		}

		private void EnsureReportFieldsCollection()
		{
			// This is a double-checked test. The outer check skips the lock once the list exists,
			// and the inner check stops a thread that waited on the lock from building it a second
			// time. _ReportFields is assigned last and acts as the "built" flag.
			if (_ReportFields == null)
			{
				lock (_SyncRoot)
				{
					if (_ReportFields == null)
					{
						var fields = new List<IReportField>();
						var capsByDataIndex = new List<KeyValuePair<ushort, object>>();

						foreach (HIDP_BUTTON_CAPS buttonCaps in _ButtonCaps)
						{
							// A range caps entry covers several data indices, and all of them
							// point to the same struct. For example, DataIndexMin 3 and
							// DataIndexMax 5 add three entries and later three fields.
							if (buttonCaps.IsRange)
							{
								for (ushort dataIndex = buttonCaps.Range.DataIndexMin; dataIndex <= buttonCaps.Range.DataIndexMax; dataIndex++)
								{
									capsByDataIndex.Add(new KeyValuePair<ushort, object>(dataIndex, buttonCaps));
								}
							}
							else
							{
								capsByDataIndex.Add(new KeyValuePair<ushort, object>(buttonCaps.NotRange.DataIndex, buttonCaps));
							}
						}

						foreach (HIDP_VALUE_CAPS valueCaps in _ValueCaps)
						{
							if (valueCaps.IsRange)
							{
								for (ushort dataIndex = valueCaps.Range.DataIndexMin; dataIndex <= valueCaps.Range.DataIndexMax; dataIndex++)
								{
									capsByDataIndex.Add(new KeyValuePair<ushort, object>(dataIndex, valueCaps));
								}
							}
							else
							{
								capsByDataIndex.Add(new KeyValuePair<ushort, object>(valueCaps.NotRange.DataIndex, valueCaps));
							}
						}

						// Offsets start at 1, not 0. With field sizes 1 and 2, the offsets are 1
						// and 2, and the next offset is 4.
						int offset = 1;
						// OrderBy is a stable sort, so entries with equal data indices keep their
						// order: buttons before values.
						foreach (object caps in capsByDataIndex.OrderBy(x => x.Key).Select(x => x.Value))
						{
							// The caps were boxed as object, so the type test picks the matching
							// Create overload. fields.Count passes the new field's index in the
							// list.
							IReportField field = caps is HIDP_BUTTON_CAPS
								? ReportField.Create((HIDP_BUTTON_CAPS)caps, fields.Count, offset)
								: ReportField.Create((HIDP_VALUE_CAPS)caps, fields.Count, offset);
							fields.Add(field);
							offset += field.Size;
						}

						// The size includes the starting 1, so it is one plus the sum of all field
						// sizes.
						_ReportSize = offset;
						_ReportFields = fields;
					}
				}
			}
		}

		#region Implementation of IReadOnlyList<IReportField>

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<IReportField> GetEnumerator()
		{
			return ReportFields.GetEnumerator();
		}

		public int Count
		{
			get { return ReportFields.Count; }
		}

		public IReportField this[int index]
		{
			get { return ReportFields[index]; }
		}

		public int IndexOf(IReportField value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			// Fields are compared by reference, so an equal but separate field object gives -1.
			int index = -1;
			for (int i = 0; i < ReportFields.Count; i++)
			{
				if (ReferenceEquals(ReportFields[i], value))
				{
					index = i;
					break;
				}
			}
			return index;
		}

		public int IndexOf(Usage usage)
		{
			// Returns -1 when no field matches the usage.
			int index = -1;

			IReportField field;
			if (TryGetValue(usage, out field))
			{
				index = IndexOf(field);
			}

			return index;
		}

		public bool TryGetValue(Usage usage, out IReportField result)
		{
			// Enumerating this triggers the build. A field matches when its UsagePage equals the
			// whole usage argument and one of its supported usages has the same UsageId. The first
			// match in data-index order wins.
			result = this.FirstOrDefault(x => x.UsagePage.Equals(usage) && x.SupportedUsages.Any(y => y.UsageId == usage.UsageId));
			return result != null;
		}
		#endregion
	}
}
