/*
 * Presents one repeat-offender lookup row as typed properties, each read from a fixed position in
 * the base Scofflaw record's values. It rates how well the row matches an incident's defendant by
 * handing both to ScofflawDefendantController.
 */
namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Scofflaw
{
	[System.ComponentModel.Description("Repeat Offender")]
	public class ScofflawDefendant : Data.DataObjects.Scofflaw
	{
		/// <summary>
		/// Column positions in the base record's values; the property getters below rely on them,
		/// so any change to the row's column order must be mirrored here.
		/// </summary>
		private const int DL_NUMBER_INDEX = 3;
		private const int DL_STATE_INDEX = 4;
		private const int DOB_INDEX = 2;
		private const int FIRST_NAME_INDEX = 0;
		private const int IS_WARNING_INDEX = 9;
		private const int LAST_NAME_INDEX = 1;
		private const int ORDINANCE_DESCRIPTION_INDEX = 8;
		private const int ORDINANCE_NAME_INDEX = 7;
		private const int TICKET_DATE_INDEX = 6;
		private const int TICKET_ID_INDEX = 5;
		
		[Data.DataFramework.Supporting.Attributes.LocalIndex]
		public string DLNumber
		{
			get { return GetValueOrNull(DL_NUMBER_INDEX); }
		}

		[Data.DataFramework.Supporting.Attributes.LocalIndex]
		public string DLState
		{
			get { return GetValueOrNull(DL_STATE_INDEX); }
		}

		[Data.DataFramework.Supporting.Attributes.LocalIndex]
		public System.DateTime? DOB
		{
			get { return GetValueOrNull<System.DateTime>(DOB_INDEX); }
		}

		[Data.DataFramework.Supporting.Attributes.LocalIndex]
		public string FirstName
		{
			get { return GetValueOrNull(FIRST_NAME_INDEX); }
		}

		public string IsWarning
		{
			// Turns the nullable flag into text: a missing flag gives "NA", true gives "Warning"
			// and false gives "Citation".
			get { return this.GetValueOrNull<bool>(IS_WARNING_INDEX) == null ? "NA" : this.GetValueOrNull<bool>(IS_WARNING_INDEX) == true ? "Warning" : "Citation"; }
		}
		
		[Data.DataFramework.Supporting.Attributes.LocalIndex]
		public string LastName
		{
			get { return GetValueOrNull(LAST_NAME_INDEX); }
		}

		public string OrdinanceDescription
		{
			get { return GetValueOrNull(ORDINANCE_DESCRIPTION_INDEX); }
		}

		public string OrdinanceName
		{
			get { return GetValueOrNull(ORDINANCE_NAME_INDEX); }
		}

		public System.DateTime? TicketDate
		{
			get { return GetValueOrNull<System.DateTime>(TICKET_DATE_INDEX); }
		}

		/// <summary>
		/// How well this record matches an incident's defendant, by the lookup's own rules.
		/// </summary>
		public override Data.DataObjects.MatchType IsMatch(Data.DataFramework.IDataFramework value)
		{
			// Anything other than an Incident, including null, rates MatchType.None without
			// calling the controller.
			var incident = value as Data.DataFramework.Incident;
			return incident != null ? new ScofflawDefendantController().GetMatchType(incident, this) : Data.DataObjects.MatchType.None;
		}

		public int TicketId
		{
			// Read with GetValue rather than GetValueOrNull, so unlike the other fields it yields
			// a plain int, not a nullable value.
			get { return GetValue<int>(TICKET_ID_INDEX); }
		}
	}
}
