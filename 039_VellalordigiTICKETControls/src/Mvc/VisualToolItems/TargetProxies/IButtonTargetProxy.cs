/*
 * Commanding proxy for buttons, adding only an untyped Image value.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies
{
    internal interface IButtonTargetProxy : ICommandingTargetProxy, ITargetProxy, System.ComponentModel.ISynchronizeInvoke
    {
        object Image { get; set; }
    }
}
