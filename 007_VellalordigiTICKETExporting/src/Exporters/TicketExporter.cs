using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Exporting.Exporters
{
	/// <summary>
	/// Exports tickets: the selected tickets are the export items, and a ticket counts as exported
	/// to an exporter once it holds a successful export item for it.
	/// </summary>
	public class TicketExporter : ObjectExporterX<Ticket>
	{
		protected override void GetExportInfoThen([NotNull] IApplicationCredentials credentials, IExporter exporter, IEnumerable<Ticket> value, TemplateParts? templateParts, Action<ExportInfo<Ticket>> onSuccess, Action<Exception> onFailure)
		{
			var tickets = value.ToArray();
			onSuccess(new ExportInfo<Ticket>(exporter)
			{
				Credentials = (IApplicationUserCredentials)credentials,
				SelectedItems = tickets,
				AllExportItems = tickets,
				MarkItemAsExportedDelegate = MarkAsExported
			});
		}

		private static void MarkAsExported(IExporter exporter, IEnumerable<Ticket> tickets)
		{
			var now = DateTime.Now;
			foreach (var ticket in tickets)
				ticket.ExportItems.Add(new ExportItem { Exporter = exporter, ExportDate = now, SentDate = now, IsSuccess = true });
		}

		/// <summary>
		/// Tells the server that the automatic export of these tickets by the exporter was delivered.
		/// </summary>
		public void UpdateAutoExportStatusThen([NotNull] IApplicationUserCredentials credentials, [NotNull] IExporter exporter, [NotNull] IEnumerable<int> ticketIds, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure)
		{
			DataAccess.Utilities.Exporting.UpdateAutoExportStatusThen(credentials, exporter.Name, string.Join(",", ticketIds.Select(x => x.ToString()).ToArray()), waitHandle, x => onSuccess(), onFailure);
		}
	}
}
