namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    /// <summary>
    /// A renderer that draws both the client and the non-client area of its owner.
    /// </summary>
    internal interface IMetroMultiRenderer : IMetroRenderer, IMetroNcRenderer
    {
    }
}
