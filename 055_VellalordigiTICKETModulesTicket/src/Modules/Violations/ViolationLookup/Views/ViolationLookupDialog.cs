namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.ViolationLookup.Views
{
    using System.Windows.Forms;

    public partial class ViolationLookupDialog : Vellalor.digiTICKET.Controls.Mvc.Views.FormViewBase
    {
    }
}
