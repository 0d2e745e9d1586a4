/*
 * Represents one export of a ticket by an exporter: which exporter was used, when it was sent and
 * exported, and whether it succeeded. The owning Ticket is attached through
 * IChildOf<Ticket>.SetParent and held only in memory, since this class neither writes it to nor
 * reads it from XML. The exporter is stored as an id and resolved through the shared exporter
 * cache, and the print XML writes the resolved exporter in place of the id. Setters raise change
 * notifications only on real changes, while XML loading writes the backing fields directly.
 */
using System;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Utilities;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
namespace Vellalor.digiTICKET.Data.DataFramework
{
	public class ExportItem : DataFrameworkObject, IChildOf<Ticket>
	{
		internal const string EXPORT_ITEM_ID = "ExportItemId";
		/// <summary>
		/// TICKET is used only as a change-notification name; it has no XML element and no Where
		/// handle.
		/// </summary>
		const string TICKET = "Ticket";
		const string EXPORTER_ID = "ExporterId";
		const string EXPORTER = "Exporter";
		const string SENT_DATE = "SentDate";
		const string EXPORT_DATE = "ExportDate";
		const string IS_SUCCESS = "IsSuccess";

		int _ExportItemId;
		Ticket _Ticket;
		int? _ExporterId;
		DateTime? _SentDate;
		DateTime? _ExportDate;
		bool? _IsSuccess;

		[PrimaryKeyColumn]
		public int ExportItemId
		{
			get
			{
				return _ExportItemId;
			}
			set
			{
				if (_ExportItemId != value)
				{
					_ExportItemId = value;

					this.OnPropertyChanged<ExportItem>(EXPORT_ITEM_ID);
				}
			}
		}

		public Ticket Ticket
		{
			get
			{
				return _Ticket;
			}
			set
			{
				// object.Equals handles null on either side and defers to the ticket's own
				// equality, so assigning an equal ticket raises nothing.
				if (!object.Equals(_Ticket, value))
				{
					_Ticket = value;

					this.OnPropertyChanged<ExportItem>(TICKET);
				}
			}
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Exporter), PrimaryKeyName = "ExporterId", ForeignKeyName = "ExporterId", ObjectName = "Exporter")]
		public int? ExporterId
		{
			get
			{
				return _ExporterId;
			}
			set
			{
				if (_ExporterId != value)
				{
					_ExporterId = value;
					this.OnPropertyChanged<ExportItem>(EXPORTER_ID);
					// Exporter is derived from the id, so its listeners are notified along with
					// the id's.
					this.OnPropertyChanged<ExportItem>(EXPORTER);
				}
			}
		}

		public IExporter Exporter
		{
			get
			{
				// The exporter is looked up in the cache on every read, and a null id returns
				// null.
				return _ExporterId.HasValue ? ExporterCache.Default.Lookup(_ExporterId.Value) : null;
			}
			set
			{
				// Only the id is stored, through the ExporterId setter, so both notifications
				// fire; null clears it.
				ExporterId = (value == null) ? (int?)null : value.ExporterId;
			}
		}

		[Column]
		public DateTime? SentDate
		{
			get
			{
				return _SentDate;
			}
			set
			{
				// Nullable comparison treats null versus a date as a change and two nulls as
				// equal; DateTime equality compares ticks only, so the same instant with a
				// different Kind counts as unchanged.
				if (_SentDate != value)
				{
					_SentDate = value;

					this.OnPropertyChanged<ExportItem>(SENT_DATE);
				}
			}
		}

		[Column]
		public DateTime? ExportDate
		{
			get
			{
				return _ExportDate;
			}
			set
			{
				if (_ExportDate != value)
				{
					_ExportDate = value;

					this.OnPropertyChanged<ExportItem>(EXPORT_DATE);
				}
			}
		}

		[Column]
		public bool? IsSuccess
		{
			get
			{
				return _IsSuccess;
			}
			set
			{
				if (_IsSuccess != value)
				{
					_IsSuccess = value;

					this.OnPropertyChanged<ExportItem>(IS_SUCCESS);
				}
			}
		}

		public ExportItem()
			: this(TemplateParts.None)
		{
		}

		public ExportItem(TemplateParts templateParts)
		{
		}

		protected override object PKeyValue
		{
			get
			{
				// An id of 0 is reported as a null key, meaning not yet assigned, and setting null
				// stores 0.
				return (_ExportItemId == 0) ? null : (object)_ExportItemId;
			}
			set
			{
				this.ExportItemId = (int?)value ?? 0;
			}
		}

		protected override void WriteXml(XmlWriter writer)
		{
			// Ticket is not written; only the key, the exporter id, both dates and the success
			// flag are serialized, before the base class adds its elements.
			writer.AddItem(EXPORT_ITEM_ID, _ExportItemId);
			writer.AddItem(EXPORTER_ID, _ExporterId);
			writer.AddItem(SENT_DATE, _SentDate);
			writer.AddItem(EXPORT_DATE, _ExportDate);
			writer.AddItem(IS_SUCCESS, _IsSuccess);

			base.WriteXml(writer);
		}

		protected override void SetValueFromXml(XmlReader reader)
		{
			// Names not handled here go to the base class, and fields are assigned without
			// notifications.
			switch (reader.Name)
			{
				case EXPORT_ITEM_ID:
					_ExportItemId = reader.ReadElementContentAsInt();
					break;
				case EXPORTER_ID:
					_ExporterId = reader.ReadElementContentAsInt();
					break;
				case SENT_DATE:
					_SentDate = reader.ReadElementContentAsDateTime();
					break;
				case EXPORT_DATE:
					_ExportDate = reader.ReadElementContentAsDateTime();
					break;
				case IS_SUCCESS:
					_IsSuccess = reader.ReadElementContentAsBool();
					break;
				default:
					base.SetValueFromXml(reader);
					break;
			}
		}

		protected override void WritePrintXml(XmlWriter writer)
		{
			writer.AddItem(EXPORT_ITEM_ID, _ExportItemId);
			writer.AddPrintItem(EXPORTER, Exporter);
			writer.AddItem(SENT_DATE, _SentDate);
			writer.AddItem(EXPORT_DATE, _ExportDate);
			writer.AddItem(IS_SUCCESS, _IsSuccess);

			base.WritePrintXml(writer);
		}

		#region IChildOf Members

		/// <summary>
		/// The parent uses this to attach itself, and going through the Ticket setter raises its
		/// notification.
		/// </summary>
		void IChildOf<Ticket>.SetParent(Ticket value)
		{
			this.Ticket = value;
		}

		#endregion


		public static ExportItem GetTemplate()
		{
			return new ExportItem(TemplateParts.None);
		}

		public static ExportItem GetTemplate(TemplateParts templateParts)
		{
			return new ExportItem(templateParts);
		}

		/// <summary>
		/// These are static query handles for the export item columns, including three columns
		/// named by literals that this class does not declare.
		/// </summary>
		public class Where
		{
			public static Supporting.Xsql.Field ExportItemId
			{
				get { return Supporting.Xsql.Table<ExportItem>.Field(EXPORT_ITEM_ID); }
			}

			public static Supporting.Xsql.Field ExporterId
			{
				get { return Supporting.Xsql.Table<ExportItem>.Field(EXPORTER_ID); }
			}

			public static Supporting.Xsql.Field SentDate
			{
				get { return Supporting.Xsql.Table<ExportItem>.Field(SENT_DATE); }
			}

			public static Supporting.Xsql.Field ExportDate
			{
				get { return Supporting.Xsql.Table<ExportItem>.Field(EXPORT_DATE); }
			}

			public static Supporting.Xsql.Field IsSuccess
			{
				get { return Supporting.Xsql.Table<ExportItem>.Field(IS_SUCCESS); }
			}

			public static Supporting.Xsql.Field ModifiedBy
			{
				get { return Supporting.Xsql.Table<ExportItem>.Field("ModifiedBy"); }
			}

			public static Supporting.Xsql.Field ModifiedDate
			{
				get { return Supporting.Xsql.Table<ExportItem>.Field("ModifiedDate"); }
			}

			public static Supporting.Xsql.Field Active
			{
				get { return Supporting.Xsql.Table<ExportItem>.Field("Active"); }
			}
		}
	}
}
