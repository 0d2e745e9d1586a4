using System.Collections.Generic;
using System.Linq;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid
{
    /// <summary>
    /// Represents a usage range. Usage Ranges are inclusive.
    /// </summary>
    public sealed class UsageRange : IReadOnlyList<Usage>
    {
        /// <summary>
        /// Every usage in the range shares this single page.
        /// </summary>
        private readonly HID_USAGE_PAGE _Page;

        /// <summary>
        /// A single range holding only usage 0 of the undefined page, so its Count is 1, not 0.
        /// </summary>
        internal static UsageRange Empty = new UsageRange(HID_USAGE_PAGE.UNDEFINED, 0, 0);

        /// <summary>
        /// Gets the description of this usage range.
        /// </summary>
        public string Description
        {
            get
            {
                // A range whose minimum is above its maximum describes as "Invalid" instead of
                // listing its usages.
                if (this.MinId <= this.MaxId)
                {
                    return string.Join(", ", this.Select(x => x.ToString("P-U", null)).ToArray());
                }
                else
                {
                    return "Invalid";
                }
            }
        }

        /// <summary>
        /// Gets the maximum identifier in this usage range.
        /// </summary>
        public ushort MaxId { get; private set; }

        /// <summary>
        /// Gets the minimum identifier in this usage range.
        /// </summary>
        public ushort MinId { get; private set; }

        /// <summary>
        /// Gets real usages as a sequence.
        /// </summary>
        private IEnumerable<Usage> Usages
        {
            get
            {
                // The counter is an int, so a MaxId of 0xFFFF still ends the loop.
                for (int id = this.MinId; id <= this.MaxId; id++)
                {
                    yield return new Usage(this._Page, (ushort)id);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsageRange"/> class.
        /// </summary>
        internal UsageRange(HID_USAGE_PAGE page, ushort minId, ushort maxId)
        {
            this._Page = page;
            this.MinId = minId;
            this.MaxId = maxId;
        }

        #region IEnumerable<Usage> Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="IEnumerator"/> object that can be used to iterate
        /// through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator&lt;T&gt;"/> that can be used to iterate through the collection.</returns>
        public IEnumerator<Usage> GetEnumerator()
        {
            return this.Usages.GetEnumerator();
        }

        #endregion

        #region IReadOnlyList<Usage> Members

        /// <summary>
        /// Gets the number of elements in the collection.
        /// </summary>
        public int Count
        {
            // Inclusive range: MinId 3 and MaxId 5 give a Count of 3. An inverted range gives zero
            // or a negative Count.
            get { return this.MaxId - this.MinId + 1; }
        }

        /// <summary>
        /// Gets the element at the specified index in the read-only list.
        /// </summary>
        public Usage this[int index]
        {
            get
            {
                // A negative index is not rejected here; it yields a usage below MinId.
                if (this.MinId + index > this.MaxId)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                return new Usage(this._Page, (ushort)(this.MinId + index));
            }
        }

        #endregion

        /// <summary>
        /// Returns the description of this usage range.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> containing the description.
        /// </returns>
        public override string ToString()
        {
            return this.Description;
        }
    }
}
