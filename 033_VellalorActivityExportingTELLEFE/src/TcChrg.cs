/*
 * Describes the TCCHRG table for TableBase. Each row is a dictionary from TcChrgField to string,
 * and the static column array, table name and TCCHRGID key drive the generated CREATE TABLE and
 * INSERT commands. TCMAINID is declared as a ForeignKeyOleDbColumn against TcMainField.TCMAINID,
 * so its inserted value comes from the other tables passed to GetInsertStatement, not from this
 * row. The three constructors only forward to TableBase, which assigns the key and overlays any
 * supplied values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Vellalor.Activity.Exporting.TELLEFEN
{
	/// <summary>
	/// represents the TcChrg table
	/// </summary>
	public class TcChrg : TableBase<TcChrgField>
	{
		/// <summary>
		/// table name
		/// </summary>
		public const string TABLE_NAME = "TCCHRG";

        /// <summary>
        /// cannot change capacity
        /// </summary>
        private static readonly OleDbColumn<TcChrgField>[] _AllColumns = new OleDbColumn<TcChrgField>[] {
																					(new OleDbColumn<TcChrgField>(TcChrgField.ADDTIME,          ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.ADDUSER,          ILeadsDbType.Character, false , 11)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.ARCHRGID,         ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.ARR_CHRG,         ILeadsDbType.Character, false , 25)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.CHRGDESC,         ILeadsDbType.Character, false , 60)),

																					(new OleDbColumn<TcChrgField>(TcChrgField.CHRG_CNT,         ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.CHRG_SEQ,         ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.DATE_DISP,        ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.DBCOPIED,         ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.DISPOSITN,        ILeadsDbType.Character, false , 4)),

																					(new OleDbColumn<TcChrgField>(TcChrgField.DOWNLOADTS,       ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.FINEAMT,          ILeadsDbType.Float,     false , 8, 4)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.FINEAMNT,         ILeadsDbType.Float,     false , 8, 4)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.LOCKCNT,          ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.LOCKSUM,          ILeadsDbType.Character, false , 5)),

																					(new OleDbColumn<TcChrgField>(TcChrgField.LWCHRGID,         ILeadsDbType.Numeric,   false , 4)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.MODTIME,          ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.MODUSER,          ILeadsDbType.Character, false , 11)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.REQAPPEAR,        ILeadsDbType.Numeric,   false , 1)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.STATUTEID,        ILeadsDbType.Numeric,   false , 11)),

																					(new OleDbColumn<TcChrgField>(TcChrgField.TCCHRGID,         ILeadsDbType.Numeric,   false , 4)),
																					(new ForeignKeyOleDbColumn<TcChrgField, TcMainField,string>(TcChrgField.TCMAINID, TcMainField.TCMAINID, string.Empty, ILeadsDbType.Numeric, 4)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.UCR_CODE,         ILeadsDbType.Character, false , 4)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.UPLOADTS,         ILeadsDbType.DateTime  , true , 8)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.XTCMAINID,        ILeadsDbType.Numeric,   false , 4)),
							
																					(new OleDbColumn<TcChrgField>(TcChrgField.SPDLMT,          ILeadsDbType.Numeric,     false , 3)),
																					(new OleDbColumn<TcChrgField>(TcChrgField.SPDCITED,          ILeadsDbType.Numeric,     false , 3))
																				};

		/// <summary>
		/// list of columns for the table
		/// </summary>
		public override IEnumerable<OleDbColumn<TcChrgField>> Columns
		{
			// Every instance returns the same static array, and its order is the column order in
			// both statements. Of the plain OleDbColumn entries, only the DateTime ones are marked
			// nullable. Empty ones such as DATE_DISP or UPLOADTS are therefore left out of the
			// INSERT, while empty Character, Numeric and Float columns get their type default.
			get { return _AllColumns; }
		}

		/// <summary>
		/// the name of the table
		/// </summary>
		protected override string TableName
		{
			// This name is not "TCMAIN", so the CHARGE, STATUTE and TC_DOW rewrites in TableBase
			// never apply here. Only ADDTIME, MODTIME and DOWNLOADTS are replaced, with the
			// current time.
			get { return TABLE_NAME; }
		}

		/// <summary>
		/// enum value of the primary key for this table
		/// </summary>
		protected override TcChrgField PrimaryKey
		{
			// TCCHRGID is filled from the counter of TableBase<TcChrgField>, which is separate
			// from TcMain's. Charge keys therefore run 2, 3, 4 and so on across all TcChrg rows,
			// unless a supplied value overwrites one. The key also names the UNIQUE clause in
			// CREATE TABLE.
			get { return TcChrgField.TCCHRGID; }
		}

		/// <summary>
		/// constructor
		/// </summary>
		public TcChrg()
			: base()
		{
		}

		/// <summary>
		/// alternate constructor.  Default values are already loaded, but they're overwritten by values passed in dictionary
		/// </summary>
		/// <param name="values"></param>
        public TcChrg(Dictionary<string, string> values)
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
		public TcChrg(XElement element)
			: base(element)
		{
		}
	}
}
