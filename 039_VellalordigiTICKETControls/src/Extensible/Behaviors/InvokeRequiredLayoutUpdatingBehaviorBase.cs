/*
 * Abstract base for invoke-aware behaviors that also suspend and resume a component's layout. It
 * adds two abstract hooks that every subclass must implement.
 */
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public abstract class InvokeRequiredLayoutUpdatingBehaviorBase<TComponent> : InvokeRequiredBehaviorBase<TComponent> where TComponent : System.ComponentModel.IComponent, ISynchronizable, IExtensibleObject<TComponent>
    {
        protected abstract void ResumeLayout(TComponent component, bool performLayout);
        protected abstract void SuspendLayout(TComponent component);
    }
}
