namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    using System.Native.DeviceManagement.Hid.Headers;

    /// <summary>
    /// A variable/array report field range.
    /// </summary>
    public class ValueCapsRangeFields : UsageRangeFields
    {
        #region Fields

        /// <summary>
        /// Assigned only in the constructor; the caps properties below pass its fields through
        /// unchanged.
        /// </summary>
        private readonly HIDP_VALUE_CAPS _Caps;
        /// <summary>
        /// Built once from the caps usage page, so UsagePage returns the same instance on every
        /// read.
        /// </summary>
        private Usage _UsagePage;

        #endregion

        #region Members

        /// <summary>
        /// Gets the usage page.
        /// </summary>
        public override Usage UsagePage
        {
            get { return _UsagePage; }
        }

        /// <summary>
        /// Gets a value indicating whether a usage is an alias of
        /// the first field usage defined between the preceding 
        /// LinkCollection and the subsequent EndLinkCollection.
        /// Can be true only if the usage is non-array.
        /// </summary>
        public override Boolean IsAlias
        {
            get { return _Caps.IsAlias; }
        }

        /// <summary>
        /// Gets the bit field of the report.
        /// </summary>
        public override UInt16 BitField
        {
            get { return _Caps.BitField; }
        }

        /// <summary>
        /// Gets a value indicating whether a usage is an implicit range.
        /// </summary>
        public override Boolean IsRange
        {
            get { return _Caps.IsRange; }
        }

        /// <summary>
        /// Gets a value indicating whether a StringMinimum and StringMaximum values
        /// are defined and whether the usages defined via Usage and UsageMaximum
        /// all have string descriptors associated with them.
        /// </summary>
        public override Boolean IsStringRange
        {
            get { return _Caps.IsStringRange; }
        }

        /// <summary>
        /// Gets a value indicating whether a DesignatorMinimum and DesignatorMaximum 
        /// values are defined and whether the usages defined via Usage and UsageMaximum
        /// all have designators associated with them.
        /// </summary>
        public override Boolean IsDesignatorRange
        {
            get { return _Caps.IsDesignatorRange; }
        }

        /// <summary>
        /// Gets a value indicating whether values are absolutes.
        /// </summary>
        public override Boolean IsAbsolute
        {
            get { return _Caps.IsAbsolute; }
        }

        internal override UInt16 Size
        {
            get { return (UInt16)(_Caps.ReportCount * ((_Caps.BitSize + 7) / 8)); }
        }

        #endregion

        #region Value Caps

        /// <summary>
        /// Gets a value indicating whether a null field is present in the range.
        /// </summary>
        public Boolean HasNull
        {
            get { return _Caps.HasNull; }
        }

        /// <summary>
        /// Gets the size, in bits, of the report.
        /// </summary>
        public UInt16 BitSize {
            get { return _Caps.BitSize; }
        }

        /// <summary>
        /// Gets the report count.
        /// </summary>
        public UInt16 ReportCount
        {
            get { return _Caps.ReportCount; }
        }

        /// <summary>
        /// Gets the unit exponent.
        /// </summary>
        public UInt32 UnitsExp {
            // Raw exponent from the caps; it is not applied to any value here.
            get { return _Caps.UnitsExp; }
        }

        /// <summary>
        /// Gets the units.
        /// </summary>
        public UInt32 Units {
            get { return _Caps.Units; }
        }

        /// <summary>
        /// Gets the logical minimum.
        /// </summary>
        public Int32 LogicalMin {
            // Logical and physical limits are returned exactly as stored; no conversion between
            // the two ranges happens in this class.
            get { return _Caps.LogicalMin; }
        }

        /// <summary>
        /// Gets the logical maximum.
        /// </summary>
        public Int32 LogicalMax {
            get { return _Caps.LogicalMax; }
        }
        
        /// <summary>
        /// Gets the physical minimum.
        /// </summary>
        public Int32 PhysicalMin {
            get { return _Caps.PhysicalMin; }
        }

        /// <summary>
        /// Gets the physical maximum.
        /// </summary>
        public Int32 PhysicalMax {
            get { return _Caps.PhysicalMax; }
        }

        #endregion

        /// <summary>
        /// Internal, so only this assembly creates instances; caps.Range is passed to the base
        /// constructor, and the rest of the caps stays here.
        /// </summary>
        internal ValueCapsRangeFields(HidReport parent, HIDP_VALUE_CAPS caps)
            :base(parent, caps.Range)
        {
            _Caps = caps;
            _UsagePage = new Usage(_Caps.UsagePage);
        }
    }
}
