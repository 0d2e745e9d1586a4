/*
 * Extension methods that attach, test for and detach the select-all-on-focus behavior on a
 * CalendarControl through ExtensibleProxyManager. Each method rejects a null control with
 * ArgumentNullException before it delegates. Add registers a new
 * CalendarControlSelectAllOnFocusBehavior<CalendarControl> instance. Contains and Remove look the
 * behavior up by that same closed generic type, so they match only behaviors registered with
 * exactly that type argument.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.SelectAllOnFocusBehaviors
{
    /// <summary>
    /// Hidden from editor member lists; the methods are meant to be called as extensions on a
    /// CalendarControl, not through this class name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static public class CalendarControlSelectAllOnFocusBehavior
    {
        #region Methods (3)

        // Public Methods (3) 

        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation Performed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validation Performed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Validation Performed")]
        static public void AddSelectAllOnFocusBehavior(
            [Vellalor.digiTICKET.Utilities.Annotations.NotNull] this CalendarControl source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Each call creates a fresh behavior instance; ExtensibleProxyManager decides what
            // happens when one is already registered for the control.
            Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Add(source,
                new CalendarControlSelectAllOnFocusBehavior<CalendarControl>());
        }

        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation Performed")]
        static public bool ContainsSelectAllOnFocusBehavior(
            [Vellalor.digiTICKET.Utilities.Annotations.NotNull] this CalendarControl source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // True when ExtensibleProxyManager holds a behavior of this exact closed type for the
            // control.
            return Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Contains<CalendarControlSelectAllOnFocusBehavior<CalendarControl>>(source);
        }

        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation Performed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validation Performed")]
        static public bool RemoveSelectAllOnFocusBehavior(
            [Vellalor.digiTICKET.Utilities.Annotations.NotNull] this CalendarControl source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // The result comes straight from ExtensibleProxyManager.Remove, which matches on the
            // same closed type that Add registers.
            return Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Remove<CalendarControlSelectAllOnFocusBehavior<CalendarControl>>(source);
        }

        #endregion Methods
    }
}
