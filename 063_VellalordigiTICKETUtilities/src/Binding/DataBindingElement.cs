/*
 * Base for one binding step that reads or writes a value on a source object, with subclasses
 * supplying the name, target type and access logic. Calls made through the interface first set
 * SourceType from the source's runtime type, so the subclass is told of a new type before its
 * protected TryGetValue or TrySetValue runs.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Binding
{
	public abstract class DataBindingElement
		: IDataBindingElement
	{
		private Type _SourceType;

		protected abstract string Name { get; }

		string IDataBindingElement.Name
		{
			get
			{
				return this.Name;
			}
		}

		public Type SourceType
		{
			get
			{
				return _SourceType;
			}
			set
			{
				// An equal type skips the callback, so repeated calls on same-typed sources don't
				// trigger it again.
				if(_SourceType != value)
				{
					_SourceType = value;
					this.OnSourceTypeChanged(value);
				}
			}
		}

		public abstract Type TargetType { get; }

		protected abstract void OnSourceTypeChanged(Type type);

		bool IDataBindingElement.TryGetValue(object source, out object result)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}
			this.SourceType = source.GetType();
			return this.TryGetValue(source, out result);
		}

		bool IDataBindingElement.TrySetValue(object source, object value)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}
			SourceType = source.GetType();
			return TrySetValue(source, value);
		}

		protected abstract bool TryGetValue(object source, out object result);

		protected abstract bool TrySetValue(object source, object value);

		protected DataBindingElement(Type sourceType)
		{
			_SourceType = sourceType;
		}
	}
}
