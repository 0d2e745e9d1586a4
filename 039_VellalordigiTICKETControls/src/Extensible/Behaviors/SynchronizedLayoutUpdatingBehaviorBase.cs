/*
 * Abstract base for synchronized behaviors that suspend and resume layout on a component. It only
 * passes the synchronization context to SynchronizedBehaviorBase and leaves both layout operations
 * to subclasses.
 */
using System.ServiceModel;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
	public abstract class SynchronizedLayoutUpdatingBehaviorBase<TComponent> : SynchronizedBehaviorBase<TComponent>
		where TComponent : System.ComponentModel.IComponent, IExtensibleObject<TComponent>
	{
		protected abstract void ResumeLayout(TComponent component, bool performLayout);
		protected abstract void SuspendLayout(TComponent component);

		protected SynchronizedLayoutUpdatingBehaviorBase(SynchronizationContext synchronizationContext)
			: base(synchronizationContext)
		{
		}
	}
}
