namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Exposes a component's back color.
    /// </summary>
    public interface IBackColorAdapter : IColorAdapter
    {
    }
}
