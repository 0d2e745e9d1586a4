using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.Printing.Transformers
{
	/// <summary>
	/// Base of the customers' ticket print layouts: the transformer that
	/// <see cref="Printer"/> finds (through <see cref="TransformerStore"/>, whose store this
	/// provider extends with itself) to turn a ticket's print context into its print job. Each
	/// customer's provider carries [IsValidForCustomers], so only the configured customer's layout
	/// is found.
	/// </summary>
	public abstract class TicketPrintJobProvider : ExtendedItemProvider<ITransformer<PrintContext<Incident>, IPrintJob<Incident>>>,
		ITransformer<PrintContext<Incident>, IPrintJob<Incident>>
	{
		private const string MODULE = "Ticket";

		/// <summary>
		/// Reads every print layout of the ticket module, whichever sections the customer's job names.
		/// </summary>
		public static Setting SettingsTemplate
		{
			get
			{
				var result = new Setting();
				result.SelectFilter.And(Setting.Where.Name.IsLike(XsltHelper.GetSettingName(MODULE, "%")));
				return result;
			}
		}

		public abstract IPrintJob<Incident> GetPrintJob(PrintContext<Incident> value);

		IPrintJob<Incident> ITransformer<PrintContext<Incident>, IPrintJob<Incident>>.Transform(PrintContext<Incident> value)
		{
			// The job prints the context's ticket: it becomes the job's data object.
			IPrintJob<Incident> result = GetPrintJob(value);
			result.SetParent(value.DataObject);
			// Its layouts are the ticket module's (PRINT_Ticket_<section>_XSL).
			result.Module = MODULE;
			return result;
		}

		protected override bool TryCreateItem(out ITransformer<PrintContext<Incident>, IPrintJob<Incident>> result)
		{
			result = this;
			return true;
		}
	}
}
