/*
 * Builds the BelraVio ticket print job as a single front page holding one section named
 * "STANDARD". The incident in the print context is never read, so every job has the same layout.
 */
using System.Drawing;

using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.Transformers;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Printing.PrintJobProviders;


namespace Vellalor.digiTICKET.Printing.PrintJobProviders
{
    [IsValidForCustomers("BelraVio")]
    public class BelraVioPrintJobProvider : TicketPrintJobProvider
    {
        public override IPrintJob<Incident> GetPrintJob(PrintContext<Incident> value)
        {
            PrintJob<Incident> retVal = new PrintJob<Incident>();
            retVal.Add(GetFrontPage());
            return retVal;
        }

        private static Page GetFrontPage()
        {
            // Content is centered horizontally and aligned to the top (Near) vertically.
            var result = new Page()
                {
                    HorizontalAlignment = StringAlignment.Center,
                    VerticalAlignment = StringAlignment.Near
                };
            result.Add(new Section("STANDARD"));
            return result;
        }
    }
}
