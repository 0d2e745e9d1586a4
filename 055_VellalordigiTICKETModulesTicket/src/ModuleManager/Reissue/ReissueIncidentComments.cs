/*
 * Copies the Comments text from a source incident onto a reissued target incident, under the label
 * "Finish Tab Comments".
 */
namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue
{
	public class ReissueIncidentComments : Vellalor.digiTICKET.Modules.ModuleManagers.Reissue.ReissueItemBase<Data.DataFramework.Incident>
	{
		public ReissueIncidentComments() { }
		public ReissueIncidentComments(bool defaultSelected) : base(defaultSelected) { }

		protected override string Text { get { return "Finish Tab Comments"; } }

		protected override void Reissue(Data.DataFramework.Incident source, Data.DataFramework.Incident target)
		{
			target.Comments = source.Comments;
		}

		public static bool IncludeItem(Data.DataFramework.Incident value)
		{
			// Offers this item only when the source has comments; null and empty strings both
			// count as none.
			return !string.IsNullOrEmpty(value.Comments);
		}
	}
}
