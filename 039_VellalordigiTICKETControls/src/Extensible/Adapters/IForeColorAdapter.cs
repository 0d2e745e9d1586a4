namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Exposes a component's fore color.
    /// </summary>
    public interface IForeColorAdapter : IColorAdapter
    {
    }
}
