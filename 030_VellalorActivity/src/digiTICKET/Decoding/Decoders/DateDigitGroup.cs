/*
 * Extracts a date from free text by breaking it into runs of digits and combining what each run
 * could mean. Parse turns every run into a DateDigitGroupItem, whose constructor classifies it as
 * a possible day, month, two- or four-digit year, or a whole date. GetDate then combines the
 * items. A single run gives its own parsed date. Several runs prefer a self-contained six- or
 * eight-digit date. Failing that, month and year pairs or month, day and year triples of
 * neighbouring runs are assembled, and null is returned when no pattern matches.
 */
using Vellalor.Activity.digiTICKET.Utilities.Providers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace Vellalor.Activity.digiTICKET.Decoding.Decoders
{
    /// <summary>
    /// Items keep the order of the digit runs in the source text, and the neighbour-based rules in
    /// GetDate depend on that order.
    /// </summary>
    internal class DateDigitGroup : Collection<DateDigitGroupItem>
    {
        #region Methods (2) 

        // Public Methods (1) 

        public DateTime? GetDate()
        {
            DateTime? result;
            switch (Count)
            {
                // Text with no digits at all, such as "abc", gives null.
                case 0:
                    result = null;
                    break;

                // A lone run returns whatever its item parsed on its own, so "1999" gives 1
                // January 1999 and "12" gives null.
                case 1:
                    result = this[0].Result;
                    break;

                default:
                    DateTime today = DateTime.Today;
                    // With several groups, the parsed date nearest today wins, such as an
                    // 8-digit date; a lone four-digit year is left to the logic below.
                    DateDigitGroupItem equal = this.Where(x => x.Result != null && !x.CanBeYear4).OrderBy(x => Math.Abs(x.Result.GetValueOrDefault(DateTime.MinValue).Subtract(today).Days)).FirstOrDefault();
                    // When two or more full dates parse, such as "03152020 20200316", the one
                    // fewer days from today is returned. A tie keeps the earlier run because
                    // OrderBy is stable.
                    if (equal != null)
                    {
                        result = equal.Result;
                    }
                    else if (Count == 2)
                    {
                        // Two runs with no full date are read as month and four-digit year in
                        // either order, always on day 1, so "03 2021" and "2021 03" both give 1
                        // March 2021.
                        if (this[0].CanBeMonth && this[1].CanBeYear4)
                        {
                            result = new DateTime(int.Parse(this[1].Value), int.Parse(this[0].Value), 1);
                        }
                        else if (this[0].CanBeYear4 && this[1].CanBeMonth)
                        {
                            result = new DateTime(int.Parse(this[0].Value), int.Parse(this[1].Value), 1);
                        }
                        else
                        {
                            // Any other pair, such as "12 25" with no year, gives null.
                            result = null;
                        }
                    }
                    else
                    {
                        result = null;
                        // With three or more runs, each window of three neighbours is tested from
                        // the left as month-day-year or year-month-day with a four-digit year, and
                        // the first window that builds a date wins. For example, "12 25 2020"
                        // gives 25 December 2020.
                        for (int index = 0; index < Count - 2; index++) //MMDDYYYY
                        {
                            // An impossible combination such as "02 30 2020" makes the DateTime
                            // constructor throw, so the exception is written to the console and
                            // the next window is tried.
                            try
                            {
                                if (this[index].CanBeMonth && this[index + 1].CanBeDay && this[index + 2].CanBeYear4)
                                {
                                    result = new DateTime(int.Parse(this[index + 2].Value), int.Parse(this[index].Value), int.Parse(this[index + 1].Value));
                                    break;
                                }
                                else if (this[index].CanBeYear4 && this[index + 1].CanBeMonth && this[index + 2].CanBeDay)
                                {
                                    result = new DateTime(int.Parse(this[index].Value), int.Parse(this[index + 1].Value), int.Parse(this[index + 2].Value));
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex);
                            }
                        }
                        // Two-digit year runs are tried only when no four-digit-year window
                        // produced a date, using the same two orders and the same window scan.
                        if (result == null)
                        {
                            for (int index = 0; index < Count - 2; index++)
                            {
                                try
                                {
                                    if (this[index].CanBeMonth && this[index + 1].CanBeDay && this[index + 2].CanBeYear2)
                                    {
                                        result = new DateTime(int.Parse(this[index + 2].Value), int.Parse(this[index].Value), int.Parse(this[index + 1].Value));
                                        break;
                                    }
                                    else if (this[index].CanBeYear2 && this[index + 1].CanBeMonth && this[index + 2].CanBeDay)
                                    {
                                        result = new DateTime(int.Parse(this[index].Value), int.Parse(this[index + 1].Value), int.Parse(this[index + 2].Value));
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    System.Console.WriteLine(ex);
                                }
                            }
                        }
                    }
                    break;
            }
            return result;
        }

        // Public Methods (1) 

        public static DateTime? Parse(string value)
        {
            // Every maximal run of digits becomes one item, so "12/25/2020" yields "12", "25" and
            // "2020", and separators of any kind are ignored.
            DateDigitGroup dates = new DateDigitGroup();
            foreach (Group group in RegexProvider.Default.GetItem("\\d+", RegexOptions.None).Matches(value))
            {
                if (!String.IsNullOrEmpty(group.Value))
                {
                    dates.Add(new DateDigitGroupItem(group.Value));
                }
            }
            return dates.GetDate();
        }

        #endregion Methods
    }
}
