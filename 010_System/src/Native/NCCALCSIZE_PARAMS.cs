#region Using Directitves

using System.Runtime.InteropServices;

#endregion

namespace System.Native
{
    /// <summary>
    /// Field order is part of the marshaled layout: the three-rectangle array comes first, then
    /// lppos. Reordering the fields changes what native code sees.
    /// </summary>
    public struct NCCALCSIZE_PARAMS
    {
        /// <summary>
        /// The new coordinates of the client area.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public RECT[] rgxRects;

        /// <summary>
        /// The coordinates of the client area before the window was moved or resized.
        /// </summary>
        public RECT Proposed
        {
            get
            {
                // rgxRects is null in a default-constructed struct, so these accessors throw until
                // marshaling or code fills a three-element array.
                return rgxRects[0];
            }
            set
            {
                rgxRects[0] = value;
            }
        }

        /// <summary>
        /// The coordinates of the window before it was moved or resized.
        /// </summary>
        public RECT Window
        {
            get
            {
                return rgxRects[1];
            }
            set
            {
                rgxRects[1] = value;
            }
        }

        /// <summary>
        /// The coordinates of the client area.
        /// </summary>
        public RECT Client
        {
            get
            {
                return rgxRects[2];
            }
            set
            {
                rgxRects[2] = value;
            }
        }

        /// <summary>
        /// A pointer to the size and position of the window (a WINDOWPOS).
        /// </summary>
        public IntPtr lppos;
    }
}
