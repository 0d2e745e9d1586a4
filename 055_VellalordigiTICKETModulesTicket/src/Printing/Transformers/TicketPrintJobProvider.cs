using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Transformers;

namespace Vellalor.digiTICKET.Printing.Transformers
{
	/// <summary>
	/// Base of the customers' ticket print layouts: the transformer that
	/// <see cref="Printer"/> finds (through <see cref="TransformerStore"/>) to turn a ticket's
	/// print context into its print job. Each customer's provider carries
	/// [IsValidForCustomers], so only the configured customer's layout is found.
	/// </summary>
	public abstract class TicketPrintJobProvider : ITransformer<PrintContext<Incident>, IPrintJob<Incident>>
	{
		public abstract IPrintJob<Incident> GetPrintJob(PrintContext<Incident> value);

		IPrintJob<Incident> ITransformer<PrintContext<Incident>, IPrintJob<Incident>>.Transform(PrintContext<Incident> value)
		{
			return GetPrintJob(value);
		}
	}
}
