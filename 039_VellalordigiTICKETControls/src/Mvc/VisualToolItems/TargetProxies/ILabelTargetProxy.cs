/*
 * Proxy for labels that adds only an AutoSize flag.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies
{
    internal interface ILabelTargetProxy : ITargetProxy, System.ComponentModel.ISynchronizeInvoke
    {
        bool AutoSize { get; set; }
    }
}
