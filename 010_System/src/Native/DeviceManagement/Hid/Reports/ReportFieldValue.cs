/*
 * Pairs a report field with a raw byte value. Every descriptive property (bit field, flags,
 * offset, size, usages, usage page) is read straight from the wrapped IReportField, and only Value
 * is held here.
 */
using System.Collections.Generic;
using System.Native.DeviceManagement.Hid.HidCollections.ReportFields;

namespace System.Native.DeviceManagement.Hid.Reports
{
	internal class ReportFieldValue : IReportFieldValue
	{
		public ReportFieldValue(IReportField field, byte[] value)
		{
			Value = value;
			// Rejecting a null field keeps _Field non-null for the life of the object, which every
			// forwarding property and Equals rely on.
			if (field == null) throw new ArgumentNullException("field");
			_Field = field;
		}

		/// <summary>
		/// Compares the wrapped field, not this wrapper, with other, so equality follows whatever
		/// IReportField.Equals defines.
		/// </summary>
		public bool Equals(IReportField other)
		{
			return _Field.Equals(other);
		}

		#region Properties

		public ushort BitField
		{
			get { return _Field.BitField; }
		}

		public bool IsAbsolute
		{
			get { return _Field.IsAbsolute; }
		}

		public bool IsAlias
		{
			get { return _Field.IsAlias; }
		}

		public bool IsDesignatorRange
		{
			get { return _Field.IsDesignatorRange; }
		}

		public bool IsRange
		{
			get { return _Field.IsRange; }
		}

		public bool IsStringRange
		{
			get { return _Field.IsStringRange; }
		}

		public int Offset
		{
			get { return _Field.Offset; }
		}

		public ushort Size
		{
			get { return _Field.Size; }
		}

		public IReadOnlyList<Usage> SupportedUsages
		{
			get { return _Field.SupportedUsages; }
		}

		public UsagePage UsagePage
		{
			get { return _Field.UsagePage; }
		}

		public byte[] Value { get; private set; }

		#endregion

		#region Fields

		private IReportField _Field;

		#endregion
	}
}
