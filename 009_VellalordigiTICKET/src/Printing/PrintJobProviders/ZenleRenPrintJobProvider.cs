/*
 * Builds the ZenleRen ticket print job from the category key of the first ticket's ordinance. That
 * key maps to a required first-page section name and an optional second one. GetFirstPage and
 * GetSecondPage each call GetPageSections on their own, so the mapping runs twice per job. An
 * unrecognised category throws ArgumentOutOfRangeException from GetPageSections, and no job is
 * returned.
 */
using System;
using System.Drawing;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Printing.PrintJobProviders
{
    /// <summary>
    /// Limits this provider to the customer named "ZenleRen", the same name returned by
    /// CustomerName.
    /// </summary>
    [IsValidForCustomers("ZenleRen")]
    public class ZenleRenPrintJobProvider : TicketPrintJobProvider
    {
        #region Customer name

        protected string CustomerName { get { return "ZenleRen"; } }

        #endregion

        #region Get Print Job

        /// <summary>
        /// Pages are added in order, first then second. The second is skipped when GetSecondPage
        /// returns null.
        /// </summary>
        public override IPrintJob<Incident> GetPrintJob(PrintContext<Incident> value)
        {
            var printJob = new PrintJob<Incident>();

            var page = GetFirstPage(value);
            var page2 = GetSecondPage(value);
            printJob.Add(page);
            if (page2 != null)
                printJob.Add(page2);
            return printJob;
        }

        #endregion

        #region Page sections

        private static Page GetFirstPage(PrintContext<Incident> value)
        {
            var firstPageSection = string.Empty;
            var secondPageSection = string.Empty;
            GetPageSections(value, ref firstPageSection, ref secondPageSection);

            if (string.IsNullOrEmpty(firstPageSection))
            {
                throw new ArgumentOutOfRangeException("Unrecognized Ticket Type");
            }

            var firstPage = new Page
                                {
                                    HorizontalAlignment = StringAlignment.Center,
                                    VerticalAlignment = StringAlignment.Near
                                };

            firstPage.Add(new Section(firstPageSection));

            return firstPage;

        }

        /// <summary>
        /// Returns null when the mapped second section is empty. For example, PARKING maps to
        /// ("PARKING", ""), which gives a single-page job.
        /// </summary>
        private static Page GetSecondPage(PrintContext<Incident> value)
        {
            var firstPageSection = string.Empty;
            var secondPageSection = string.Empty;
            GetPageSections(value, ref firstPageSection, ref secondPageSection);

            if (string.IsNullOrEmpty(secondPageSection))
            {
                return null;
            }

            var secondPage = new Page
                                 {
                                     HorizontalAlignment = StringAlignment.Center,
                                     VerticalAlignment = StringAlignment.Near
                                 };

            secondPage.Add(new Section(secondPageSection));

            return secondPage;

        }

        /// <summary>
        /// Only Tickets[0] is examined, and the switch compares keys case-sensitively. For example,
        /// "MISDEMEANOR" gives STANDARD then Page3, while "misdemeanor" throws.
        /// </summary>
        private static void GetPageSections(PrintContext<Incident> value, ref string firstPageSection, ref string secondPageSection)
        {
            // Both outputs are reset first, so the result never depends on the caller's initial
            // values.
            firstPageSection = string.Empty;
            secondPageSection = string.Empty;

            var ordinanceType = value.DataObject.Tickets[0].Ordinance.Category1.Key;
            switch (ordinanceType)
            {
                case "INFRACTION":
                    firstPageSection = "STANDARD";
                    secondPageSection = "Page2";
                    break;
                case "MISDEMEANOR":
                    firstPageSection = "STANDARD";
                    secondPageSection = "Page3";
                    break;
                case "PARKING":
                    firstPageSection = "PARKING";
                    secondPageSection = string.Empty;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Unrecognized Ticket Type");
            }
        }

        #endregion
    }
}
