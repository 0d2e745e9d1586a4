/*
 * Carries the results of an incident sync: the incidents that synced and those that did not, each
 * mapped to its ticket strings, along with any error. The constructor swaps null maps for empty
 * ones and counts incidents and tickets once.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities.Events;


namespace Vellalor.digiTICKET.Data.Client
{
	public class SyncIncidentsCompletedEventArgs : ExceptionEventArgs
	{
		#region Properties

		public int TotalSyncedIncidents { get; private set; }
		public int TotalNotSyncedIncidents { get; private set; }

		public int TotalSyncedTickets { get; private set; }
		public int TotalNotSyncedTickets { get; private set; }

		public Dictionary<string, string[]> SyncedIncidentInfo { get; private set; }
		public Dictionary<string, string[]> NotSyncedIncidentInfo { get; private set; }
		#endregion


		#region Constructors

		public SyncIncidentsCompletedEventArgs(Dictionary<string, string[]> syncedIncidentInfo, Dictionary<string, string[]> notSyncedIncidentInfo, Exception error)
			: base(error)
		{
			SyncedIncidentInfo = syncedIncidentInfo ?? new Dictionary<string, string[]>();
			NotSyncedIncidentInfo = notSyncedIncidentInfo ?? new Dictionary<string, string[]>();

			TotalSyncedIncidents = SyncedIncidentInfo.Count;
			TotalNotSyncedIncidents = NotSyncedIncidentInfo.Count;

			// Tickets are counted across all incidents, e.g. {"A": [t1, t2], "B": [t3]} gives 2
			// incidents and 3 tickets.
			TotalSyncedTickets = (from x in SyncedIncidentInfo from y in x.Value select y).Count();
			TotalNotSyncedTickets = (from x in NotSyncedIncidentInfo from y in x.Value select y).Count();
		}
		#endregion
	}
}
