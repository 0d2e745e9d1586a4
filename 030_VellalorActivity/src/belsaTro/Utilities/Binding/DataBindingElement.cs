/*
 * Base class for one step of a data path. Subclasses read or write a single member on a source
 * object and report the step's target type. Calls arriving through IDataBindingElement first set
 * SourceType to the source's runtime type. A changed type triggers OnSourceTypeChanged before the
 * protected TryGetValue or TrySetValue runs, so a subclass can adjust to the new type first.
 */
using System;

namespace Vellalor.Activity.belsaTro.Utilities.Binding
{
    
    public abstract class DataBindingElement : IDataBindingElement
    {
        private Type _SourceType;
        #region IDataBindingElement Members

        string IDataBindingElement.Name
        {
            get { return Name; }
        }

        public Type SourceType
        {
            get { return _SourceType; }
            set
            {
                // Equal types return early, so OnSourceTypeChanged runs only on an actual change,
                // including a change to or from null.
                if (_SourceType == value) {
                    return;
                }

                _SourceType = value;
                OnSourceTypeChanged(value);
            }
        }

        bool IDataBindingElement.TryGetValue(object source, out object result)
        {
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            SourceType = source.GetType();

            return TryGetValue(source, out result);
        }

        bool IDataBindingElement.TrySetValue(object source, object value)
        {
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            SourceType = source.GetType();

            return TrySetValue(source, value);
        }

        #endregion

        #region Ctors

        protected DataBindingElement(Type sourceType)
        {
            // Assigns the field directly, so OnSourceTypeChanged is not called for the initial
            // type.
            _SourceType = sourceType;
        }

        #endregion

        #region Abstract Members

        protected abstract string Name { get; }



        public abstract Type TargetType { get; }

        protected abstract void OnSourceTypeChanged(Type type);

        protected abstract bool TryGetValue(object source, out object result);

        protected abstract bool TrySetValue(object source, object value);

        #endregion
    }
}
