/*
 * Builds DorveTra's ticket print job as a single page, centered horizontally and aligned to the
 * top, holding one "STANDARD" section. The base provider's Transform calls GetPrintJob, then sets
 * the ticket as the job's parent and the module to "Ticket".
 */
using System.Drawing;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Printing;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.Transformers;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer
{
	/// <summary>
	/// DorveTra's ticket print layout: one front page holding the "STANDARD" section
	/// (the PRINT_Ticket_STANDARD_XSL setting).
	/// </summary>
	[IsValidForCustomers("DorveTra")]
	public class DorveTraPrintJobProvider : TicketPrintJobProvider
	{
		/// <summary>
		/// The context is not read here, so every ticket gets the same layout.
		/// </summary>
		public override IPrintJob<Incident> GetPrintJob(PrintContext<Incident> value)
		{
			var page = new Page { HorizontalAlignment = StringAlignment.Center, VerticalAlignment = StringAlignment.Near };
			page.Add(new Section("STANDARD"));
			var result = new PrintJob<Incident>();
			result.Add(page);
			return result;
		}
	}
}
