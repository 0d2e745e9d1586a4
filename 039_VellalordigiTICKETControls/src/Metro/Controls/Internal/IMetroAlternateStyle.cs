/*
 * Reports whether a Metro control uses its alternate style.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroAlternateStyle
    {
        // ReSharper disable once UnusedMemberInSuper.Global
        bool UseAlternateStyle { get; }
    }
}
