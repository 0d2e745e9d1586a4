/*
 * Max-length validation for calendar controls: it passes the limit to MaxLengthValidationBase and
 * supplies the one step that depends on the control, reading its SelectedText.
 */
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Utilities.Synchronization;
using System.ServiceModel;
using System;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations
{
    internal class CalendarControlMaxLengthValidation<TCalendarControl> : MaxLengthValidationBase<TCalendarControl> where TCalendarControl : CalendarControl, ISynchronizable, IExtensibleObject<TCalendarControl>
    {
        public CalendarControlMaxLengthValidation(int maxDataLength)
          : base(maxDataLength)
        {
        }

        /// <summary>
        /// Throws for a null component; otherwise it returns SelectedText unchanged.
        /// </summary>
        protected override string GetSelectedText(TCalendarControl component)
        {
            if ((object)component == null)
                throw new ArgumentNullException("component");
            return component.SelectedText;
        }
    }
}
