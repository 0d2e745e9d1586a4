/*
 * Proxy contract for targets that raise Click, on top of the shared ITargetProxy members.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies
{
    using System;
    using System.ComponentModel;

    internal interface ICommandingTargetProxy : ITargetProxy, ISynchronizeInvoke
    {
        event EventHandler Click;
    }
}
