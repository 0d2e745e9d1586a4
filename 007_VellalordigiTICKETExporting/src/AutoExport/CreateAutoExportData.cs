/*
 * Picks the incidents this exporter has not yet exported, up to exportQuantity of them, and hands
 * their ticket ids to the first transformer registered as "CreateExportData". Its output is copied
 * into a temporary stream, which is wrapped with a key listing those ticket ids.
 * ParseAutoExportInfoKey turns such a key back into ids. When nothing is eligible, onSuccess gets
 * null. Exceptions thrown before the export transformer calls back are routed to onFailure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Exporting.ExportConditions;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using Incident = Vellalor.digiTICKET.Data.DataFramework.Incident;
using Ticket = Vellalor.digiTICKET.Data.DataFramework.Ticket;

namespace Vellalor.digiTICKET.Exporting.AutoExport
{
  public class CreateAutoExportData : FlexibleTransformerWithProviderBase<IApplicationUserCredentials, IExporter, int, IDataInfo>, INamed
  {
    protected override void TransformThen([NotNull] IApplicationUserCredentials credentials, IExporter exporter, int exportQuantity, Action<IDataInfo> onSuccess, Action<Exception> onFailure)
    {
      try
      {
        IEnumerable<Incident> incidents;
        // When the selection yields no incident, onSuccess receives null rather than export data,
        // so callers must handle a null result.
        if (GetEligibleIncidents(credentials, exporter, exportQuantity).TryGetAny(out incidents))
        {
          // Materialized once so that the key and the id list are built from the same items.
          Incident[] incidentArray = incidents.ToArray(); 
          string autoExportInfoKey = CreateAutoExportInfoKey(incidentArray);

          // First() throws when no transformer has that name; the catch below then passes the
          // exception to onFailure.
          FlexibleTransformerStore.GetTransformers<IApplicationCredentials, IExporter, IEnumerable<int>, IDataInfo>("CreateExportData")
            .First().TransformThen(credentials, exporter, GetTicketIdsFromIncidents(incidentArray), null, exportDataInfo =>
            {
              Stream exportStream = new TemporaryStreamProvider().GetItem();
              exportDataInfo.ReadAll(exportStream);
              // ReadAll leaves the position at the end, so the stream is rewound for whoever reads
              // AutoExportData.
              exportStream.Seek(0, SeekOrigin.Begin);
              onSuccess(new AutoExportData(exportDataInfo.Name, exportStream, autoExportInfoKey));
            }, onFailure);
        }
        else
          onSuccess(null);
      }
      catch (Exception exception)
      {
        onFailure(exception);
      }
    }

    internal static string CreateAutoExportInfoKey(IEnumerable<Incident> incidents)
    {
      // Ticket ids follow incident order, then ticket order within each incident; tickets 5 and 7
      // in one incident and 9 in the next give "5,7,9".
      return string.Join(",", incidents.SelectMany(x => x.Tickets).Select(x => x.TicketId.ToString()).ToArray());
    }

    #region Select

    private static Incident CreateSelectTemplate(IExporter exporter, TemplateParts templateParts)
    {
      Incident selectTemplate = ExportManager.CreateSelectTemplate(templateParts);
      // Subquery of ticket ids that already have an ExportItem row for this exporter; IsNotIn
      // below excludes them.
      Select ticketsNotForThisExporter = Table.Select<ExportItem>("TicketId").Where("ExporterId", BinaryConditionType.Equal, exporter.ExporterId);
      ticketsNotForThisExporter.IsXmlSelect = false;
      ICondition ticketNotInIncident = Ticket.Where.TicketId.IsNotIn(ticketsNotForThisExporter);
      ICondition ticketIsVoided = ExporterExclusionsBuilder.Tickets.ProcessStatuses.Void;
      ExporterExclusionsBuilder.ApplyExclusions(selectTemplate, exporter);
      // Reverse of the Void condition keeps voided tickets out.
      ExporterExclusionsBuilder.ApplyAdditionalExclusions(selectTemplate, new[] { ticketNotInIncident, ticketIsVoided.Reverse });
      return selectTemplate;
    }

    private static IEnumerable<Incident> GetEligibleIncidents([NotNull] IApplicationCredentials credentials, IExporter exporter, int exportQuantity)
    {
      Incident selectTemplate = CreateSelectTemplate(exporter, DataFrameworkObject.AllAvailableTemplateParts);
      // The range runs from 0 to exportQuantity - 1, so 10 gives 0 to 9.
      return DataAccess.Select(credentials, selectTemplate.AsEnumerable(), new RangeBase<int>(0, exportQuantity - 1));
    }

    private static IEnumerable<int> GetTicketIdsFromIncidents(IEnumerable<Incident> incidents)
    {
      return incidents.SelectMany(x => x.Tickets).Select(x => x.TicketId).ToArray();
    }

    #endregion

    internal static IEnumerable<int> ParseAutoExportInfoKey(string key)
    {
      string[] tokens = key.Split(new[] { ',' });
      // Select is deferred, so a non-numeric token throws only when the result is enumerated.
      return tokens.Select(x => int.Parse(x));
    }

    public string Name
    {
      get { return "CreateAutoExportData"; }
    }

  }
}
