using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	/// <summary>
	/// Holds the selection apart from the component and keeps the two in step. Writes to the
	/// component go through its synchronizing proxy while suppressed, so they are not read back as
	/// component changes.
	/// </summary>
	internal abstract class SelectedAdapterBase<TComponent> : ItemsAdapterProviderBehaviorBase<TComponent>, IEventSuppressible, IDisposable where TComponent : IComponent
	{
		/// <see cref="SelectedChanged"/>
		protected event EventHandler<ValueChangedEventArgs> SelectedChanged;

		/// <see cref="IsSuppressing"/>
		private int _SuppressSelectedChangedCount = 0;

		/// <see cref="Selected"/>
		private object _Selected;

		/// <summary>Gets a value that indicates if <see cref="SelectedChanged"/> event is currently being suppressed</summary>
		public bool IsSuppressing
		{
			[DebuggerStepThrough()]
			get { return (Interlocked.CompareExchange(ref _SuppressSelectedChangedCount, 0, 0) != 0); }
		}
		void IEventSuppressible.BeginSuppress() { this.BeginSuppress(); }
		void IEventSuppressible.EndSuppress() { this.EndSuppress(); }
		/// <summary>
		/// A counter rather than a flag, so suppressions nest; every BeginSuppress needs exactly
		/// one matching EndSuppress.
		/// </summary>
		protected void BeginSuppress() { Interlocked.Increment(ref _SuppressSelectedChangedCount); }
		/// <exception cref="InvalidOperationException">Called while not suppressing</exception>
		protected void EndSuppress()
		{
			// An unmatched EndSuppress throws instead of letting the count go below zero.
			if(!IsSuppressing) throw (new InvalidOperationException("Not suppressing events"));
			Interlocked.Decrement(ref _SuppressSelectedChangedCount);
		}

		/// <see cref="Selected"/>
		protected object Selected
		{
			[DebuggerNonUserCode()]
			get { return _Selected; }
			[DebuggerNonUserCode()]
			set { SelectedObjectSet(this.Component, value, false); }
		}

		protected SelectedAdapterBase(object initialValue)
		{
			_Selected = initialValue;
		}

		/// <summary>Detaching event</summary>
		protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
		{
			if(!Object.Equals(oldValue, default(TComponent))) SelectedChangedEventHandlerRemove(oldValue, OnComponentSelectedChanged);

			base.OnComponentChanged(oldValue, newValue);

			// attaching event
			if(!Object.Equals(newValue, default(TComponent)))
			{
				this.BeginSuppress();
				try { ((ISynchronizable)newValue.GetOrAddProxy()).InvokeSync(new Action<TComponent, object>(SelectedObjectSet), newValue, _Selected); }
				finally { this.EndSuppress(); }
				SelectedChangedEventHandlerAdd(newValue, OnComponentSelectedChanged);
			}
		}

		/// <summary>Event syncing</summary>
		private void OnComponentSelectedChanged(object sender, EventArgs e)
		{
			// Ignores the component's echo of this adapter's own write-back, which always happens
			// while suppressing.
			if(IsSuppressing) return;

			// if selection changed in the component,
			// set the current selection accordingly
			object value = SelectedObjectGet((TComponent)sender);
			// fromComponent is true, so only the held value changes and observers are notified;
			// nothing is written back to the component.
			SelectedObjectSet((TComponent)sender, value, true);
		}

		/// <see cref="OnItemsAdapterChanged"/>
		protected override void OnItemsAdapterCollectionChanged(TComponent component, NotifyCollectionChangedEventArgs e)
		{
			// verify selected index on changes to the collection
			VerifySelected(component);
		}

		/// <remarks>
		/// If derived from the this class, this method would need to be called manually.
		/// The best way to ensure this method is called is called within the override of the derived class's
		/// <see cref="O:SelectedAdapterBase&lt;TComponent&gt;.OnSelectedObjectChanged"/>.
		/// </remarks>
		protected virtual void OnSelectedObjectChanged(object oldValue, object newValue)
		{
			if(IsSuppressing) return;

			// notify observers
			var evt = SelectedChanged;
			if(evt != null) evt(this, new ValueChangedEventArgs(newValue));
		}

		/// <summary>
		/// Values equal by Comparer are a no-op, with no write and no event. The field is updated
		/// before the write-back, so if the write throws, the new value stays held, suppression is
		/// still released, and no event is raised.
		/// </summary>
		private void SelectedObjectSet(TComponent component, object value, bool fromComponent)
		{
			if(!Comparer.Equals(_Selected, value))
			{
				object oldValue = _Selected;

				_Selected = value;

				if(!fromComponent)
				{
					this.BeginSuppress();
					try
					{
						((ISynchronizable)component.GetOrAddProxy()).InvokeSync(
							new Action<TComponent, object>(SelectedObjectSet), component, value);
					}
					finally
					{
						this.EndSuppress();
					}
				}

				// Must run after EndSuppress; inside the suppressed block IsSuppressing would drop
				// the event.
				OnSelectedObjectChanged(oldValue, value);
			}
		}

		private void VerifySelected(TComponent component)
		{
			// if item used to be selected, but
			// is now removed from the list, update selection accordingly
			object selected = ((ISynchronizable)component.GetOrAddProxy()).InvokeSync(new Func<TComponent, object>(SelectedObjectGet), component);
			// Adopts the component's selection only when it differs, e.g. after the selected item
			// was removed from the list; the value is not written back.
			if(!Comparer.Equals(selected, _Selected))
			{
				SelectedObjectSet(component, selected, true);
			}
		}

		protected abstract void SelectedChangedEventHandlerAdd(TComponent component, EventHandler eventHandler);
		protected abstract void SelectedChangedEventHandlerRemove(TComponent component, EventHandler eventHandler);

		/// <remarks>This is always invoked via synchronization</remarks>
		protected abstract object SelectedObjectGet(TComponent component);
		/// <remarks>This is always invoked via synchronization</remarks>
		protected abstract void SelectedObjectSet(TComponent component, object value);

		/// <summary>
		/// Decides what counts as a change; equal values cause neither a write nor an event.
		/// </summary>
		protected abstract IEqualityComparer Comparer { get; }

		#region IDisposable

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>Finalizer</summary>
		~SelectedAdapterBase()
		{
			this.Dispose(false);
		}
		/// <summary>Releases the <see cref="SelectedChanged"/> subscribers</summary>
		protected virtual void Dispose(bool disposing)
		{
			// Also reached from the finalizer, so subscribers are dropped whether or not Dispose
			// was called.
			this.SelectedChanged = null;
		}

		#endregion IDisposable

	}
}
