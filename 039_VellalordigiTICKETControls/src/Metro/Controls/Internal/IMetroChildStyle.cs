/*
 * Lets a control report the style name of its parent, if it has one.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroChildStyle
    {
        bool TryGetParentStyleName(out string result);
    }
}
