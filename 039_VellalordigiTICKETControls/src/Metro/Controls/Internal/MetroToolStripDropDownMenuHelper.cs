/*
 * Exposes private members of the Windows Forms ToolStripDropDown and ToolStripDropDownMenu through
 * reflection, as static get and set method pairs that take the menu as their first argument. Every
 * member handle is looked up once, in a static field initializer; a lookup that finds nothing
 * stores null, and an accessor that uses it without a check throws when called.
 * InitializeDpiAwareness reads the menu type's static logical layout constants, converts them to
 * device units and writes them into the owner's per-instance scaled fields. Flags live in a
 * BitVector32 state field that is read, copied, changed and written back.
 */
using System.Collections.Specialized;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal static partial class MetroToolStripDropDownMenuHelper
    {
        #region Static Fields

        /// <summary>
        /// AdjustSize is a parameterless private instance method, so AdjustSize&lt;T&gt; invokes it
        /// on the owner with a null argument list.
        /// </summary>
        private static readonly MethodInfo _AdjustSizeMethod = typeof(ToolStripDropDown).GetMethod("AdjustSize", BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// Fields looked up with BindingFlags.Static belong to the type rather than to a menu, so
        /// the properties below read them with GetValue(null); instance fields are read from and
        /// written to the given owner.
        /// </summary>
        private static readonly FieldInfo _ArrowPaddingField = typeof(ToolStripDropDownMenu).GetField("ArrowPadding", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// Instance fields declared on ToolStripDropDown can only be accessed on an object of that
        /// type or a subclass. The owner passed to these accessors must therefore be a
        /// ToolStripDropDown at run time, not just any ToolStrip, or GetValue and SetValue throw
        /// ArgumentException.
        /// </summary>
        private static readonly FieldInfo _ArrowRectangleField = typeof(ToolStripDropDown).GetField("arrowRectangle", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _ArrowSizeField = typeof(ToolStripDropDownMenu).GetField("ArrowSize", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly FieldInfo _CheckPaddingField = typeof(ToolStripDropDownMenu).GetField("CheckPadding", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly FieldInfo _CheckRectangleField = typeof(ToolStripDropDown).GetField("checkRectangle", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _DefaultImageAndCheckMarginWidthField = typeof(ToolStripDropDownMenu).GetField("DefaultImageAndCheckMarginWidth", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly FieldInfo _DefaultImageMarginWidthField = typeof(ToolStripDropDownMenu).GetField("DefaultImageMarginWidth", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly FieldInfo _DefaultImageSizeField = typeof(ToolStripDropDownMenu).GetField("DefaultImageSize", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// DefaultPadding is a property, not a field, so it is read through PropertyInfo.GetValue
        /// with a null index list.
        /// </summary>
        private static readonly PropertyInfo _DefaultPaddingProperty = typeof(ToolStripDropDownMenu).GetProperty("DefaultPadding", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly FieldInfo _ImageMarginBoundsField = typeof(ToolStripDropDown).GetField("imageMarginBounds", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _ImagePaddingField = typeof(ToolStripDropDownMenu).GetField("ImagePadding", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly FieldInfo _ImageRectangleField = typeof(ToolStripDropDown).GetField("imageRectangle", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _MaxItemSizeField = typeof(ToolStripDropDown).GetField("maxItemSize", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _PaddingToTrimField = typeof(ToolStripDropDownMenu).GetField("paddingToTrim", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _ScaledArrowPaddingField = typeof(ToolStripDropDown).GetField("scaledArrowPadding", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _ScaledArrowSizeField = typeof(ToolStripDropDown).GetField("scaledArrowSize", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _ScaledCheckPaddingField = typeof(ToolStripDropDown).GetField("scaledCheckPadding", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _ScaledDefaultImageAndCheckMarginWidthField = typeof(ToolStripDropDown).GetField("scaledDefaultImageAndCheckMarginWidth", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _ScaledDefaultImageMarginWidthField = typeof(ToolStripDropDown).GetField("scaledDefaultImageMarginWidth", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _ScaledDefaultImageSizeField = typeof(ToolStripDropDown).GetField("scaledDefaultImageSize", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _ScaledImagePaddingField = typeof(ToolStripDropDown).GetField("scaledImagePadding", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _ScaledTextPaddingField = typeof(ToolStripDropDown).GetField("scaledTextPadding", BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// The state field holds a BitVector32 struct; the STATE_ constants below are masks that
        /// each select one flag within it.
        /// </summary>
        private static readonly FieldInfo _StateField = typeof(ToolStripDropDownMenu).GetField("state", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _TabWidthField = typeof(ToolStripDropDown).GetField("tabWidth", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo _TextPaddingField = typeof(ToolStripDropDownMenu).GetField("TextPadding", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly FieldInfo _TextRectangleField = typeof(ToolStripDropDown).GetField("textRectangle", BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// Each mask is a distinct single bit, 1, 2 and 4, so the BitVector32 indexer reads or
        /// writes exactly one flag with it.
        /// </summary>
        private const int STATE_MAX_ITEM_SIZE_VALID = 0x0004;
        private const int STATE_SHOW_CHECK_MARGIN = 0x0002;
        private const int STATE_SHOW_IMAGE_MARGIN = 0x0001;

        #endregion Static Fields

        #region Private Properties

        /// <summary>
        /// These return the logical, unscaled values kept in the menu type's static fields. The
        /// unboxing cast throws InvalidCastException if a field's stored type differs from the one
        /// named here.
        /// </summary>
        private static Padding ArrowPadding { get { return (Padding)_ArrowPaddingField.GetValue(null); } }
        private static int ArrowSize { get { return (int)_ArrowSizeField.GetValue(null); } }
        private static Padding CheckPadding { get { return (Padding)_CheckPaddingField.GetValue(null); } }
        private static int DefaultImageAndCheckMarginWidth { get { return (int)_DefaultImageAndCheckMarginWidthField.GetValue(null); } }
        private static int DefaultImageMarginWidth { get { return (int)_DefaultImageMarginWidthField.GetValue(null); } }
        private static Size DefaultImageSize { get { return (Size)_DefaultImageSizeField.GetValue(null); } }
        private static Padding ImagePadding { get { return (Padding)_ImagePaddingField.GetValue(null); } }
        private static Padding TextPadding { get { return (Padding)_TextPaddingField.GetValue(null); } }

        #endregion Private Properties

        #region Private Methods

        /// <summary>
        /// The constraint accepts only menus that derive from ToolStripDropDownMenu and implement
        /// IMetroToolStripDropDownMenu.
        /// </summary>
        private static void AdjustSize<T>(T owner) where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu { _AdjustSizeMethod.Invoke(owner, null); }
        private static Padding DefaultPadding<T>(T owner) where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu { return (Padding)_DefaultPaddingProperty.GetValue(owner, null); }
        /// <summary>
        /// Does nothing unless DpiHelper reports that scaling is required, and in that case leaves
        /// the scaled fields as they were. Both margin widths get 1 added after conversion.
        /// Paddings and arrow size are converted only when EnableToolStripHighDpiImprovements is
        /// also set; otherwise they keep their previous values.
        /// </summary>
        private static void InitializeDpiAwareness<T>(T owner) where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu
        {
            if (DpiHelper.IsScalingRequired)
            {
                // DefaultImageSize is converted as a Size, while the margin widths and, below, the
                // arrow size use the X-axis conversion.
                ScaledDefaultImageSize(owner, DpiHelper.LogicalToDeviceUnits(DefaultImageSize));
                ScaledDefaultImageMarginWidth(owner, DpiHelper.LogicalToDeviceUnitsX(DefaultImageMarginWidth) + 1);
                ScaledDefaultImageAndCheckMarginWidth(owner, DpiHelper.LogicalToDeviceUnitsX(DefaultImageAndCheckMarginWidth) + 1);

                if (DpiHelper.EnableToolStripHighDpiImprovements)
                {
                    ScaledImagePadding(owner, DpiHelper.LogicalToDeviceUnits(ImagePadding));
                    ScaledTextPadding(owner, DpiHelper.LogicalToDeviceUnits(TextPadding));
                    ScaledCheckPadding(owner, DpiHelper.LogicalToDeviceUnits(CheckPadding));
                    ScaledArrowPadding(owner, DpiHelper.LogicalToDeviceUnits(ArrowPadding));

                    ScaledArrowSize(owner, DpiHelper.LogicalToDeviceUnitsX(ArrowSize));
                }
            }
        }
        /// <summary>
        /// Writes the whole BitVector32 back. This is the only way a change reaches the menu, since
        /// GetValue returns a boxed copy of the struct.
        /// </summary>
        private static void State<T>(T owner, BitVector32 value) where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu { _StateField.SetValue(owner, value); }
        private static void State<T>(T owner, int key, bool value) where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu
        {
            // The copy is rebuilt from Data, the indexer sets or clears the bits under key, and
            // the result is stored with the setter above. Example: Data 0x0003 with key 0x0004 set
            // to true becomes 0x0007.
            var state = new BitVector32(State(owner).Data);
            state[key] = value;
            State(owner, state);
        }
        /// <summary>
        /// Returns a copy of the stored struct, so changing that copy alone leaves the menu
        /// unchanged.
        /// </summary>
        private static BitVector32 State<T>(T owner) where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu { return (BitVector32)_StateField.GetValue(owner); }

        #endregion Private Methods

        #region Getters / Setters

        /// <summary>
        /// Recomputes the layout metrics first so the returned size reflects the current items
        /// rather than whatever MaxItemSize last cached.
        /// </summary>
        internal static Size MaxItemSizeX<T>(T owner) where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu
        {
            CalculateInternalLayoutMetrics(owner);
            return MaxItemSize(owner);
        }

        #endregion Getters / Setters

        #region Properties

        /// <summary>
        /// These pairs read and write the layout rectangles stored on the owner; setting one
        /// replaces the stored value without triggering any relayout here.
        /// </summary>
        public static Rectangle ArrowRectangle<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (Rectangle)_ArrowRectangleField.GetValue(owner); }
        public static void ArrowRectangle<T>(T owner, Rectangle value) where T : ToolStrip, IMetroToolStrip { _ArrowRectangleField.SetValue(owner, value); }
        public static Rectangle CheckRectangle<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (Rectangle)_CheckRectangleField.GetValue(owner); }
        public static void CheckRectangle<T>(T owner, Rectangle value) where T : ToolStrip, IMetroToolStrip { _CheckRectangleField.SetValue(owner, value); }
        /// <summary>
        /// The getter is private while the setter is public, so outside code can set the image
        /// margin bounds but cannot read them through this class.
        /// </summary>
        private static Rectangle ImageMarginBounds<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (Rectangle)_ImageMarginBoundsField.GetValue(owner); }
        public static void ImageMarginBounds<T>(T owner, Rectangle value) where T : ToolStrip, IMetroToolStrip { _ImageMarginBoundsField.SetValue(owner, value); }
        public static Rectangle ImageRectangle<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (Rectangle)_ImageRectangleField.GetValue(owner); }
        public static void ImageRectangle<T>(T owner, Rectangle value) where T : ToolStrip, IMetroToolStrip { _ImageRectangleField.SetValue(owner, value); }
        /// <summary>
        /// Returns the cached size without recomputing it; use MaxItemSizeX when the value must be
        /// current.
        /// </summary>
        public static Size MaxItemSize<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (Size)_MaxItemSizeField.GetValue(owner); }
        public static void MaxItemSize<T>(T owner, Size value) where T : ToolStrip, IMetroToolStrip { _MaxItemSizeField.SetValue(owner, value); }
        /// <summary>
        /// Reads the bit selected by STATE_MAX_ITEM_SIZE_VALID from the menu state. Clearing it
        /// through the setter marks the cached maximum item size as out of date. Mono's menu keeps no
        /// such state field, so there the setter does nothing.
        /// </summary>
        public static bool MaxItemSizeValid<T>(T owner) where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu { return State(owner)[STATE_MAX_ITEM_SIZE_VALID]; }
        /// <summary>
        /// Changes only the STATE_MAX_ITEM_SIZE_VALID bit and leaves the other flags in the state
        /// as they were, through the read, copy and write in State(owner, key, value).
        /// </summary>
        public static void MaxItemSizeValid<T>(T owner, bool value) where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu { if (_StateField != null) State(owner, STATE_MAX_ITEM_SIZE_VALID, value); }
        /// <summary>
        /// paddingToTrim is an int instance field of ToolStripDropDownMenu, reachable only through
        /// this private pair.
        /// </summary>
        private static int PaddingToTrim<T>(T owner) where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu { return (int)_PaddingToTrimField.GetValue(owner); }
        private static void PaddingToTrim<T>(T owner, int value) where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu { _PaddingToTrimField.SetValue(owner, value); }
        /// <summary>
        /// The Scaled pairs hold per-menu device-unit values. InitializeDpiAwareness fills them,
        /// and the getters return whatever was last stored, which is the owner's existing value
        /// when no scaling ran.
        /// </summary>
        public static Padding ScaledArrowPadding<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (Padding)_ScaledArrowPaddingField.GetValue(owner); }
        public static void ScaledArrowPadding<T>(T owner, Padding value) where T : ToolStrip, IMetroToolStrip { _ScaledArrowPaddingField.SetValue(owner, value); }
        public static int ScaledArrowSize<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (int)_ScaledArrowSizeField.GetValue(owner); }
        public static void ScaledArrowSize<T>(T owner, int value) where T : ToolStrip, IMetroToolStrip { _ScaledArrowSizeField.SetValue(owner, value); }
        public static Padding ScaledCheckPadding<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (Padding)_ScaledCheckPaddingField.GetValue(owner); }
        public static void ScaledCheckPadding<T>(T owner, Padding value) where T : ToolStrip, IMetroToolStrip { _ScaledCheckPaddingField.SetValue(owner, value); }
        public static int ScaledDefaultImageAndCheckMarginWidth<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (int)_ScaledDefaultImageAndCheckMarginWidthField.GetValue(owner); }
        public static void ScaledDefaultImageAndCheckMarginWidth<T>(T owner, int value) where T : ToolStrip, IMetroToolStrip { _ScaledDefaultImageAndCheckMarginWidthField.SetValue(owner, value); }
        public static int ScaledDefaultImageMarginWidth<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (int)_ScaledDefaultImageMarginWidthField.GetValue(owner); }
        public static void ScaledDefaultImageMarginWidth<T>(T owner, int value) where T : ToolStrip, IMetroToolStrip { _ScaledDefaultImageMarginWidthField.SetValue(owner, value); }
        public static Size ScaledDefaultImageSize<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (Size)_ScaledDefaultImageSizeField.GetValue(owner); }
        public static void ScaledDefaultImageSize<T>(T owner, Size value) where T : ToolStrip, IMetroToolStrip { _ScaledDefaultImageSizeField.SetValue(owner, value); }
        public static Padding ScaledImagePadding<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (Padding)_ScaledImagePaddingField.GetValue(owner); }
        public static void ScaledImagePadding<T>(T owner, Padding value) where T : ToolStrip, IMetroToolStrip { _ScaledImagePaddingField.SetValue(owner, value); }
        public static Padding ScaledTextPadding<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (Padding)_ScaledTextPaddingField.GetValue(owner); }
        public static void ScaledTextPadding<T>(T owner, Padding value) where T : ToolStrip, IMetroToolStrip { _ScaledTextPaddingField.SetValue(owner, value); }
        /// <summary>
        /// tabWidth is an int instance field of ToolStripDropDown, read and written as is with no
        /// scaling applied here.
        /// </summary>
        public static int TabWidth<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (int)_TabWidthField.GetValue(owner); }
        public static void TabWidth<T>(T owner, int value) where T : ToolStrip, IMetroToolStrip { _TabWidthField.SetValue(owner, value); }
        public static Rectangle TextRectangle<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (Rectangle)_TextRectangleField.GetValue(owner); }
        public static void TextRectangle<T>(T owner, Rectangle value) where T : ToolStrip, IMetroToolStrip { _TextRectangleField.SetValue(owner, value); }

        #endregion Properties
    }
}
