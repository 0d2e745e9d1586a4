/*
 * Builds the PritaNix ticket print job. The job is one page holding a single section named
 * "STANDARD", laid out vertically, centred horizontally and aligned to the top.
 */
using System.Drawing;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Ticket.Customer;
using Vellalor.digiTICKET.Printing;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.Transformers;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer
{
  /// <summary>
  /// Used only for the PritaNix customer.
  /// </summary>
  [IsValidForCustomers("PritaNix")]
  public class NorvarenPrintJobProvider : TicketPrintJobProvider
  {
    /// <summary>
    /// Returns a new job on each call, made of the one page that GetPage builds.
    /// </summary>
    public override IPrintJob<Incident> GetPrintJob(PrintContext<Incident> value)
    {
      var job = new PrintJob<Incident>();

      job.Add(GetPage());

      return job;
    }

    private static Page GetPage()
    {
      var page = new Page { HorizontalAlignment = StringAlignment.Center, VerticalAlignment = StringAlignment.Near, Layout = LayoutType.Vertical };

      page.Add(new Section("STANDARD"));

      return page;
    }
  }
}
