namespace Vellalor.digiTICKET.UserInterface
{
    /// <summary>
    /// Marks the view (a control) that presents a layout.
    /// </summary>
    public interface ILayoutView
    {
    }
}
