namespace Vellalor.digiTICKET.UserInterface
{
    /// <summary>
    /// Marks a layout whose view holds the views of its children (a table, a popup).
    /// </summary>
    public interface IContainerLayout : ILayout
    {
    }
}
