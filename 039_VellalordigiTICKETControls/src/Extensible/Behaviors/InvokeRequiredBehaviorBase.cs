/*
 * Base for synchronized behaviors whose component-change work runs through the component's proxy
 * InvokeSync. Subclasses override OnComponentChangedSync, because OnComponentChanged is sealed.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
	public abstract class InvokeRequiredBehaviorBase
	<TComponent>: SynchronizedBehavior<TComponent>
		where TComponent : IComponent
	{
		#region Methods (2)

		protected sealed override void OnComponentChanged(TComponent oldValue,
			TComponent newValue)
		{
			// The proxy is taken from the new component, or from the old one when the component is
			// being cleared to its default.
			var proxy =
				!Equals(newValue, default(TComponent))
					? newValue.GetOrAddProxy()
					: oldValue.GetOrAddProxy();

            proxy.InvokeSync(new System.
                     Action<TComponent, TComponent>(
                         OnComponentChangedSync),
                     oldValue, newValue);
			base.OnComponentChanged(oldValue, newValue);
		}

		protected virtual void OnComponentChangedSync(TComponent oldValue,
			TComponent newValue) { }

		#endregion
	}
}
