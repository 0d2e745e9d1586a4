using System.Reflection;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
    internal static class ControlHelper
    {
        /// <summary>
        /// True while the controls are being created by a designer rather than at run time.
        /// </summary>
        public static bool IsDesignMode
        {
            get { return System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime; }
        }

        /// <summary>
        /// Looked up once by reflection because Control.ValidateActiveControl is not public; if the
        /// lookup finds nothing this field is null and every Invoke below throws.
        /// </summary>
        private static readonly MethodInfo _ValidateActiveControlMethod =
            typeof(Control).GetMethod("ValidateActiveControl", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Retrieves the currently active control on the currently focused form.
        /// </summary>
        /// <param name="value">The active control on the currently focused form or <see langword="null"/> if no control in the active form has focus.</param>
        /// <returns>True if there is an active control; otherwise, false.</returns>
        /// <remarks>
        /// <para>
        /// The active control is calculated by getting the currently focused window handle and then retrieving the control associated with that <see cref="System.IntPtr"/>.
        /// </para>
        /// <para>
        /// Note: This method always returns null in instances where the process does not have focus
        /// </para>
        /// </remarks>
        public static bool TryGetActiveControl(out Control value)
        {
            value = null;

            var hwndFocus = System.Native.Win32.GetFocus();

            // A zero handle means this thread has no focused window, so value stays null and the
            // method returns false.
            if (hwndFocus != System.IntPtr.Zero)
            {
                // The focused window may be a form or a child window owned by a control, so the
                // exact-handle lookup is tried first and the child lookup second.
                value = Control.FromHandle(hwndFocus) ?? Control.FromChildHandle(hwndFocus);
            }

            return value != null;
        }

        /// <summary>
        /// Validates the currently active control on the focused form.
        /// </summary>
        /// <param name="validatedControlAllowsFocusChange">Returns true if the control allows focus change; otherwise, returns false.</param>
        /// <returns>True if the control is valid; otherwise, false.</returns>
        /// <remarks>
        /// <para>
        /// This method evaluates the currently focused control on the currently focused form and raises the <see cref="Control.Validating"/> and <see cref="Control.Validated"/> events.
        /// </para>
        /// <para>
        /// See the documentation for the <see cref="ContainerControl.ValidateChildren()"/> method for more information on validation.
        /// </para>
        /// </remarks>
        public static bool ValidateActiveControl(out bool validatedControlAllowsFocusChange)
        {
            bool result = false;
            validatedControlAllowsFocusChange = false;

            Control activeControl;
            // With no active control nothing is validated, and both the result and the out flag
            // stay false.
            if (TryGetActiveControl(out activeControl))
            {
                // Reflection cannot write an out parameter directly; the boxed value in args
                // receives it and is read back after the call.
                object[] args = { validatedControlAllowsFocusChange };
                result = (bool)_ValidateActiveControlMethod.Invoke(activeControl, args);
                validatedControlAllowsFocusChange = (bool)args[0];
            }

            return result;
        }
    }
}
