/*
 * Report field for a range of buttons described by a HIDP_BUTTON_CAPS. The caps' usage range goes
 * to UsageRangeFields, which supplies the min, max and usage list. The flag properties here read
 * straight from the stored caps.
 */
using System;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    public class ButtonCapsRangeFields : UsageRangeFields
    {
        #region Fields

        private readonly HIDP_BUTTON_CAPS _Caps;

        private Usage _UsagePage;

        #endregion

        #region Properties

        public override Usage UsagePage
        {
            get
            {
                return _UsagePage;
            }
        }

        public override bool IsAlias
        {
            get
            {
                return _Caps.IsAlias;
            }
        }

        public override ushort BitField
        {
            get 
            {
                return _Caps.BitField;
            }
        }

        public override bool IsRange
        {
            get 
            {
                return _Caps.IsRange;
            }
        }

        public override bool IsStringRange
        {
            get 
            {
                return _Caps.IsStringRange;
            }
        }

        public override bool IsDesignatorRange
        {
            get 
            {
                return _Caps.IsDesignatorRange;
            }
        }

        public override bool IsAbsolute
        {
            get 
            {
                return _Caps.IsAbsolute;
            }
        }

        #endregion

        /// <summary>
        /// The size is the number of buttons the range covers.
        /// </summary>
        internal override ushort Size
        {
            get 
            {
                // Counts both ends of the range. UsageMin 5 and UsageMax 12 give 8 buttons.
                return (ushort)(_Caps.Range.UsageMax - _Caps.Range.UsageMin + 1);
            }
        }
        
        /// <summary>
        /// The base gets caps.Range, the same range that Size uses, so UsageMin and UsageMax agree
        /// with Size.
        /// </summary>
        internal ButtonCapsRangeFields(HidReport parent, HIDP_BUTTON_CAPS caps)
            : base(parent, caps.Range)
        {
            _Caps = caps;

            // Built once here, so every read of UsagePage returns the same value without building
            // it again.
            _UsagePage = new Usage(_Caps.UsagePage);
        }
    }
}
