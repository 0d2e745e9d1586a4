/*
 * Represents a court's docket for one date, with stored incident and ticket totals plus working
 * counts added on top. Stored totals arrive from XML through SetValueFromXml. Working counts are
 * copied out and restored through PersistentData. The primary key is built from the court id and
 * the date, so the key itself cannot be set. Changes to CourtId and Date raise PropertyChanged,
 * but XML reads assign fields directly and raise nothing.
 */
using System;
using System.ComponentModel;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.Utils;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataObjects
{
	public sealed class CourtDocket : IEquatable<CourtDocket>, INotifyPropertyChanged, IComparable<CourtDocket>, IDataFrameworkClientLookup, IXmlConvertiblePrint
	{
		const string COURT_ID = @"CourtId";
		const string DATE = @"Date";
		const string TOTAL = @"Total";
		const string TOTAL_INCIDENTS = @"TotalIncidents";
		const string TOTAL_TICKETS = @"TotalTickets";

		int _CourtId;
		DateTime _Date;
		int _TotalIncidents;
		int _TotalTickets;

		PropertyChangedEventHandler _propertyChanged;

		[PrimaryKeyColumn]
		public string CourtDocketId
		{
			// The key is the court id followed by the date as yyyyMMddHHmm, so court 7 at 09:30
			// yields 7, the eight date digits, then 0930; seconds do not appear in the key.
			get { return string.Format(@"{0}{1:yyyyMMddHHmm}", _CourtId, Date); }
		}

		public DateTime ModifiedDate
		{
			get { return DateTime.MinValue; }
		}

		public IPersistentData<CourtDocket> PersistentData
		{
			get
			{
				// Court, date and both working counts are saved here.
				return new CourtDocketPersistentData {
					CourtId = CourtId, CourtDate = Date,
					WorkingTicketCount = WorkingTicketCount, WorkingIncidentCount = WorkingIncidentCount};
			}
			set
			{
				if (value != null)
				{
					// Any other IPersistentData implementation makes this cast throw
					// InvalidCastException.
					var data = ((CourtDocketPersistentData) value);

					WorkingIncidentCount = data.WorkingIncidentCount;
					WorkingTicketCount = data.WorkingTicketCount;
				}
				else
				{
					// A null value clears both working counts, leaving the totals at their stored
					// values.
					WorkingIncidentCount = 0;
					WorkingTicketCount = 0;
				}
			}
		}

		int _WorkingIncidentCount;
		internal int WorkingIncidentCount
		{
			get { return _WorkingIncidentCount; }
			set { _WorkingIncidentCount = value; }
		}

		int _WorkingTicketCount;
		internal int WorkingTicketCount
		{
			get { return _WorkingTicketCount; }
			set { _WorkingTicketCount = value; }
		}

		public object PrimaryKeyValue
		{
			get { return CourtDocketId; }
			// The key is derived from CourtId and Date, so it changes only through those
			// properties.
			set { throw new NotSupportedException(); }
		}

		public bool Equals(CourtDocket other)
		{
			// Compares the stored totals and working counts as well as court and date, while
			// CompareTo uses only court and date, so two dockets can compare as 0 and still be
			// unequal.
			return other != null && other._CourtId == _CourtId && other._Date == _Date
			       && other._TotalIncidents == _TotalIncidents && other._TotalTickets == _TotalTickets
			       && other.WorkingIncidentCount == WorkingIncidentCount
			       && other.WorkingTicketCount == WorkingTicketCount;
		}

		public ICourt Court
		{
			get { return CourtCache.Default.Lookup(_CourtId); }
			set { CourtId = value.CourtId; }
		}

		public int CourtId
		{
			get { return _CourtId; }
			set
			{
				if (_CourtId == value)
					return;
				_CourtId = value;
				OnPropertyChanged(COURT_ID);
			}
		}

		public DateTime Date
		{
			get { return _Date; }
			set
			{
				if (_Date == value)
					return;
				_Date = value;
				OnPropertyChanged(DATE);
			}
		}

		public int Total
		{
			// Uses incidents when each incident carries a single citation number, otherwise
			// tickets; for example, 5 stored incidents plus 2 working gives 7.
			get { return Incident.IsSingleCitationNumberPerIncident ? TotalIncidents : TotalTickets; }
		}

		public int TotalIncidents
		{
			get { return _TotalIncidents + WorkingIncidentCount; }
		}

		public int TotalTickets
		{
			get { return _TotalTickets + WorkingTicketCount; }
		}

		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler handler = _propertyChanged, original;
				do
				{
					original = handler;
					// Lock-free subscribe: the combined delegate is swapped in only if the field
					// still holds the value that was read, and if another thread changed it the
					// loop retries with the newer value.
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(original, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, combined, original);
				} while (!ReferenceEquals(handler, original));
			}
			remove
			{
				PropertyChangedEventHandler handler = _propertyChanged, original;
				do
				{
					original = handler;
					PropertyChangedEventHandler remaining = (PropertyChangedEventHandler)Delegate.Remove(original, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, remaining, original);
				} while (!ReferenceEquals(handler, original));
			}
		}

		public int CompareTo(CourtDocket other)
		{
			// Null sorts before any instance; otherwise the order is by court id, then by date.
			if (ReferenceEquals(this, other))
				return 0;
			if (ReferenceEquals(other, null))
				return 1;

			int compared = CourtId.CompareTo(other.CourtId);
			return compared != 0 ? compared : Date.CompareTo(other.Date);
		}

		#region IXmlConvertible Members

		void IXmlConvertible.ReadXml(XmlReader reader)
		{
			reader.ReadXml(SetValueFromXml);
		}

		/// <summary>
		/// Writes only the stored totals; working counts are not in the XML and travel through
		/// PersistentData instead.
		/// </summary>
		public void WritePrintXml(XmlWriter writer)
		{
			writer.AddItem(COURT_ID, _CourtId);
			writer.AddItem(DATE, _Date);
			writer.AddItem(TOTAL_INCIDENTS, _TotalIncidents);
			writer.AddItem(TOTAL_TICKETS, _TotalTickets);
		}

		void IXmlConvertible.WriteXml(XmlWriter writer)
		{
			writer.AddItem(COURT_ID, _CourtId);
			writer.AddItem(DATE, _Date);
			writer.AddItem(TOTAL_INCIDENTS, _TotalIncidents);
			writer.AddItem(TOTAL_TICKETS, _TotalTickets);
		}

		#endregion

		void OnPropertyChanged(string propertyName)
		{
			// Copying the field first means a concurrent unsubscribe can't set it to null between
			// the check and the call.
			var handler = _propertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		void SetValueFromXml(XmlReader reader)
		{
			switch (reader.Name)
			{
				case COURT_ID:
					_CourtId = reader.ReadElementContentAsInt();
					break;
				case DATE:
					_Date = reader.ReadElementContentAsDateTime().RoundToMinute();
					break;
				case TOTAL_INCIDENTS:
					_TotalIncidents = reader.ReadElementContentAsInt();
					break;
				case TOTAL_TICKETS:
					_TotalTickets = reader.ReadElementContentAsInt();
					break;
				default:
					// Any element name other than the four constants aborts the read with an
					// exception.
					throw reader.CreateUnexpectedElementException();
			}
		}
	}
}
