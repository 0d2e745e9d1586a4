namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies
{
    /// <summary>
    /// Proxy of a target that shows a link label item.
    /// </summary>
    internal interface ILinkLabelTargetProxy : ILabelTargetProxy
    {
    }
}
