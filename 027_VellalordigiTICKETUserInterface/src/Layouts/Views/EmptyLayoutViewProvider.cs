/*
 * A layout view provider that supplies nothing: its name is null and every component maps to a
 * null view.
 */
namespace Vellalor.digiTICKET.UserInterface.Layouts.Views
{
    using Vellalor.digiTICKET.UserInterface.Components;

    public class EmptyLayoutViewProvider : LayoutViewProvider<object>
    {
        protected override object CreateLayoutView(ILayoutComponent value)
        {
            return null;
        }

        protected override string Name
        {
            get { return null; }
        }
    }
}
