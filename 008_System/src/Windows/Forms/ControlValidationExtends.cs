using System.Collections.Generic;
using System.Native;
using System.Reflection;

namespace System.Windows.Forms
{
    /// <summary>
    /// The validation steps the CF control stand-ins run themselves; on the desktop they are
    /// WinForms' own (ContainerControl.Validate and the internal Control.PerformControlValidation).
    /// </summary>
    internal static class ControlValidationExtends
    {
        private static readonly MethodInfo _PerformControlValidationMethod = typeof(Control).GetMethod("PerformControlValidation", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>Validates the active control of the control's container; true when it passed.</summary>
        public static bool ValidateActiveControl(Control control, out bool cancelled, out bool fail)
        {
            fail = false;
            var container = control.GetContainerControl() as ContainerControl;
            var validated = container == null || container.Validate(true);
            cancelled = !validated;
            return validated;
        }

        /// <summary>Raises the control's Validating and Validated events; true when validation was cancelled.</summary>
        public static bool PerformControlValidation(this Control control, bool bulkValidation)
        {
            return (bool)_PerformControlValidationMethod.Invoke(control, new object[] { bulkValidation });
        }

        public static int SendMessage(this Control control, WM msg, object wParam, object lParam)
        {
            return Win32.SendMessage(control.Handle, (uint)msg, wParam, lParam);
        }

        public static int SendMessage(this Control control, uint msg, object wParam, object lParam)
        {
            return Win32.SendMessage(control.Handle, msg, wParam, lParam);
        }
    }

    /// <summary>The open forms list the Compact Framework lacks; FormCF keeps it.</summary>
    internal static class ApplicationCF
    {
        private static readonly List<Form> _OpenForms = new List<Form>();

        public static IEnumerable<Form> OpenForms
        {
            get { lock (_OpenForms) return _OpenForms.ToArray(); }
        }

        public static void OpenFormsInternalAdd(Form form)
        {
            lock (_OpenForms) _OpenForms.Add(form);
        }

        public static void OpenFormsInternalRemove(Form form)
        {
            lock (_OpenForms) _OpenForms.Remove(form);
        }
    }
}
