using System;
using System.Linq;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.SummaryItems.Views;

namespace Vellalor.digiTICKET.Modules.SummaryItems.Controllers
{
	/// <summary>
	/// The summary list's header: the citation numbers left, shown as a warning when none are left
	/// and as a highlight when they fall to the low-ticket threshold.
	/// </summary>
	internal class SummaryItemsHeaderController : VisualController<SummaryItemsHeaderView>
	{
		private string _CitationNumbersText = string.Empty;
		private InteractionStatuses _Status;

		public void Update(CitationNumberUsage[] usages)
		{
			var remaining = (usages ?? new CitationNumberUsage[0]).Sum(x => x.Remaining);
			_CitationNumbersText = string.Format("Ticket Numbers Left: {0}", remaining);
			_Status = remaining <= 0
				? InteractionStatuses.Warning1
				: remaining <= Configuration.Configuration.Current.ClientShared.TicketBooks.LowTicketThreshold
					? InteractionStatuses.Highlight1
					: InteractionStatuses.None;

			SummaryItemsHeaderView view;
			if (TryGetExistingView(out view))
				Apply(view);
		}

		protected override bool TryCreateView(ViewContext context, out SummaryItemsHeaderView result)
		{
			result = new SummaryItemsHeaderView();
			Apply(result);
			return true;
		}

		private void Apply(SummaryItemsHeaderView view)
		{
			view.CitationNumbersText = _CitationNumbersText;
			view.Status = _Status;
		}
	}
}
