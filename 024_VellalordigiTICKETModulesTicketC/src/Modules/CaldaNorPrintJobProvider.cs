/*
 * Builds the CaldaNor print job for an incident: a single front page, centred horizontally and
 * aligned to the top, that holds two named sections. The job is rebuilt on every request.
 */
using System.Drawing;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Printing;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.Transformers;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules
{
    [IsValidForCustomers("CaldaNor")]
    public class CaldaNorPrintJobProvider : TicketPrintJobProvider
    {
        /// <summary>
        /// Each call returns a new job that contains exactly one page, from GetFrontPage.
        /// </summary>
        public override IPrintJob<Incident> GetPrintJob(PrintContext<Incident> value)
        {
            return new PrintJob<Incident> {GetFrontPage(value)};
        }

        private static Page GetFrontPage(PrintContext<Incident> value)
        {
            var page = new Page
            {
                HorizontalAlignment = StringAlignment.Center,
                VerticalAlignment = StringAlignment.Near
            };
            // Sections print in the order they are added, so "STANDARD" comes before "Page2".
            page.Add(new Section("STANDARD"));
            page.Add(new Section("Page2"));
            return page;
        }
    }
}
