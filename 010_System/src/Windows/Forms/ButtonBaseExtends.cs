/*
 * Exposes non-public members of WinForms ButtonBase as extension methods through reflection. The
 * five property lookups run once, when the class is first used, and are kept in static
 * PropertyInfo fields shared by all calls. The two format methods are looked up on each call
 * against the argument's runtime type. Results are unboxed to Boolean, StringFormat or
 * TextFormatFlags. The two-argument IsDefault and ShowToolTip overloads write the property instead
 * of reading it.
 */
namespace System.Windows.Forms
{
    using System.Drawing;
    using System.Reflection;

    public static class ButtonBaseExtends
    {
        /// <summary>
        /// Each lookup targets ButtonBase itself with NonPublic | Instance, so the same
        /// PropertyInfo serves every derived button type.
        /// </summary>
        private static readonly PropertyInfo _IsDefaultProperty = typeof(ButtonBase).GetProperty("IsDefault", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly PropertyInfo _MouseIsDownProperty = typeof(ButtonBase).GetProperty("MouseIsDown", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly PropertyInfo _MouseIsOverProperty = typeof(ButtonBase).GetProperty("MouseIsOver", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly PropertyInfo _MouseIsPressedProperty = typeof(ButtonBase).GetProperty("MouseIsPressed", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly PropertyInfo _ShowToolTipProperty = typeof(ButtonBase).GetProperty("ShowToolTip", BindingFlags.NonPublic | BindingFlags.Instance);

        internal static StringFormat CreateStringFormat(this ButtonBase source)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            // Searches the runtime type for a non-public instance method of that name and invokes
            // it with no arguments; InvalidOperationException signals that no match was found.
            var method = source.GetType().GetMethod("CreateStringFormat", BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null) { throw new InvalidOperationException(); }

            return (StringFormat)method.Invoke(source, null);
        }

        internal static TextFormatFlags CreateTextFormatFlags(this ButtonBase source)
        {
            // Uses the same lookup and call as CreateStringFormat, with the result unboxed to
            // TextFormatFlags.
            var method = source.GetType().GetMethod("CreateTextFormatFlags", BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null) { throw new InvalidOperationException(); }

            return (TextFormatFlags)method.Invoke(source, null);
        }

        internal static Boolean IsDefault(this ButtonBase source)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            return (Boolean)_IsDefaultProperty.GetValue(source, null);
        }

        /// <summary>
        /// The overload taking a value is the setter: the Boolean is boxed and written through the
        /// shared PropertyInfo with no index arguments.
        /// </summary>
        internal static void IsDefault(this ButtonBase source, Boolean value)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            _IsDefaultProperty.SetValue(source, value, null);
        }

        /// <summary>
        /// Unlike the other members, the three mouse-state readers are public, so code outside the
        /// assembly can query a button's mouse state.
        /// </summary>
        public static Boolean MouseIsDown(this ButtonBase source)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            return (Boolean)_MouseIsDownProperty.GetValue(source, null);
        }

        public static Boolean MouseIsOver(this ButtonBase source)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            return (Boolean)_MouseIsOverProperty.GetValue(source, null);
        }

        public static Boolean MouseIsPressed(this ButtonBase source)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            return (Boolean)_MouseIsPressedProperty.GetValue(source, null);
        }

        internal static Boolean ShowToolTip(this ButtonBase source)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            return (Boolean)_ShowToolTipProperty.GetValue(source, null);
        }

        internal static void ShowToolTip(this ButtonBase source, Boolean value)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            _ShowToolTipProperty.SetValue(source, value, null);
        }
    }
}
