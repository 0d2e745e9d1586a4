/*
 * Describes the VHSTATUS table to the generic TableBase the same way VhMain does: a fixed name,
 * VHSTATUSID as primary key, and one static column list shared by every instance. Unlike VhMain,
 * four columns are declared as foreign keys, pointing at TcMainField.TCMAINID,
 * VhMainField.VEHI_ID, NmMainField.NAME_ID and this table's own VHSTATUSID. Instances are built
 * empty, from a dictionary of field names to values, or from an XML element.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Vellalor.Activity.Exporting.TELLEFEN {
	public class VhStatus : TableBase<VhStatusField> {
		/// <summary>
		/// Also returned by TableName; as a public const, referencing assemblies keep a copied
		/// value until they are rebuilt.
		/// </summary>
		public const string TABLE_NAME = "VHSTATUS";

		/// <summary>
		/// Returns the same static array on every call; the foreign key entries can sit in it only
		/// because they are OleDbColumn&lt;VhStatusField&gt; instances.
		/// </summary>
		public override IEnumerable<OleDbColumn<VhStatusField>> Columns => _AllColumns;

		/// <summary>
		/// VHSTATUSID is Numeric length 4, and the ORIGID column below refers to it, making this
		/// key the target of a reference from the same table.
		/// </summary>
		protected override VhStatusField PrimaryKey => VhStatusField.VHSTATUSID;

		protected override string TableName => TABLE_NAME;

		/// <summary>
		/// Same three construction paths as VhMain, each forwarding its argument to TableBase
		/// unchanged.
		/// </summary>
		public VhStatus() : base() { }
		public VhStatus(Dictionary<string, string> values) : base(values) { }
		public VhStatus(XElement element) : base(element) { }

		/// <summary>
		/// Plain entries follow VhMain's pattern: the flag is true exactly for the DateTime and
		/// Memo columns, DateTime uses length 8, Memo 4, VHVALUE is Float 8 with precision 4, and
		/// Character widths reach 80 for STREET. The four ForeignKeyOleDbColumn entries take a
		/// different argument order: the own field, the referenced field, a string, then kind and
		/// length, with no flag. VEHICLEKEY passes "TC" as that string and is Character 14, while
		/// the other three pass string.Empty. VEHI_ID2 and ORIGID are Numeric 4, matching VhMain's
		/// VEHI_ID and this table's VHSTATUSID, and VH_OWNER is Character 4. The trailing comma
		/// after ZONE is legal in C# array initializers.
		/// </summary>
		private static readonly OleDbColumn<VhStatusField>[] _AllColumns = new OleDbColumn<VhStatusField>[] {
			new OleDbColumn<VhStatusField>(VhStatusField.ADDRID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.ADDTIME, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhStatusField>(VhStatusField.ADDUSER, ILeadsDbType.Character, false, maximumLength: 11),
			new OleDbColumn<VhStatusField>(VhStatusField.AGENCY, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.CAD_ID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.CITY, ILeadsDbType.Character, false, maximumLength: 20),
			new OleDbColumn<VhStatusField>(VhStatusField.CONDITION, ILeadsDbType.Character, false, maximumLength: 20),
			new OleDbColumn<VhStatusField>(VhStatusField.DBCOPIED, ILeadsDbType.Numeric, false, maximumLength: 1),
			new OleDbColumn<VhStatusField>(VhStatusField.DISPOSTN, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.DISTRICT, ILeadsDbType.Character, false, maximumLength: 8),
			new OleDbColumn<VhStatusField>(VhStatusField.DOWNLOADTS, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhStatusField>(VhStatusField.GEOX, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.GEOY, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.LOCKCNT, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.LOCKSUM, ILeadsDbType.Character, false, maximumLength: 5),
			new OleDbColumn<VhStatusField>(VhStatusField.LWCHRGID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.LWSUPPIDCR, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.LWSUPPIDRM, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.MODTIME, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhStatusField>(VhStatusField.MODUSER, ILeadsDbType.Character, false, maximumLength: 11),
			new OleDbColumn<VhStatusField>(VhStatusField.NEIGHBORHD, ILeadsDbType.Character, false, maximumLength: 8),
			new OleDbColumn<VhStatusField>(VhStatusField.OFFENSCODE, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.OFFICERID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.OTHERJURSD, ILeadsDbType.Character, false, maximumLength: 20),
			new OleDbColumn<VhStatusField>(VhStatusField.PEVOUCHID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.PPTGRP, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.PPTSEQ, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.RECOVERTYP, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.RELATION, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.RELTDTO, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.REPORTAREA, ILeadsDbType.Character, false, maximumLength: 8),
			new OleDbColumn<VhStatusField>(VhStatusField.RESERVED1, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.STATE, ILeadsDbType.Character, false, maximumLength: 2),
			new OleDbColumn<VhStatusField>(VhStatusField.STATUSTIME, ILeadsDbType.DateTime, true, maximumLength: 8),
			new OleDbColumn<VhStatusField>(VhStatusField.STREET, ILeadsDbType.Character, false, maximumLength: 80),
			new OleDbColumn<VhStatusField>(VhStatusField.STREETNBR, ILeadsDbType.Character, false, maximumLength: 8),
			new OleDbColumn<VhStatusField>(VhStatusField.STREETNBRN, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.SUBDIVISN, ILeadsDbType.Character, false, maximumLength: 8),
			new OleDbColumn<VhStatusField>(VhStatusField.TRACT, ILeadsDbType.Character, false, maximumLength: 8),
			new OleDbColumn<VhStatusField>(VhStatusField.UPLOADTS, ILeadsDbType.DateTime, true, maximumLength: 8),
			new ForeignKeyOleDbColumn<VhStatusField, TcMainField, string>(VhStatusField.VEHICLEKEY, TcMainField.TCMAINID, "TC", ILeadsDbType.Character, 14),
			new ForeignKeyOleDbColumn<VhStatusField, VhMainField, string>(VhStatusField.VEHI_ID2, VhMainField.VEHI_ID, string.Empty, ILeadsDbType.Numeric, 4),
			new OleDbColumn<VhStatusField>(VhStatusField.VEHTYPE, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.VHHISTORY, ILeadsDbType.Memo, true, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.VHNOTE, ILeadsDbType.Memo, true, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.VHSEQNO, ILeadsDbType.Numeric, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.VHSRCH, ILeadsDbType.Numeric, false, maximumLength: 1),
			new OleDbColumn<VhStatusField>(VhStatusField.VHSRCHCNST, ILeadsDbType.Numeric, false, maximumLength: 1),
			new OleDbColumn<VhStatusField>(VhStatusField.VHSRCHTXT, ILeadsDbType.Memo, true, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.VHSTATUS, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.VHSTATUSFD, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.VHSTATUSID, ILeadsDbType.Numeric, false, maximumLength: 4),
			new ForeignKeyOleDbColumn<VhStatusField, VhStatusField, string>(VhStatusField.ORIGID, VhStatusField.VHSTATUSID, string.Empty, ILeadsDbType.Numeric, 4),
			new OleDbColumn<VhStatusField>(VhStatusField.VHSTATUSST, ILeadsDbType.Character, false, maximumLength: 4),
			new OleDbColumn<VhStatusField>(VhStatusField.VHVALUE, ILeadsDbType.Float, false, maximumLength: 8, decimalPrecision: 4),
			new ForeignKeyOleDbColumn<VhStatusField, NmMainField, string>(VhStatusField.VH_OWNER, NmMainField.NAME_ID, string.Empty, ILeadsDbType.Character, 4),
			new OleDbColumn<VhStatusField>(VhStatusField.ZIP, ILeadsDbType.Character, false, maximumLength: 10),
			new OleDbColumn<VhStatusField>(VhStatusField.ZONE, ILeadsDbType.Character, false, maximumLength: 8),
		};
	}

}
