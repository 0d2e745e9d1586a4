using System.Globalization;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid
{
    /// <summary>
    /// Represents an concrete usage.
    /// </summary>
    public sealed class Usage : UsagePage, IEquatable<Usage>, IFormattable
    {
        /// <summary>
        /// Gets a string description for this usage.
        /// </summary>
        public override string Description
        {
            get { return GetDescription(this.Page, this.UsageId); }
        }

        /// <summary>
        /// Gets the ID of this usage.
        /// </summary>
        public ushort UsageId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Usage"/> class.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="usageId">The usage id.</param>
        public Usage(ushort page, ushort usageId)
            : base(page)
        {
            this.UsageId = usageId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Usage"/> class.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="usageId">The usage id.</param>
        internal Usage(HID_USAGE_PAGE page, ushort usageId)
            : base(page)
        {
            this.UsageId = usageId;
        }

        #region IEquatable<Usage> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(Usage other)
        {
            return (other != null) && this.Equals(other as UsagePage) && (other.UsageId == this.UsageId);
        }

        #endregion

        #region IFormattable Members

        /// <summary>
        /// Formats the value of the current instance using the specified format.
        /// </summary>
        /// <param name="format">
        /// The format to use.
        /// -or-
        /// A null reference (Nothing in Visual Basic) to use the default format defined for the type of the IFormattable implementation.
        /// </param>
        /// <param name="formatProvider">
        /// The provider to use to format the value.
        /// -or-
        /// A null reference (Nothing in Visual Basic) to obtain the numeric format information from the current locale setting of the operating system.
        /// </param>
        /// <returns>
        /// The value of the current instance in the specified format.
        /// </returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // Braces are escaped first, then P and U become placeholders, so "P-U" becomes
            // "{0}-{1}". Any P or U letter in the format is replaced, including letters that
            // belong to ordinary text.
            var actualFormat = string.IsNullOrEmpty(format) ? "{0}.{1}" : format.Replace("{", "{{").Replace("}", "}}").Replace("P", "{0}").Replace("U", "{1}");
            return string.Format(formatProvider, actualFormat, UsagePage.GetDescription(this.Page), GetDescription(this.Page, this.UsageId));
        }

        #endregion

        /// <summary>
        /// Returns the description of this usage.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> containing the page and usage descriptions.
        /// </returns>
        public override string ToString()
        {
            return this.ToString(null, CultureInfo.CurrentCulture);
        }

        internal static string GetDescription(HID_USAGE_PAGE page, ushort usage)
        {
            string result = null;

            switch (page)
            {
                // Pages with no usage enum leave the result null, so they fall through to the
                // vendor-specific text below.
                case HID_USAGE_PAGE.UNDEFINED:                      break;

                case HID_USAGE_PAGE.GENERIC_DESKTOP:                result = ((HID_USAGE_GENERIC_DESKTOP)usage).ToString(); break;
                case HID_USAGE_PAGE.SIMULATION:                     result = ((HID_USAGE_SIMULATION)usage).ToString(); break;
                case HID_USAGE_PAGE.VR:                             result = ((HID_USAGE_VR)usage).ToString(); break;
                case HID_USAGE_PAGE.SPORT:                          result = ((HID_USAGE_SPORT)usage).ToString(); break;
                case HID_USAGE_PAGE.GAME_CONTROL:                   result = ((HID_USAGE_GAME_CONTROL)usage).ToString(); break;
                case HID_USAGE_PAGE.GENERIC_DEVICE:                 result = ((HID_USAGE_GENERIC_DEVICE)usage).ToString(); break;
                case HID_USAGE_PAGE.KEYBOARD:                       result = ((HID_USAGE_KEYBOARD)usage).ToString(); break;
                case HID_USAGE_PAGE.LED:                            result = ((HID_USAGE_LED)usage).ToString(); break;
                case HID_USAGE_PAGE.BUTTON:                         result = ((HID_USAGE_BUTTON)usage).ToString(); break;
                case HID_USAGE_PAGE.ORDINAL:                        result = ((HID_USAGE_ORDINAL)usage).ToString(); break;
                case HID_USAGE_PAGE.TELEPHONY:                      result = ((HID_USAGE_TELEPHONY)usage).ToString(); break;
                case HID_USAGE_PAGE.CONSUMER:                       result = ((HID_USAGE_CONSUMER)usage).ToString(); break;
                case HID_USAGE_PAGE.DIGITIZER:                      result = ((HID_USAGE_DIGITIZER)usage).ToString(); break;
                case HID_USAGE_PAGE.PHYSICAL_INTERFACE_DEVICE:      result = ((HID_USAGE_PHYSICAL_INTERFACE_DEVICE)usage).ToString(); break;
                case HID_USAGE_PAGE.UNICODE:                        break;
                case HID_USAGE_PAGE.ALPHANUMERIC_DISPLAY:           result = ((HID_USAGE_ALPHANUMERIC_DISPLAY)usage).ToString(); break;
                case HID_USAGE_PAGE.MEDICAL:                        break;
                case HID_USAGE_PAGE.MONITOR_USB:                    result = ((HID_USAGE_MONITOR_USB)usage).ToString(); break;
                case HID_USAGE_PAGE.MONITOR_USB_ENUM:               result = ((HID_USAGE_MONITOR_USB_ENUM)usage).ToString(); break;
                case HID_USAGE_PAGE.MONITOR_VESA:                   result = ((HID_USAGE_MONITOR_VESA)usage).ToString(); break;
                case HID_USAGE_PAGE.MONITOR_RESERVED:               break;
                case HID_USAGE_PAGE.POWER:                          result = ((HID_USAGE_POWER_DEVICES)usage).ToString(); break;
                case HID_USAGE_PAGE.BATTERY:                        result = ((HID_USAGE_BATTERY_DEVICES)usage).ToString(); break;
                case HID_USAGE_PAGE.POWER_RESERVED1:                break;
                case HID_USAGE_PAGE.POWER_RESERVED2:                break;
                case HID_USAGE_PAGE.BARCODE_SCANNER:                result = ((HID_USAGE_BARCODE_SCANNER)usage).ToString(); break;
                case HID_USAGE_PAGE.WEIGHING_DEVICE:                result = ((HID_USAGE_WEIGHING_DEVICE)usage).ToString(); break;
                case HID_USAGE_PAGE.MAGNETIC_STRIPE_READERS:        result = ((HID_USAGE_MAGNETIC_STRIPE_READER)usage).ToString(); break;
                case HID_USAGE_PAGE.CAMERA:                         break;
                case HID_USAGE_PAGE.ARCADE:                         result = ((HID_USAGE_ARCADE)usage).ToString(); break;
                case (HID_USAGE_PAGE)0x0E:                          break;
                case (HID_USAGE_PAGE)0x11:                          break;
                case (HID_USAGE_PAGE)0x12:                          break;
                case (HID_USAGE_PAGE)0x13:                          break;
                case (HID_USAGE_PAGE)0x88:                          break;
                case (HID_USAGE_PAGE)0x89:                          break;
                case (HID_USAGE_PAGE)0x8A:                          break;
                case (HID_USAGE_PAGE)0x8B:                          break;
                case (HID_USAGE_PAGE)0x8F:                          break;
            }

            // Usages with no name in their enum also take this path; for example usage 0x1F
            // becomes "Vendor Specific (0x1f)".
            if (string.IsNullOrEmpty(result) || char.IsDigit(result[0]))
            {
                result = string.Format(CultureInfo.InvariantCulture, "Vendor Specific (0x{0:x})", usage);
            }

            return result;
        }
    }
}
