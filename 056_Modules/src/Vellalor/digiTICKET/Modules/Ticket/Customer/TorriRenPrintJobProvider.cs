/*
 * Builds TorriRen's page layout; the TicketPrintJobProvider base's Transform then ties the
 * returned job to the ticket and sets the Ticket module's layouts on it.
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
	/// TorriRen's ticket print layout: one front page holding the "STANDARD" section.
	/// </summary>
	[IsValidForCustomers("TorriRen")]
	public class TorriRenPrintJobProvider : TicketPrintJobProvider
	{
		public override IPrintJob<Incident> GetPrintJob(PrintContext<Incident> value)
		{
			var job = new PrintJob<Incident>();
			// Center centres the content horizontally, and Near puts it at the top of the page.
			var page = new Page { HorizontalAlignment = StringAlignment.Center, VerticalAlignment = StringAlignment.Near };
			page.Add(new Section("STANDARD"));
			// The section goes on the page before the page goes on the job; the job holds exactly
			// this one page.
			job.Add(page);
			return job;
		}
	}
}
