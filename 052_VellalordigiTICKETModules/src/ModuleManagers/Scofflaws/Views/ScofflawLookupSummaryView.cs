/*
 * Declares a view that adds nothing to ScofflawLookupView. Its only constructor hands the
 * ViewContext to the base, so it builds the same list view and OK button under a separate type.
 */
#region Using Directives

using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Providers;
using ValueChangedEventArgs = Vellalor.digiTICKET.Utilities.Events.ValueChangedEventArgs;

#endregion Using Directives

#pragma warning disable 1591

namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws.Views
{
    public class ScofflawLookupSummaryView : ScofflawLookupView
    {
        /// <summary>
        /// Passes the context on unchanged, and the base class does all control creation and
        /// layout.
        /// </summary>
        public ScofflawLookupSummaryView([NotNull] ViewContext context)
            : base(context)
        {
        }
    }
}
