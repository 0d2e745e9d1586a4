/*
 * Keeps a named collection of coercible values for one owner object, attaching them to whatever
 * owner this behavior is associated with and detaching them from the previous one. Callers read
 * and write values by name through GetValue and SetValue. They add or remove coercions by name in
 * the same way. The collection is given a factory that builds a value for a name through
 * CoercibleValueProvider and the current AssociatedObject. Disposal, whether explicit or from the
 * finalizer, disposes the collection once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.UserInterface.Coercion.ValueCoercion;

namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers
{
	internal class EntityCoercer<TOwner> : Behavior<TOwner>, IEntityCoercer<TOwner>
		where TOwner : IExtensibleObject<TOwner>
	{
		private readonly CoercibleValueCollection<TOwner> _CoercibleValues;

		protected ICoercibleValueProvider<TOwner> CoercibleValueProvider { get; set; }

		protected bool IsDisposed { get; private set; }

		protected EntityCoercer()
		{
			// The factory delegate reads CoercibleValueProvider only when invoked, so a provider
			// assigned after construction, as the derived coercer does, is still used.
			_CoercibleValues = new CoercibleValueCollection<TOwner>(TryCreateCoercibleValue);
		}

		protected EntityCoercer(ICoercibleValueProvider<TOwner> coercibleValueProvider) : this()
		{
			CoercibleValueProvider = coercibleValueProvider;
		}

		#region IDisposable

		public void Dispose()
		{
			// IsDisposed makes repeated calls no-ops. SuppressFinalize runs only after
			// Dispose(true) returns, so if that call throws, the finalizer can still run later.
			if(!IsDisposed)
			{
				Dispose(true);
				IsDisposed = true;
				GC.SuppressFinalize(this);
			}
		}

		#endregion

		public ICoercibleValue<TOwner> this[string name]
		{
			get
			{
				ICoercibleValue<TOwner> result;
				// Unlike GetCoercibleValue, an unknown name yields null instead of an exception.
				return TryGetCoercibleValue(name,out result) ? result : null;
			}
		}

		public void AddCoercion(string name,IValueCoercion<TOwner> coercion)
		{
			_CoercibleValues.AddCoercion(name,coercion);
		}

		public bool RemoveCoercion(string name)
		{
			return _CoercibleValues.RemoveCoercions(name);
		}

		protected void AddCoercibleValue(ICoercibleValue<TOwner> item)
		{
			_CoercibleValues.Add(item);
		}

		protected void AddCoercibleValues(IEnumerable<ICoercibleValue<TOwner>> collection)
		{
			_CoercibleValues.AddRange(collection);
		}

		protected ICoercibleValue<TOwner> GetCoercibleValue(string name)
		{
			ICoercibleValue<TOwner> result;

			if(!TryGetCoercibleValue(name,out result))
				throw new InvalidOperationException(
					string.Format(CultureInfo.InvariantCulture,"Unable to locate CoercibleValue '{0}'",name));

			return result;
		}

		public object GetValue(string name)
		{
			// Throws if the name is unknown, via GetCoercibleValue, or if the value found is not
			// readable.
			IReadableCoercibleValue<TOwner> item = GetCoercibleValue(name) as IReadableCoercibleValue<TOwner>;

			if(item == null)
				throw new InvalidOperationException(
					string.Format(CultureInfo.InvariantCulture,"Unable to get value from '{0}'",name));

			return item.Value;
		}

		#region Behavior

		protected override void OnAssociatedObjectChanged(TOwner oldValue,TOwner newValue)
		{
			// All values are detached from the old owner before any is attached to the new one. A
			// default (null) owner on either side is skipped, so a first association only attaches
			// and clearing the owner only detaches.
			if(!object.Equals(oldValue,default(TOwner)))
			{
				foreach(ICoercibleValue<TOwner> coercibleValue in _CoercibleValues)
					coercibleValue.Detach(oldValue);
			}

			if(!object.Equals(newValue,default(TOwner)))
			{
				foreach(ICoercibleValue<TOwner> coercibleValue in _CoercibleValues)
					coercibleValue.Attach(newValue);
			}

			base.OnAssociatedObjectChanged(oldValue,newValue);
		}

		#endregion

		public void SetValue(string name,object value)
		{
			// A value that exists but is not writable throws here, and the rejected value is
			// included in the message.
			IWritableCoercibleValue<TOwner> item = GetCoercibleValue(name) as IWritableCoercibleValue<TOwner>;

			if(item == null)
				throw new InvalidOperationException(
					string.Format(CultureInfo.InvariantCulture,"Unable to set '{0}' to '{1}'",name,value));

			item.Value = value;
		}

		private bool TryCreateCoercibleValue(string name,out ICoercibleValue<TOwner> result)
		{
			result = null;
			// Fails without calling the provider for a null or empty name, or when no provider is
			// set. AssociatedObject may still be default if no owner has been attached yet.
			return !string.IsNullOrEmpty(name) && CoercibleValueProvider!=null && CoercibleValueProvider.TryCreate(AssociatedObject,name,out result);
		}

		protected bool TryGetCoercibleValue(string name,out ICoercibleValue<TOwner> result)
		{
			return _CoercibleValues.TryGetCoercibleValue(name,out result);
		}

		#region IDisposable

		~EntityCoercer()
		{
			if(!IsDisposed)
			{
				// The finalizer passes false, but Dispose(bool) disposes the collection whatever
				// the flag is.
				Dispose(false);
				IsDisposed = true;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			_CoercibleValues.Dispose();
		}

		#endregion
	}
}
