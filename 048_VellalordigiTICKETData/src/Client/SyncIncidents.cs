/*
 * Pushes locally stored incidents to the server one at a time, and removes each local copy once
 * the server returns an incident with the same key. The public entry point requires a network
 * connection and first saves the given officer locally. It then selects every local incident
 * matching a client template and syncs each one. A failure on one incident is handled and recorded
 * without stopping the rest. The result carries success and failure maps from incident key to
 * citation numbers, plus the first exception seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.Client
{
	public static class SyncIncidents
	{
		#region Methods

		internal static SyncIncidentsCompletedEventArgs Sync(int? userId)
		{
			// The null argument binds to the callback overload, so this path skips the officer
			// save and reports no per-item progress.
			return Sync(userId, null);
		}

		public static SyncIncidentsCompletedEventArgs Sync(int? userId, Officer officer, OnSyncItemCompletedCallback syncItemCompletedCallback)
		{
			Log.Add("SyncIncident.Sync", LogMessageType.Message);

			if (!Utilities.Network.IsConnected)
				throw ExceptionHandler.GetNotConnectedError();

			SaveLocalOfficer(userId, officer);

			return Sync(userId, syncItemCompletedCallback);
		}

		private static void SaveLocalOfficer(int? userId, Officer officer)
		{
			Log.Add("SyncIncident.SaveLocalOfficer", LogMessageType.Message);

			DataAccessLocal.Save(userId, officer);

			Log.Add("SyncIncident.OnSaveOfficerLocallyCompleted", LogMessageType.Message);
		}

		private static SyncIncidentsCompletedEventArgs Sync(int? userId, OnSyncItemCompletedCallback syncItemCompletedCallback)
		{
			Log.Add("SyncIncident.SyncIncidentsAsync", LogMessageType.Message);

			if (!Utilities.Network.IsConnected)
				throw ExceptionHandler.GetNotConnectedError();

			return SyncMatching(userId, Incident.GetTemplate(DataFrameworkObject.ClientTemplateParts), syncItemCompletedCallback);
		}

		private static SyncIncidentsCompletedEventArgs SyncMatching(int? userId, Incident template, OnSyncItemCompletedCallback syncItemCompletedCallback)
		{
			Log.Add("SyncIncident.OnSyncIncidents", LogMessageType.Message);

			Exception exception = null;
			Dictionary<string, string[]> successIncidentKeys = new Dictionary<string, string[]>();
			Dictionary<string, string[]> failedIncidentKeys = new Dictionary<string, string[]>();

			foreach (Incident incident in DataAccessLocal.Select(userId, template))
			{
				string incidentKey = incident.IncidentKey;
				// Citation numbers are read before the sync so that both the success map and the
				// failure map can report them.
				string[] citationNumbers =
					incident.Tickets.Select(x => x.CitationNumber).ToArray();

				try
				{
					SyncIncident(userId, incident);

					successIncidentKeys.Add(incidentKey, citationNumbers);

					if (syncItemCompletedCallback != null)
						syncItemCompletedCallback(incidentKey);
				}
				catch (Exception ex)
				{
					ExceptionHandler.Handle(ex, ErrorImportance.Low);
					failedIncidentKeys.Add(incidentKey, citationNumbers);
					// Only the first failure is kept; later ones are still handled and listed in
					// the failed map.
					exception = exception ?? ex;
				}
			}

			return new SyncIncidentsCompletedEventArgs(successIncidentKeys, failedIncidentKeys, exception);
		}

		private static void SyncIncident(int? userId, Incident incident)
		{
			Log.Add("SyncIncident.SyncIncident", LogMessageType.Message);

			Incident remoteObject = Server.Sync(userId, incident);

			// A key mismatch throws before the delete, so the local record stays and the incident
			// lands in the failed map.
			if (!IncidentKeyComparer.Default.Equals(remoteObject, incident))
				throw new InvalidOperationException("IncidentKey mismatch");

			// The empty template carries only the local primary key, so the delete targets this
			// single record.
			Incident template = Incident.GetTemplate(TemplateParts.None);
			DataAccessLocal.SetLocalPrimaryKeyValue(template, DataAccessLocal.GetLocalPrimaryKeyValue(incident));

			DataAccessLocal.Delete(userId, template);
		}

		public delegate void OnSyncItemCompletedCallback(string incidentKey);

		#endregion
	}
}
