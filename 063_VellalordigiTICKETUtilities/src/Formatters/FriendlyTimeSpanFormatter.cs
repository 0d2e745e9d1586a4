/*
 * Formats a positive TimeSpan as words such as "1 days, 2 hours and 5 seconds" when used as the
 * format provider in string.Format. GetFormat hands out the shared Default instance as the
 * ICustomFormatter. Format then builds a phrase from the non-zero day, hour, minute and second
 * parts, using plural unit names in every case.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Formatters
{
    /// <summary>
    /// Format <see cref="TimeSpan"/> as easy to read representation
    /// </summary>
    public class FriendlyTimeSpanFormatter : IFormatProvider, ICustomFormatter
    {
        private static FriendlyTimeSpanFormatter _Default = new FriendlyTimeSpanFormatter();

        public static FriendlyTimeSpanFormatter Default
        {
            get { return _Default; }
        }

        private FriendlyTimeSpanFormatter()
        {
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            string returnValue = null;

            // Other argument types, other providers, and zero or negative spans return null, which
            // string.Format treats as a signal to fall back to default formatting.
            if (this.Equals(formatProvider) && arg is TimeSpan)
            {
                TimeSpan timeSpan = (TimeSpan)arg;

                if (timeSpan > TimeSpan.Zero)
                {
                    List<string> parts = new List<string>();

                    if (timeSpan.Days > 0)
                    {
                        parts.Add(string.Format("{0:%d}", timeSpan) + " days");
                    }

                    if (timeSpan.Hours > 0)
                    {
                        parts.Add(string.Format("{0:%h}", timeSpan) + " hours");
                    }

                    if (timeSpan.Minutes > 0)
                    {
                        parts.Add(string.Format("{0:%m}", timeSpan) + " minutes");
                    }

                    if (timeSpan.Seconds > 0)
                    {
                        parts.Add(string.Format("{0:%s}", timeSpan) + " seconds");
                    }

                    // Milliseconds are not listed, so a span under one second has no parts and
                    // also returns null. For example, 1 day, 2 h, 0 min and 5 s gives three parts;
                    // the last is split off, and the result is "1 days, 2 hours and 5 seconds".
                    switch (parts.Count)
                    {
                        case 0:
                            break;
                        case 1:
                            returnValue = parts[0];
                            break;
                        case 2:
                            returnValue = string.Format("{0} and {1}", parts[0], parts[1]);
                            break;
                        default:
                            string lastPart = parts[parts.Count - 1];
                            parts.RemoveAt(parts.Count - 1);
                            returnValue = string.Format("{0} and {1}", string.Join(", ", parts.ToArray()), lastPart);
                            break;
                    }
                }
            }

            return returnValue;
        }

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }
    }
}
