/*
 * Contract for a behavior bound to one component: Attach and Detach take the owning component,
 * Component exposes the current one, ComponentChanged signals a change, and it is also an
 * IBehavior over IExtensibleProxy.
 */
using System;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public interface IProxyBehavior<TComponent> : IBehavior<IExtensibleProxy>
    {
        event EventHandler<ValueChangedEventArgs<TComponent>> ComponentChanged;

        TComponent Component { get; }

        void Attach(TComponent owner);
        void Detach(TComponent owner);
    }
}
