/*
 * Describes the TCMAIN table for TableBase. A row is a dictionary from TcMainField to string, and
 * the static column array, table name and TCMAINID key drive the CREATE TABLE and INSERT commands
 * that TableBase builds. A row can start with only the generated key, or be filled from a string
 * dictionary or an XML element, keeping only keys that parse as TcMainField. Because TableBase
 * singles out the TCMAIN name, several columns here are rewritten at insert time rather than read
 * from the row. NAME_ID is resolved through the other tables passed to GetInsertStatement.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Vellalor.Activity.Exporting.TELLEFEN
{
	/// <summary>
	/// represents the TcMain table
	/// </summary>
	public class TcMain : TableBase<TcMainField>
	{
		/// <summary>
		/// table name
		/// </summary>
		public const string TABLE_NAME = "TCMAIN";

        /// <summary>
        /// cannot change capacity
        /// </summary>
        private static readonly OleDbColumn<TcMainField>[] _AllColumns = new OleDbColumn<TcMainField>[] {
																					(new OleDbColumn<TcMainField>(TcMainField.ACCIDENT,     ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.ACCI_ID,      ILeadsDbType.Character , false , 12)),
																					(new OleDbColumn<TcMainField>(TcMainField.ACREFUSED,    ILeadsDbType.Character , false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.ACRESULT,     ILeadsDbType.Character , false , 5)),
																					(new OleDbColumn<TcMainField>(TcMainField.ACTESTED,     ILeadsDbType.Character , false , 1)),

																					(new OleDbColumn<TcMainField>(TcMainField.ACTIVITY,     ILeadsDbType.Character , false , 3)),
																					(new OleDbColumn<TcMainField>(TcMainField.ADDCONSOLE,   ILeadsDbType.Character , false , 15)),
																					(new OleDbColumn<TcMainField>(TcMainField.ADDRID,       ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.ADDTIME,      ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.ADDUSER,      ILeadsDbType.Character , false , 11)),

																					(new OleDbColumn<TcMainField>(TcMainField.AGE,          ILeadsDbType.Character , false , 2)),
																					(new OleDbColumn<TcMainField>(TcMainField.AGENCY,       ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.AGGRDRIV,     ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.APPOWNER,     ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.APPSTATE,     ILeadsDbType.Numeric,   false , 2)),

																					(new OleDbColumn<TcMainField>(TcMainField.APT_FLR,      ILeadsDbType.Character , false , 10)),
																					(new OleDbColumn<TcMainField>(TcMainField.AREA,         ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.ARMAINID,     ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.ARRESTDATE,   ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.ARRESTLOC,    ILeadsDbType.Memo     , true , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.ARRESTTYPE,   ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.ARRE_ID,      ILeadsDbType.Character , false , 12)),
																					(new OleDbColumn<TcMainField>(TcMainField.AVOIDCOURT,   ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.CASE_ID,      ILeadsDbType.Character , false , 12)),
																					(new OleDbColumn<TcMainField>(TcMainField.CATEGORY1,    ILeadsDbType.Character , false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.CATEGORY2,    ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.CHARGE,       ILeadsDbType.Character , false , 60)),
																					(new OleDbColumn<TcMainField>(TcMainField.CHECKBOX1,    ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.CHECKBOX2,    ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.CHEMANALYS,   ILeadsDbType.Character , false , 15)),

																					(new OleDbColumn<TcMainField>(TcMainField.CITSTATDT,    ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.CITSTATUS,    ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.CITY,         ILeadsDbType.Character , false , 20)),
																					(new OleDbColumn<TcMainField>(TcMainField.COUNTY,       ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.COURT,        ILeadsDbType.Character , false , 8)),

																					(new OleDbColumn<TcMainField>(TcMainField.COURTJURIS,   ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.COURTLOCA,    ILeadsDbType.Memo      , true , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.COURTPCT,     ILeadsDbType.Character , false , 10)),
																					(new OleDbColumn<TcMainField>(TcMainField.COURTTIME,    ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.COURT_ID,     ILeadsDbType.Numeric,   false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.CRMVIOLATN,   ILeadsDbType.Character , false , 10)),
																					(new OleDbColumn<TcMainField>(TcMainField.DBCOPIED,     ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.DEF_EQPMT,    ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.DISPOSDATE,   ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.DISPOSITN,    ILeadsDbType.Character , false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.DISTRICT,     ILeadsDbType.Character , false , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.DOB,          ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.DOWNLOADTS,   ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.DRUGTYPE,     ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.EMDIVISION,   ILeadsDbType.Character , false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.EMSECTION,    ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.EMSHIFT,      ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.EMUNIT,       ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.ETHNICITY,    ILeadsDbType.Character , false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.FATALITY,     ILeadsDbType.Numeric,   false , 1)),

																					(new OleDbColumn<TcMainField>(TcMainField.GEOX,         ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.GEOY,         ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.HAZMAT,       ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.IBR_DATE,     ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.IBR_RESEND,   ILeadsDbType.Numeric,    false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.IMPOUND,      ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.ISCHECKPT,    ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.ISCONSTRZN,   ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.ISPUBROAD,    ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.ISRDRSITE,    ILeadsDbType.Numeric,   false , 1)),

																					(new OleDbColumn<TcMainField>(TcMainField.ISSCHOOLZN,   ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.IS_ACCIDEN,   ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.JDISPOSTN,    ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.LICENSTYPE,   ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.LIC_ADDRST,   ILeadsDbType.Character , false , 2)),

																					(new OleDbColumn<TcMainField>(TcMainField.LIC_APT,      ILeadsDbType.Character , false , 10)),
																					(new OleDbColumn<TcMainField>(TcMainField.LIC_CDL,      ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.LIC_CITY,     ILeadsDbType.Character , false , 20)),
																					(new OleDbColumn<TcMainField>(TcMainField.LIC_CLASS,    ILeadsDbType.Character , false , 10)),
																					(new OleDbColumn<TcMainField>(TcMainField.LIC_EXPDT,    ILeadsDbType.DateTime  , true , 8)),

																					(new OleDbColumn<TcMainField>(TcMainField.LIC_NUM,      ILeadsDbType.Character , false , 10)),
																					(new OleDbColumn<TcMainField>(TcMainField.LIC_OTHER,    ILeadsDbType.Character , false , 10)),
																					(new OleDbColumn<TcMainField>(TcMainField.LIC_STATE,    ILeadsDbType.Character , false , 2)),
																					(new OleDbColumn<TcMainField>(TcMainField.LIC_STREET,   ILeadsDbType.Character , false , 40)),
																					(new OleDbColumn<TcMainField>(TcMainField.LIC_STRNUM,   ILeadsDbType.Character , false , 8)),

																					(new OleDbColumn<TcMainField>(TcMainField.LIC_STRTYP,   ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.LIC_ZIP,      ILeadsDbType.Character , false , 10)),
																					(new OleDbColumn<TcMainField>(TcMainField.LKMAINID,     ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.LOCKCNT,      ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.LOCKED,       ILeadsDbType.Numeric,   false , 1)),

																					(new OleDbColumn<TcMainField>(TcMainField.LOCKSUM,      ILeadsDbType.Character , false , 5)),
																					(new OleDbColumn<TcMainField>(TcMainField.LOC_COM,      ILeadsDbType.Character , false , 80)),
																					(new OleDbColumn<TcMainField>(TcMainField.LWMAINID,     ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.MAILADDR,     ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.MAILADDRSS,   ILeadsDbType.Memo,      true , 4 )),

																					(new OleDbColumn<TcMainField>(TcMainField.MOBILEID,     ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.MODTIME,      ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.MODUSER,      ILeadsDbType.Character , false , 11)),
																					(new OleDbColumn<TcMainField>(TcMainField.MONTHSTAMP,   ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.MULTCLEAR,    ILeadsDbType.Character , false , 1)),

																					(new ForeignKeyOleDbColumn<TcMainField, NmMainField,string>(TcMainField.NAME_ID, NmMainField.NAME_ID, string.Empty, ILeadsDbType.Numeric, 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.NEIGHBORHD,   ILeadsDbType.Character , false , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.NMSIG_ID,     ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.NUMOCUPNTS,   ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.OFCRSIG_ID,   ILeadsDbType.Numeric,   false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.OFFCRNOTES,   ILeadsDbType.Memo,      true , 4 )),
																					(new OleDbColumn<TcMainField>(TcMainField.OFFCR_ID,     ILeadsDbType.Numeric,   false , 11)),
																					(new OleDbColumn<TcMainField>(TcMainField.OFFNSJURIS,   ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.ORIGIN,       ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.P1SIG_ID,     ILeadsDbType.Numeric,   false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.P2SIG_ID,     ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.PARENT1REL,   ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.PARENT1_ID,   ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.PARENT2REL,   ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.PARENT2_ID,   ILeadsDbType.Numeric,   false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.PRSNTYPE,     ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.PRSRCHCNST,   ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.PRSSRCH,      ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.PRSSRCHTXT,   ILeadsDbType.Memo,      true , 4 )),
																					(new OleDbColumn<TcMainField>(TcMainField.RACE,         ILeadsDbType.Character , false , 2)),

																					(new OleDbColumn<TcMainField>(TcMainField.RADARMODE,    ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.RADARNUM,     ILeadsDbType.Character , false , 12)),
																					(new OleDbColumn<TcMainField>(TcMainField.RECIDJURIS,   ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.RELTOPRNT1,   ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.RELTOPRNT2,   ILeadsDbType.Numeric,   false , 1)),

																					(new OleDbColumn<TcMainField>(TcMainField.REPORTAREA,   ILeadsDbType.Character , false , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.RESERVE1,     ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.RESIDENCE,    ILeadsDbType.Character , false , 1)),	
																					(new OleDbColumn<TcMainField>(TcMainField.SCHLZN_FRM,   ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.SCHLZN_TO,    ILeadsDbType.Character , false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.SCMAINID,     ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.SECURE,       ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.SEX,          ILeadsDbType.Character , false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.SPEED,        ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.SPEEDLIMIT,   ILeadsDbType.Character , false , 3)),

																					(new OleDbColumn<TcMainField>(TcMainField.STATE,        ILeadsDbType.Character , false , 2)),
																					(new OleDbColumn<TcMainField>(TcMainField.STATUTE,      ILeadsDbType.Character , false , 25)),
																					(new OleDbColumn<TcMainField>(TcMainField.STATUTEID,    ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.STOP_RSLT,    ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.STOP_RSN,     ILeadsDbType.Character , false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.STREET,       ILeadsDbType.Character , false , 80)),
																					(new OleDbColumn<TcMainField>(TcMainField.STREETNBR,    ILeadsDbType.Character , false , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.STREETNBRN,   ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.SUBDIVISN,    ILeadsDbType.Character , false , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.SURFACE,      ILeadsDbType.Character , false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.TAMAINID,     ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.TCBOOK_ID,    ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.TCGRANT,      ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.TCMAINID,     ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.TCNAMEHIST,   ILeadsDbType.Memo,      true , 4 )),

																					(new OleDbColumn<TcMainField>(TcMainField.TC_CDLMV,     ILeadsDbType.Numeric, false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.TC_CLASS,     ILeadsDbType.Character,   false , 2)),
																					(new OleDbColumn<TcMainField>(TcMainField.TC_DATE,      ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.TC_DOW,       ILeadsDbType.Character , false , 2)),
																					(new OleDbColumn<TcMainField>(TcMainField.TC_NOTES,     ILeadsDbType.Memo,         true , 4 )),

																					(new OleDbColumn<TcMainField>(TcMainField.TC_TIME,      ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.TC_TYPE,      ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.TRACT,        ILeadsDbType.Character , false , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.TRAFFIC,      ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.TRA_REGNUM,   ILeadsDbType.Character , false , 12)),

																					(new OleDbColumn<TcMainField>(TcMainField.TRA_TAG,      ILeadsDbType.Character , false , 10)),
																					(new OleDbColumn<TcMainField>(TcMainField.TRA_TAGST,    ILeadsDbType.Character , false , 2)),
																					(new OleDbColumn<TcMainField>(TcMainField.TRA_TAGYR,    ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.TRCI_ID,      ILeadsDbType.Character , false , 12)),
																					(new OleDbColumn<TcMainField>(TcMainField.UCR_CODE,     ILeadsDbType.Character , false , 4)),

																					(new OleDbColumn<TcMainField>(TcMainField.UPLOADTS,     ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.URSTDAGE,     ILeadsDbType.Character , false , 2)),
																					(new OleDbColumn<TcMainField>(TcMainField.URSTDCHILD,   ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.VERIFYDATE,   ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcMainField>(TcMainField.VIDEONUM,     ILeadsDbType.Character , false , 10)),

																					(new OleDbColumn<TcMainField>(TcMainField.VISIBILITY,   ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.VOIDED_ID,    ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.WATCHNUM,     ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.WEAPON,       ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.WEAPONAUTO,   ILeadsDbType.Character , false , 1)),

																					(new OleDbColumn<TcMainField>(TcMainField.WEATHER,      ILeadsDbType.Character , false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.WITNESS,      ILeadsDbType.Character , false , 1)),
																					(new OleDbColumn<TcMainField>(TcMainField.YEARSTAMP,    ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcMainField>(TcMainField.ZIP,          ILeadsDbType.Character , false , 10)),
																					(new OleDbColumn<TcMainField>(TcMainField.ZONE,         ILeadsDbType.Character , false , 8))
																				};

		
		/// <summary>
		/// list of columns for the table
		/// </summary>
		public override IEnumerable<OleDbColumn<TcMainField>> Columns
		{
			// Every instance returns the same static array, and its order fixes the column order
			// of both the CREATE and INSERT statements. NAME_ID is the only foreign-key entry, so
			// its inserted value is looked up in allTables through NmMainField.NAME_ID rather than
			// read from this row. Nullable is set only on the DateTime and Memo columns, so in
			// GetInsertStatement those are omitted when empty, while every other empty column
			// receives its type's default value. The array has no VEHSTYLE or VEHTYPE entry, so
			// TcMain rows neither read nor write the VEHSTYLE state in TableBase.
			get { return _AllColumns; }
		}

		/// <summary>
		/// the name of the table
		/// </summary>
		protected override string TableName
		{
			// TableBase compares this name case-insensitively against "TCMAIN" to decide on
			// table-specific rewrites. CHARGE and STATUTE are replaced by
			// TellefenInterface.mostSeriousOffenseStatuteDesc and mostSeriousOffenseStatuteId.
			// TC_DOW is passed through GetAbbvDayOfWeek, e.g. an incoming "1" is written as "MO"
			// and a missing value as "SA". ADDTIME, MODTIME and DOWNLOADTS get the current time,
			// as in every table. Caller-supplied values for these columns are therefore discarded.
			// The name also appears verbatim in the CREATE TABLE and INSERT INTO text.
			get { return TABLE_NAME; }
		}

		/// <summary>
		/// enum value of the primary key for this table
		/// </summary>
		protected override TcMainField PrimaryKey
		{
			// TableBase's constructor stores a key under TCMAINID from the counter belonging to
			// TableBase<TcMainField>, which is separate from the TcChrg counter. The first TcMain
			// gets "2" and the next "3", no matter how many charge rows exist. When a row is built
			// from a dictionary or an XML element, an incoming TCMAINID overwrites the generated
			// value, because the overlay runs after the base constructor. CREATE TABLE appends
			// "UNIQUE TCMAINID TAG primKey". TcChrg declares its TCMAINID foreign-key column
			// against this same field.
			get { return TcMainField.TCMAINID; }
		}

		/// <summary>
		/// constructor
		/// </summary>
		public TcMain()
			: base()
		{
        }

		/// <summary>
		/// alternate constructor.  Default values are already loaded, but they're overwritten by values passed in dictionary
		/// </summary>
		/// <param name="values"></param>
        public TcMain(Dictionary<string, string> values)
			: base(values)
		{
		}

		/// <summary>
		/// alternate constructor.  Read values from xml element.  Element should be in the form
		/// <TableName
		///		<FieldName1>FieldValue1</FieldName1>
		///		<FieldName2>FieldValue2</FieldName2>
		///		<etc...>
		///	/TableName>
		/// </summary>
		/// <param name="element"></param>
		public TcMain(XElement element)
			: base(element)
		{
		}

	}
}
