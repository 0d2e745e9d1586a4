/*
 * Finds the control that keyboard focus would move to next, in tab order within the focused
 * control's top-level control, skipping any control the predicate rejects.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;

namespace Vellalor.digiTICKET.UserInterface
{
    public static class FocusManager
    {
        public static Control GetNextSelectableControl(bool forward)
        {
            return GetNextSelectableControl(forward, x => x.CanSelect);
        }

        public static Control GetNextSelectableControl(bool forward, Func<Control, bool> predicate)
        {
            // Focus is read from the native focused window, and FromChildHandle maps that window
            // to its owning WinForms control, or to null.
            var activeControl = Control.FromChildHandle(System.Native.Win32.GetFocus());
            if (activeControl != null)
            {
                var topLevelControl = activeControl.TopLevelControl ?? activeControl.GetAncestors().Last();
                if (topLevelControl != null)
                {
                    // Steps through tab order until a control passes the predicate or
                    // GetNextControl returns null at the end. Null is then returned, as it is when
                    // nothing has focus.
                    for (;;)
                    {
                        activeControl = topLevelControl.GetNextControl(activeControl, forward);
                        if (activeControl != null)
                        {
                            if (predicate(activeControl))
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            return activeControl;
        }
    }
}
