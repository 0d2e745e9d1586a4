using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws.Views
{
    /// <summary>
    /// View associated with a Scofflaw Lookup Detail view.
    /// </summary>
    public class ScofflawLookupDetailView : ScofflawLookupView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScofflawLookupDetailView"/> class.
        /// </summary>
        /// <param name="context">
        /// The <see cref="ViewContext"/> associated with the view.
        /// </param>
        /// <exceptions>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="context"/> is a <b>null</b> (<b>Nothing</b> in Visual Basic) reference.
        /// </exception>
        /// </exceptions>
        public ScofflawLookupDetailView([NotNull] ViewContext context)
            : base(context)
        {
        }
    }
}
