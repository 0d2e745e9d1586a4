using System;
using System.Collections.Generic;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers
{
	[Utilities.Attributes.IsValidForCustomers(
		"SelsaVex"
	)]
	public class SelsaVexTicketModuleManager : TicketModuleManager
	{
		protected const string LAST_PAPER_FORMAT_SETTING_KEY = "PaperFormatSetting";

		public string LastPaperFormatSetting
		{
			get { return LocalSettings.Default[LAST_PAPER_FORMAT_SETTING_KEY]; }
			// Null or empty assignments are ignored, so the previous stored format is kept.
			set { if (!string.IsNullOrEmpty(value)) { LocalSettings.Default[LAST_PAPER_FORMAT_SETTING_KEY] = value; } }
		}

		/// <summary>
		/// Set only as a side effect of enumerating CreateReissueItems, and cleared only by
		/// ClearReissueAtOrNearType.
		/// </summary>
		private IParameter _ReissueAtOrNearType;
		public IParameter ReissueAtOrNearType
		{
			get { return _ReissueAtOrNearType; }
		}

		protected override IModule CreateModule()
		{
			return new Module(this);
		}

		public void ClearReissueAtOrNearType()
		{
			_ReissueAtOrNearType = null;
		}

		/// <summary>
		/// An iterator, so no IncludeItem check or assignment runs until the sequence is
		/// enumerated. The yield order fixes the order of the reissue items, and each item appears
		/// only when its static IncludeItem accepts the incident.
		/// </summary>
		protected override IEnumerable<IReissueItem> CreateReissueItems(Incident value)
		{
			if (ReissueDefendant.IncludeItem(value))
			{
				yield return
					new ReissueDefendant();
			}

			if (SelsaVexReissueVehicle.IncludeItem(value))
			{
				yield return
					new SelsaVexReissueVehicle();
			}

			if (ReissueAtOrNear.IncludeItem(value))
			{
				// Runs each time an enumeration reaches this point, so enumerating again
				// overwrites any value cleared in between.
				this._ReissueAtOrNearType = value.AtOrNear.Type;
				yield return
					new ReissueAtOrNear();
			}

			if (SelsaVexReissueActivity.IncludeItem(value))
			{
				yield return
					new SelsaVexReissueActivity();
			}

			if (ReissuePedestrianStop.IncludeItem(value))
			{
				yield return
					new ReissuePedestrianStop();
			}

			if (SelsaVexReissueRacialProfile.IncludeItem(value))
			{
				yield return
					new SelsaVexReissueRacialProfile();
			}

			if (ReissueIncidentComments.IncludeItem(value))
			{
				yield return
					new ReissueIncidentComments();
			}
		}

		protected override bool GetCanProcessDecodedObject(IDecodedObject value)
		{
			bool canProcess = false;
			// With no open form, the handle stays IntPtr.Zero.
			var form = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;

			// Compared below with the handle of the first open form, which may belong to another
			// application.
			var foreground = Win32.GetForegroundWindow();
			IntPtr currentFormHandle = IntPtr.Zero;
			// Reading Handle from a non-UI thread is marshalled through UiThread.Invoke, because
			// Windows Forms controls must be touched on their owning thread.
			if (form != null)
				currentFormHandle = form.InvokeRequired
					? UiThread.Invoke(() => form.Handle)
					: form.Handle;

			// When any other window has focus, or no form is open, the result stays false and the
			// base check is skipped.
			if (currentFormHandle.Equals(foreground))
			{
				canProcess = base.GetCanProcessDecodedObject(value);
			}
			return canProcess;
		}

	}
}
