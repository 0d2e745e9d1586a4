/*
 * Extension methods on ExtensibleCalendarControl that add, look for and remove the calendar
 * max-length validation in its Extensions collection. Unlike the other helpers, they extend the
 * concrete control class rather than IExtensibleObject. maxDataLength is passed unchanged to the
 * validation's constructor. A null source throws ArgumentNullException.
 */
using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations
{
    public static class CalendarControlMaxLengthValidation
    {
        public static void AddMaxLengthValidation(this ExtensibleCalendarControl source, int maxDataLength)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            source.Extensions.Add(new CalendarControlMaxLengthValidation<ExtensibleCalendarControl>(maxDataLength));
        }

        public static bool ContainsMaxLengthValidation(this ExtensibleCalendarControl source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // The match is on the closed type
            // CalendarControlMaxLengthValidation<ExtensibleCalendarControl>, which is the type Add
            // creates.
            return source.Extensions.Contains<ExtensibleCalendarControl, CalendarControlMaxLengthValidation<ExtensibleCalendarControl>>();
        }

        public static bool RemoveMaxLengthValidation(this ExtensibleCalendarControl source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Removes every such validation; the result is true if at least one was removed.
            return source.Extensions.RemoveAll(x => x is CalendarControlMaxLengthValidation<ExtensibleCalendarControl>) >
                   0;
        }
    }
}
