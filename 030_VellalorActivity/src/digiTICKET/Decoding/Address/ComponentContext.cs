/*
 * Holds the decoding state of one component: its raw words, current value, warnings and position
 * in the parent ObjectContext's ordered list. Setting RawValues recomputes Value through the
 * subclass's GetValue. Setting IsDecoded to true replaces Value with the decoder's normalized form
 * and then freezes both RawValues and IsDecoded. Validity checks go to the
 * ComponentContextDecoder, and an empty span counts as valid only for a component that is not
 * required. Next, Previous, MoveBefore and Remove all work on the parent's shared list, so a move
 * is seen by every sibling.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.Activity.digiTICKET.Decoding.Address
{
    internal abstract class ComponentContext<TComponent> where TComponent : struct
    {
        protected abstract string GetValue(string[] rawValues);

        public TComponent Component { get; private set; }

        protected ComponentContextDecoder<TComponent> Decoder { get; private set; }

        private bool _IsDecoded;
        public bool IsDecoded
        {
            get { return _IsDecoded; }
            // Setting the same value does nothing, and setting false after true throws.
            // Normalization reads the raw values at this moment, so RawValues must be set before
            // marking the component decoded.
            set
            {
                if (_IsDecoded == value)
                    return;

                if (IsDecoded)
                    throw new InvalidOperationException("Cannot set IsDecoded after component has been decoded");

                _IsDecoded = value;
                Value = Decoder.NormalizeValues(this, _RawValues);
            }
        }

        public bool IsRequired { get; set; }

        public int MaxValueLength { get; set; }

        public ComponentContext<TComponent> Next
        {
            get
            {
                var componentIndex = ParentContext.IndexOf(this);
                return componentIndex < (ParentContext.Count - 1) ? ParentContext[componentIndex + 1] : null;
            }
        }

        protected ObjectContext<TComponent> ParentContext { get; private set; }

        public ComponentContext<TComponent> Previous
        {
            get
            {
                var componentIndex = ParentContext.IndexOf(this);
                return componentIndex > 0 ? ParentContext[componentIndex - 1] : null;
            }
        }

        private string[] _RawValues;
        public string[] RawValues
        {
            get { return _RawValues; }
            set
            {
                // The check compares array references, so assigning the same array instance is a
                // no-op even after decoding.
                if (RawValues == value)
                    return;

                if (IsDecoded)
                    throw new InvalidOperationException("Cannot set RawValues after component has been decoded");

                _RawValues = value;
                // Null raw values give a null Value without calling GetValue.
                Value = RawValues == null ? null : GetValue(RawValues);
            }
        }

        public virtual string Value { get; protected set; }

        private List<string> _Warnings;
        public IEnumerable<string> Warnings { get { return _Warnings; } }

        protected ComponentContext(ObjectContext<TComponent> parentContext, TComponent component, ComponentContextDecoder<TComponent> decoder)
        {
            _Warnings = new List<string>();
            ParentContext = parentContext;
            Component = component;
            Decoder = decoder;
            MaxValueLength = int.MaxValue;
        }

        protected ComponentContext(ObjectContext<TComponent> parentContext, TComponent component, ComponentContextDecoder<TComponent> decoder, bool isRequired)
            : this(parentContext, component, decoder)
        {
            IsRequired = isRequired;
        }

        /// <summary>
        /// An empty message also throws ArgumentNullException, not only a null one.
        /// </summary>
        public void AddWarning(string message)
        {
            if (string.IsNullOrEmpty(message))
                throw new ArgumentNullException("message");

            _Warnings.Add(message);
        }

        /// <summary>
        /// A zero-length span is valid only when the component is not required. Otherwise the
        /// decoder's force check runs, and it accepts anything the strict check accepts.
        /// </summary>
        public bool GetIsForceValid(string[] values, int startIndex, int length)
        {
            return length == 0 ? !IsRequired : Decoder.IsForceValid(this, values, startIndex, length);
        }

        public bool GetIsValid(string[] values, int startIndex, int length)
        {
            return length == 0 ? !IsRequired : Decoder.IsValid(this, values, startIndex, length);
        }

        public string GetSiblingValueOrDefault(TComponent component)
        {
            ComponentContext<TComponent> sibling;
            return ParentContext.TryGetContext(component, out sibling) ? sibling.Value : null;
        }

        /// <summary>
        /// Removes itself first so the sibling's index is read from the list without this entry,
        /// and then inserts at that index. The sibling must be present, because the indexer throws
        /// otherwise.
        /// </summary>
        public void MoveBefore(TComponent component)
        {
            Remove();
            var siblingIndex = ParentContext.IndexOf(ParentContext[component]);
            ParentContext.Insert(siblingIndex, this);
        }

        public void Remove()
        {
            ParentContext.Remove(this);
        }

        public override string ToString()
        {
            // A leading "*" marks a value with warnings, so "MAIN" with one warning shows as
            // "*MAIN". An empty value shows as empty even when warnings exist.
            return string.IsNullOrEmpty(Value) ? string.Empty : (_Warnings.Count > 0 ? "*" : string.Empty) + Value;
        }

        public bool TryGetSibling(TComponent component, out ComponentContext<TComponent> result)
        {
            return ParentContext.TryGetContext(component, out result);
        }
    }
}
