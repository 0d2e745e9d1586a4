using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	/// <summary>
	/// Typed layer: casts the held object to TValue and adds a typed SelectedChanged that hides the
	/// untyped one; a change raises both.
	/// </summary>
	internal abstract class SelectedAdapterBase<TComponent, TValue> : SelectedAdapterBase<TComponent> where TComponent : IComponent
	{
		/// <summary>Event</summary>
		protected new event EventHandler<ValueChangedEventArgs<TValue>> SelectedChanged;

		/// <see cref="Selected"/>
		protected new TValue Selected
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return (TValue)base.Selected; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set { base.Selected = value; }
		}

		/// <see cref="SelectedAdapterBase&lt;TComponent&gt;.Comparer"/>
		protected override IEqualityComparer Comparer
		{
			// The typed EqualityComparer, wrapped as non-generic, is what the base uses to decide
			// whether a new value is a change.
			get { return (this.EqualityComparer.AsNonGeneric()); }
		}

		protected abstract IEqualityComparer<TValue> EqualityComparer { get; }

		protected SelectedAdapterBase(TValue initialValue) : base(initialValue)
		{
		}

		/// <remarks>
		/// If derived from the this class, this method would need to be called manually.
		/// The best way to ensure this method is called is called within the override of the derived class's
		/// <see cref="O:SelectedAdapterBase&lt;TComponent, TValue&gt;.OnSelectedChanged"/>.
		/// </remarks>
		protected virtual void OnSelectedChanged(TValue oldValue, TValue newValue)
		{
			// Muted like the untyped event while any suppression is active.
			if(IsSuppressing) return;

			// notify observers
			var evt = SelectedChanged;
			if(evt != null) evt(this, new ValueChangedEventArgs<TValue>(newValue));
		}

		/// <summary>Channeling to typed method</summary>
		protected sealed override void OnSelectedObjectChanged(object oldValue, object newValue)
		{
			// Raises the untyped event first, then the typed one; sealed so every change reaches
			// both.
			base.OnSelectedObjectChanged(oldValue, newValue);
			OnSelectedChanged((TValue)oldValue, (TValue)newValue);
		}

		/// <remarks>This is always invoked via synchronization</remarks>
		protected sealed override object SelectedObjectGet(TComponent component)
		{
			return (this.SelectedGet(component));
		}
		/// <remarks>This is always invoked via synchronization</remarks>
		protected sealed override void SelectedObjectSet(TComponent component, object value)
		{
			this.SelectedSet(component, (TValue)value);
		}

		/// <remarks>This is always invoked via synchronization</remarks>
		protected abstract TValue SelectedGet(TComponent component);
		/// <remarks>This is always invoked via synchronization</remarks>
		protected abstract void SelectedSet(TComponent component, TValue value);

		#region IDisposable

		/// <summary>Releases the <see cref="SelectedChanged"/> subscribers</summary>
		protected override void Dispose(bool disposing)
		{
			// Clears the typed subscribers, which the base Dispose cannot reach because this event
			// hides the base one.
			this.SelectedChanged = null;
			base.Dispose(disposing);
		}

		#endregion IDisposable
	}
}
