/*
 * Backs up, creates, clones and inspects Incident objects for the ticket module. Backup labels the
 * saved record with a readable id built by FindCitationNumbers, or with the defendant's licence
 * number when no ticket has a citation number. The other helpers each work on their own: building
 * an incident from a template for an officer, copying without binary data, deciding court status,
 * and dropping items that lack binary data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Modules.Utils;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Ticket.Utils
{
    internal static class IncidentHelper
    {
        public static void Backup(ITicketModule module, Incident incidentObject)
        {
            if (incidentObject == null)
                throw new ArgumentNullException("incidentObject");
            
            // Tickets with citation numbers "A1", empty and "B2" give "A1,B2"; with no citation
            // numbers the result is the empty string.
            var readableId = FindCitationNumbers(incidentObject);
            // The licence number is used only when no ticket has a citation number, and it is
            // trimmed first.
            if (string.IsNullOrEmpty(readableId) && !string.IsNullOrEmpty(incidentObject.Defendant.DLNumber))
                readableId = incidentObject.Defendant.DLNumber.Trim();
            // The record is keyed by the incident key plus the local record extension.
            BackupHelper.Backup(module, readableId, incidentObject.IncidentKey + DataAccessLocal.RecordExtension,
                incidentObject);
        }

        private static string FindCitationNumbers(Incident incident)
        {
            return string.Join(",",
                incident.Tickets.Where(x => !string.IsNullOrEmpty(x.RawCitationNumber)).Select(x => x.RawCitationNumber).
                    ToArray());
        }

        /// <summary>
        /// Creates the new Incident object (CreateDate defaults to
        /// current date/time, ModifiedBy set to the officer's user id).
        /// </summary>
        /// <param name="officer">The officer.</param>
        public static Incident CreateNewIncident(Officer officer)
        {
            if (officer == null)
                throw new ArgumentNullException("officer");
            var incident = Incident.GetTemplate(DataFrameworkObject.ClientTemplateParts);
            incident.Officer = officer;
            incident.ModifiedBy = officer.UserId;
            incident.CreateDate = DeviceHelper.GetCurrentDateTimeSilent();

            return incident;
        }

        public static Incident CloneWithoutBinaryData(Incident incident)
        {
            // If cloning throws, null is returned; if RemoveBinaryData throws, the clone comes
            // back with its binary data still in it.
            Incident clone = null;
            try
            {
                clone = incident.Clone<Incident>();
                clone.RemoveBinaryData();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
            return clone;
        }

        public static bool GetIsCourt(Incident incident)
        {
            // A ticket needs court when it has no fine and is not marked as a warning; a null
            // IsWarning counts as not a warning.
            return incident.Tickets.Any(x => x.Fine.HasValue == false && x.IsWarning != true);
        }

        public static void RemoveEmptyBinaryObjects<T>(IList<T> collection) where T : IHasBinaryData
        {
            // Walking backwards keeps RemoveAt from shifting indices that have not been checked
            // yet.
            for (var idx = collection.Count - 1; idx > -1; idx--)
            {
                if (!collection[idx].HasBinaryData)
                    collection.RemoveAt(idx);
            }
        }
    }
}
