/*
 * Supplies the control-specific step of the select-all-on-focus behavior for CalendarControl and
 * its subclasses by forwarding the selection to the control's own SelectAll.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.SelectAllOnFocusBehaviors
{
    internal class CalendarControlSelectAllOnFocusBehavior<
        TComponent>
        : SelectAllOnFocusBehaviorBase<TComponent>
        where TComponent : CalendarControl
    {
        #region Constructors (1)

        public CalendarControlSelectAllOnFocusBehavior()
        {
        }

        #endregion Constructors

        #region Methods (1)

        // Protected Methods (1) 

        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Parameters validated by framework")]
        protected override sealed void SelectAll(TComponent control)
        {
            // Sealed so that classes deriving from this behavior cannot change how the selection
            // is made; the control's SelectAll does all the work.
            control.SelectAll();
        }
        #endregion Methods
    }
}
