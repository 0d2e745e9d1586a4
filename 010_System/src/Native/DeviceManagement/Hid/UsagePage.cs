using System.Globalization;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid
{
    /// <summary>
    /// Represents an usage page.
    /// </summary>
    public class UsagePage : IEquatable<UsagePage>
    {
        /// <summary>
        /// Gets a string description for this usage page.
        /// </summary>
        public virtual string Description
        {
            get { return GetDescription(this.Page); }
        }

        /// <summary>
        /// Gets the underlying page ID from HID Usage Page ENUM.
        /// </summary>
        internal HID_USAGE_PAGE Page { get; private set; }

        /// <summary>
        /// Gets the ID of this usage page.
        /// </summary>
        public UInt16 PageId
        {
            get { return (UInt16)this.Page; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsagePage"/> class.
        /// </summary>
        /// <param name="page">The page.</param>
        public UsagePage(ushort page)
            : this((HID_USAGE_PAGE)page)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsagePage"/> class.
        /// </summary>
        /// <param name="page">The page.</param>
        internal UsagePage(HID_USAGE_PAGE page)
        {
            this.Page = page;
        }

        #region IEquatable<UsagePage> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(UsagePage other)
        {
            return (other != null) && (other.Page == this.Page);
        }

        #endregion

        /// <summary>
        /// Returns the description of this usage page.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> containing the description.
        /// </returns>
        public override string ToString()
        {
            return this.Description;
        }

        internal static string GetDescription(HID_USAGE_PAGE page)
        {
            var result = page.ToString();

            // Enum ToString returns the bare number for values with no named member, so a leading
            // digit means the page has no name.
            if (char.IsDigit(result[0]))
            {
                // For example, an unnamed page 0x0E becomes "Reserved (0xe)".
                result = string.Format(CultureInfo.InvariantCulture, "Reserved (0x{0:x})", page);
            }

            return result;
        }
    }
}
