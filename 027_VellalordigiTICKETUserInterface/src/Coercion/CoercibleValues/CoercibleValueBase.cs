namespace Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues
{
    using System;
    using System.ServiceModel;

    using Vellalor.digiTICKET.Utilities.Behaviors;
    using Vellalor.digiTICKET.Utilities.Events;

    /// <summary>
    /// Exposes the signature for a collection of methods used to "coerce" a Type to behave in a way consistent with the behaviors defined within this framework.
    /// </summary>
    /// <typeparam name="TOwner">
    /// The type of object that "owns" the instance.
    /// </typeparam>
    internal abstract class CoercibleValueBase<TOwner> : Behavior<TOwner>, IReadableCoercibleValue<TOwner>, IWritableCoercibleValue<TOwner>
        where TOwner : IExtensibleObject<TOwner>
    {
        public abstract Type Type { get; }

        private object _Value;
        private bool _ValueKnown;

        protected CoercibleValueBase(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            this.Name = name;
        }

        public string Name { get; private set; }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public object Value
        {
            get
            {
                // The first read pulls the value from ValueGet and caches it; later reads return
                // the cache until the associated object changes.
                if (!this._ValueKnown)
                {
                    this._Value = this.ValueGet();
                    this._ValueKnown = true;
                }
                return this._Value;
            }
            set
            {
                // Before any read, a write goes straight to ValueSet and raises no ValueChanged,
                // and the cache then holds the written value.
                if (!this._ValueKnown)
                {
                    this.ValueSet(value);
                    this._Value = value;
                    this._ValueKnown = true;
                }
                else if (this._Value != value)
                {
                    // Once the value is known, a write calls ValueSet, updates the cache and raises
                    // ValueChanged.
                    this.ValueSet(value);
                    this._Value = value;
                    this.OnValueChanged(value);
                }
            }
        }
        protected abstract object ValueGet();
        protected abstract void ValueSet(object value);

        protected void EnsureAssociatedObject()
        {
            if (Equals(this.AssociatedObject, default(TOwner)))
            {
                throw new InvalidOperationException("AssociatedObject is null");
            }
        }

        protected override void OnAssociatedObjectChanged(TOwner oldValue, TOwner newValue)
        {
            // A new owner may hold a different value, so the cache is dropped and the next read
            // calls ValueGet again.
            this._ValueKnown = false;
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        protected virtual void OnValueChanged(object value)
        {
            // Overrides that skip this base call also leave the cache unchanged.
            this._Value = value;
            this._ValueKnown = true;
            var handler = this.ValueChanged;
            if (handler != null)
            {
                handler(this, new ValueChangedEventArgs(value));
            }
        }
    }

    /// <summary>
    /// Exposes the signature for a collection of methods used to "coerce" a Type to behave in a way consistent with the behaviors defined within this framework.
    /// </summary>
    /// <typeparam name="TOwner">
    /// The type of object that "owns" the instance.
    /// </typeparam>
    /// <typeparam name="TValue">
    /// The type of value coercible.
    /// </typeparam>
    internal abstract class CoercibleValueBase<TOwner, TValue> : CoercibleValueBase<TOwner>, IReadableCoercibleValue<TOwner, TValue>, IWritableCoercibleValue<TOwner, TValue>
        where TOwner : IExtensibleObject<TOwner>
    {
        protected CoercibleValueBase(string name)
            : base(name)
        {
        }

        public override Type Type
        {
            get { return typeof(TValue); }
        }

        public new TValue Value
        {
            // The cast throws when the stored value is null and TValue is a non-nullable value
            // type.
            get { return (TValue)base.Value; }
            set { base.Value = value; }
        }

        protected sealed override object ValueGet()
        {
            return this.ValueGetTyped();
        }
        protected abstract TValue ValueGetTyped();

        protected sealed override void ValueSet(object value)
        {
            this.ValueSetTyped((TValue)value);
        }
        protected abstract void ValueSetTyped(TValue value);
    }
}
