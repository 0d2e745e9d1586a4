/*
 * Customer-specific ticket module manager that builds on the Pellavel manager. It accepts a
 * decoded object only while the application's first open form is the foreground window. It
 * assembles reissue items for an incident, supplies fixed parameter keys and settings, and creates
 * the module.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.ModuleManager.Reissue;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Decoding;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Native;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManager
{
    [IsValidForCustomers("BelraVio")]
    public class BelraVioTicketModuleManager : PellavelTicketModuleManager
    {
        public const string printConfirmationMessage = "Violations cannot be added or removed after printing.\nWould you like to print the citation?";
        private IParameter _ReissueAtOrNearType = null;

        /// <summary>
        /// Returns false unless the first open form's handle equals the foreground window handle,
        /// and only then defers to the base check.
        /// </summary>
        protected override bool GetCanProcessDecodedObject(IDecodedObject value)
        {
            var saveToThis = false;

            var form = Application.OpenForms.Cast<Form>().FirstOrDefault();
            var desktopHwnd = Win32.GetForegroundWindow();
            var formHwnd = IntPtr.Zero;
            // Control.Handle must be read on the form's own thread, so a cross-thread call goes
            // through UiThread.Invoke. With no open form the handle stays IntPtr.Zero.
            if (form != null) formHwnd = form.InvokeRequired ? UiThread.Invoke(() => form.Handle) : form.Handle;
            if (formHwnd.Equals(desktopHwnd)) { saveToThis |= base.GetCanProcessDecodedObject(value); }

            return saveToThis;
        }

        /// <summary>
        /// Yields items lazily in a fixed order: defendant, vehicle, at-or-near, activity, then
        /// comments. Each item appears only if its IncludeItem accepts the incident.
        /// </summary>
        protected override IEnumerable<IReissueItem> CreateReissueItems(Incident value)
        {
            if (ReissueDefendant.IncludeItem(value)) yield return new PellavelReissueDefendant();
            if (ReissueVehicle.IncludeItem(value)) yield return new PellavelReissueVehicle();
            if (ReissueAtOrNear.IncludeItem(value))
            {
                // This assignment runs only when enumeration reaches this point, before the
                // at-or-near item is created.
                if (UseMultipleAtOrNearTypes) _ReissueAtOrNearType = value.AtOrNear.Type;
                yield return CustomerReissueAtOrNear();
            }
            if (ReissueActivity.IncludeItem(value)) yield return new PellavelReissueActivity();
            if (ReissueIncidentComments.IncludeItem(value)) yield return new ReissueIncidentComments();
        }

        #region ITicketModuleManager Members

        public override string CustomerEntityIdKey { get { return "CASPERENTITYID"; } }

        public override string AlphaIncrementalSuffix { get { return "CASPERALPHASUFFIX"; } }

        public override bool UseMultipleAtOrNearTypes { get { return false; } }

        /// <summary>
        /// An empty sequence means this customer needs no custom lookup types.
        /// </summary>
        protected override IEnumerable<IParameter> RequiredCustomLookupTypes { get { return Enumerable.Empty<IParameter>(); } }

        protected override IModule CreateModule()
        {
            return new Module(this);
        }

        #endregion
    }
}
