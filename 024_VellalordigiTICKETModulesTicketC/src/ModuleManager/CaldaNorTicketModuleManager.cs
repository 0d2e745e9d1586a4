using System;
using System.Native;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.ModuleManager;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Utilities.Threading;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManager
{
    /// <summary>
    /// Customer-specific manager. Only the overrides below differ from the Pellavel manager it
    /// extends.
    /// </summary>
    [IsValidForCustomers("CaldaNor")]
    public class CaldaNorTicketModuleManager : PellavelTicketModuleManager
    {
        private const string CUSTOMER_ENTITY_ID_KEY = "VelmevanENTITYID";
        private const string CUSTOMER_ALPHA_INCREMENTAL_SUFFIX = "VelmevanALPHASUFFIX";

        protected override bool GetCanProcessDecodedObject(IDecodedObject value)
        {
            var result = false;

            // This helps to workaround the "Remote end closed connection without response error"
            // that is being caused by decoding module manager trying to process when the ticket module manager
            // has focus. By limiting it to only when the main form has focus, we work around this issue.
            var form = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            // The handle of the first open form is compared with this. A dialog or any other
            // window in front makes the result false, and the base check is then never asked.
            var foregroundWindow = Win32.GetForegroundWindow();
            var appWindow = IntPtr.Zero;
            if (form != null)
                appWindow = form.InvokeRequired ? UiThread.Invoke(() => form.Handle) : form.Handle;

            // With no open form, appWindow stays IntPtr.Zero and only matches when no window is in
            // front.
            if (appWindow==foregroundWindow)
            {
                result = base.GetCanProcessDecodedObject(value);
            }

            return result;
        }

        public override string CustomerEntityIdKey
        {
            get { return CUSTOMER_ENTITY_ID_KEY; }
        }

        public override string AlphaIncrementalSuffix
        {
            get { return CUSTOMER_ALPHA_INCREMENTAL_SUFFIX; }
        }

        public override bool UseMultipleAtOrNearTypes
        {
            get { return true; }
        }

        protected override IModule CreateModule()
        {
            return new Module(this);
        }
    }
}
