/*
 * Carries a docket's court, date and working counts between saves; IsMatch pairs a record with a
 * CourtDocket by court id and date alone, ignoring the counts.
 */
using System;
using Vellalor.digiTICKET.Data.Utils;

namespace Vellalor.digiTICKET.Data.DataObjects
{
	public class CourtDocketPersistentData : IPersistentData<CourtDocket>
	{
		public int WorkingIncidentCount;
		public int WorkingTicketCount;

		DateTime _CourtDate;
		public DateTime CourtDate
		{
			get { return _CourtDate; }
			set { _CourtDate = value; }
		}

		int _CourtId;
		public int CourtId
		{
			get { return _CourtId; }
			set { _CourtId = value; }
		}

		public bool IsMatch(CourtDocket value)
		{
			return CourtId == value.CourtId && CourtDate == value.Date;
		}
	}
}
