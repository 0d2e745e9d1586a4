/*
 * Describes the VHMAIN table to the generic TableBase by overriding its table name, primary key
 * and column list, all fixed per type and shared by every instance. An instance can be created
 * empty, from a dictionary of field names to values, or from an XML element, and each form is
 * passed unchanged to the matching base constructor. The columns are declared once in a static
 * array, and VhStatus points back to this table's primary key through a foreign key column.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Vellalor.Activity.Exporting.TELLEFEN {
	/// <summary>
	/// TableBase is generic over the field enum, so Columns and PrimaryKey must be built from
	/// VhMainField members.
	/// </summary>
	public class VhMain : TableBase<VhMainField> {
		/// <summary>
		/// Being a public const, the value is copied into callers at compile time, so code in other
		/// assemblies keeps the old name until it is rebuilt; TableName returns it, letting callers
		/// name the table without an instance.
		/// </summary>
		public const string TABLE_NAME = "VHMAIN";

		/// <summary>
		/// Returns the same static array on every call rather than a copy, so all instances share
		/// one column list and callers see it in declaration order.
		/// </summary>
		public override IEnumerable<OleDbColumn<VhMainField>> Columns => _AllColumns;

		/// <summary>
		/// VEHI_ID is listed below as a Numeric column of length 4, and VhStatus declares VEHI_ID2
		/// as a foreign key to this field with the same type and length, so the two should change
		/// together.
		/// </summary>
		protected override VhMainField PrimaryKey => VhMainField.VEHI_ID;

		protected override string TableName => TABLE_NAME;

		/// <summary>
		/// Parameterless form; the other two pass their input straight to TableBase with no checks
		/// here.
		/// </summary>
		public VhMain() : base() { }
		/// <summary>
		/// The dictionary has the same shape IlmxElementHelper.GetChildValues returns: descendant
		/// element names mapped to their non-empty text.
		/// </summary>
		public VhMain(Dictionary<string, string> values) : base(values) { }
		/// <summary>
		/// Takes the XML element itself; any reading of it happens in the base constructor.
		/// </summary>
		public VhMain(XElement element) : base(element) { }

		/// <summary>
		/// Column definitions, mostly in alphabetical order with CUSTCNTY appended last, and all
		/// plain columns with no foreign keys, unlike VhStatus. Each entry gives the field, its
		/// storage kind, a flag that is true exactly for the DateTime and Memo columns, and a
		/// maximum length. Lengths follow the kind: DateTime uses 8, Memo 4, Numeric 1, 2 or 4, and
		/// Character the field's own width from 1 to 20. The single Float column, VHVALUE, uses 8
		/// with decimal precision 4, the same as VHVALUE in VhStatus. Being static, the array is
		/// built before the Columns getter can first read it, so its place at the end of the class
		/// does not matter.
		/// </summary>
		private static readonly OleDbColumn<VhMainField>[] _AllColumns = new OleDbColumn<VhMainField>[] {
			new OleDbColumn<VhMainField>(VhMainField.ADDCONSOLE, ILeadsDbType.Character, false, maximumLength: 15),
			new OleDbColumn<VhMainField>(VhMainField.ADDTIME, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhMainField>(VhMainField.ADDUSER, ILeadsDbType.Character, false, maximumLength: 11),
			new OleDbColumn<VhMainField>(VhMainField.ADM_______, ILeadsDbType.Character, false, maximumLength: 1),
			new OleDbColumn<VhMainField>(VhMainField.AGE, ILeadsDbType.Character, false, maximumLength: 2),
			new OleDbColumn<VhMainField>(VhMainField.AGENCY, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.APPOWNER, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.APPSTATE, ILeadsDbType.Numeric, false, maximumLength: 2),
			new OleDbColumn<VhMainField>(VhMainField.CAD_ID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.COLOR1, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.COLOR2, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.DATE_RECVD, ILeadsDbType.Character, false, maximumLength: 10),
			new OleDbColumn<VhMainField>(VhMainField.DBCOPIED, ILeadsDbType.Numeric, false, maximumLength: 1),
			new OleDbColumn<VhMainField>(VhMainField.DISP_CODE, ILeadsDbType.Character, false, maximumLength: 10),
			new OleDbColumn<VhMainField>(VhMainField.DISP_DATE, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhMainField>(VhMainField.DOORS, ILeadsDbType.Character, false, maximumLength: 1),
			new OleDbColumn<VhMainField>(VhMainField.DOWNLOADTS, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhMainField>(VhMainField.FEDERALNBR, ILeadsDbType.Character, false, maximumLength: 15),
			new OleDbColumn<VhMainField>(VhMainField.HISTFLAG, ILeadsDbType.Character, false, maximumLength: 10),
			new OleDbColumn<VhMainField>(VhMainField.ID_TAG, ILeadsDbType.Character, false, maximumLength: 10),
			new OleDbColumn<VhMainField>(VhMainField.ITEMSTATUS, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.LICPL_NO, ILeadsDbType.Character, false, maximumLength: 10),
			new OleDbColumn<VhMainField>(VhMainField.LICPL_ST, ILeadsDbType.Character, false, maximumLength: 2),
			new OleDbColumn<VhMainField>(VhMainField.LICPL_TYPE, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.LICPL_YEAR, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.LIEN_ID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.LKMAINID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.LOCKCNT, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.LOCKED, ILeadsDbType.Numeric, false, maximumLength: 1),
			new OleDbColumn<VhMainField>(VhMainField.LOCKSUM, ILeadsDbType.Character, false, maximumLength: 5),
			new OleDbColumn<VhMainField>(VhMainField.LOCSTATUS, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.MAKE, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.MODEL, ILeadsDbType.Character, false, maximumLength: 12),
			new OleDbColumn<VhMainField>(VhMainField.MODTIME, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhMainField>(VhMainField.MODUSER, ILeadsDbType.Character, false, maximumLength: 11),
			new OleDbColumn<VhMainField>(VhMainField.NACTN_DATE, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhMainField>(VhMainField.NACTN_TYPE, ILeadsDbType.Character, false, maximumLength: 15),
			new OleDbColumn<VhMainField>(VhMainField.OCA, ILeadsDbType.Character, false, maximumLength: 20),
			new OleDbColumn<VhMainField>(VhMainField.OTHERJURI, ILeadsDbType.Character, false, maximumLength: 10),
			new OleDbColumn<VhMainField>(VhMainField.OTHER_NIC, ILeadsDbType.Character, false, maximumLength: 20),
			new OleDbColumn<VhMainField>(VhMainField.OWNER_ID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.OWNLETCNT, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.OWNLETDATE, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhMainField>(VhMainField.PECATEG, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.PEVOUCHID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.RACE, ILeadsDbType.Character, false, maximumLength: 2),
			new OleDbColumn<VhMainField>(VhMainField.RCV_CONDTN, ILeadsDbType.Character, false, maximumLength: 20),
			new OleDbColumn<VhMainField>(VhMainField.REG_DATE, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhMainField>(VhMainField.REG_RESEND, ILeadsDbType.Numeric, false, maximumLength: 1),
			new OleDbColumn<VhMainField>(VhMainField.RESPOFFCR, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.SEX, ILeadsDbType.Character, false, maximumLength: 2),
			new OleDbColumn<VhMainField>(VhMainField.STATENBR, ILeadsDbType.Character, false, maximumLength: 10),
			new OleDbColumn<VhMainField>(VhMainField.STATUSTIME, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhMainField>(VhMainField.STOREDATE, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhMainField>(VhMainField.STORELOCAT, ILeadsDbType.Character, false, maximumLength: 15),
			new OleDbColumn<VhMainField>(VhMainField.TENTATIVID, ILeadsDbType.Numeric, false, maximumLength: 1),
			new OleDbColumn<VhMainField>(VhMainField.TOWEDBY, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.TOWIMPD, ILeadsDbType.Character, false, maximumLength: 1),
			new OleDbColumn<VhMainField>(VhMainField.UPLOADTS, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhMainField>(VhMainField.VEHI_ID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.VEHSTYLE, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.VEHTYPE, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.VEHYEAR, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.VHFEATURE, ILeadsDbType.Memo, true, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.VHNOTES, ILeadsDbType.Memo, true, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.VHSTATUS, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.VHVALUE, ILeadsDbType.Float, false, maximumLength: 8, decimalPrecision: 4),
			new OleDbColumn<VhMainField>(VhMainField.VIN, ILeadsDbType.Character, false, maximumLength: 20),
			new OleDbColumn<VhMainField>(VhMainField.WANTEDVEH, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.WATCHNUM, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhMainField>(VhMainField.CUSTCNTY, ILeadsDbType.Character, false, maximumLength: 20)
		};
	}

}
