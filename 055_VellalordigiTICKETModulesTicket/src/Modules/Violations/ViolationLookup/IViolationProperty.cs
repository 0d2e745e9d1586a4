/*
 * Describes one property control in the violation lookup. It exposes its hosting container and
 * inner control, settable outer and input bounds, value-change notification and disposal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.ViolationLookup
{
    /// <summary>
    ///     Represents a ViolationProperty control.
    /// </summary>
    public interface IViolationProperty : INotifyValueChangedFrom, IDisposable
    {
        Rectangle Bounds
        {
            get;
            set;
        }

        Control Container
        {
            get;
        }

        Control Control
        {
            get;
        }

        /// <summary>
        /// Kept separate from Bounds, so the input area can be placed independently of the whole
        /// property.
        /// </summary>
        Rectangle InputBounds
        {
            get;
            set;
        }
    }
}
