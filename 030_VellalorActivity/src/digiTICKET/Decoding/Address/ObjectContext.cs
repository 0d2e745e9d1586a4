/*
 * Ordered list of component contexts for one text being decoded, together with that text's
 * scrubbed words. Both are built on first access: the components come from the subclass's
 * InitializeComponents, and the words come from ScrubRawValue on OriginalText unless words were
 * passed to the constructor. Lookups by component return the first match in list order.
 * ComponentContext uses IndexOf, Insert and Remove to move itself, so the order can change during
 * decoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.Activity.digiTICKET.Decoding.Address
{
    internal abstract class ObjectContext<TComponent> : IEnumerable<ComponentContext<TComponent>> where TComponent : struct
    {
        protected abstract IEnumerable<ComponentContext<TComponent>> InitializeComponents();
        protected abstract string[] ScrubRawValue(string originalText);

        private List<ComponentContext<TComponent>> _ComponentContexts;
        private List<ComponentContext<TComponent>> ComponentContexts
        {
            get
            {
                EnsureComponentContexts();
                return _ComponentContexts;
            }
        }

        public int Count
        {
            get { return ComponentContexts.Count; }
        }
        public string OriginalText { get; private set; }

        private string[] _ScrubbedValues;
        public string[] ScrubbedValues
        {
            get
            {
                EnsureScrubbedValues();
                return _ScrubbedValues;
            }
        }

        public ComponentContext<TComponent> this[int index]
        {
            get { return ComponentContexts[index]; }
        }

        public ComponentContext<TComponent> this[TComponent component]
        {
            // First throws InvalidOperationException when the component is absent. TryGetContext
            // is the form that does not throw.
            get { return ComponentContexts.First(x => Equals(x.Component, component)); }
        }

        protected ObjectContext(string originalText)
        {
            OriginalText = originalText;
        }

        /// <summary>
        /// Supplying the words here means ScrubRawValue is never called.
        /// </summary>
        protected ObjectContext(string originalText, string[] values)
            : this(originalText)
        {
            _ScrubbedValues = values;
        }

        #region IEnumerable Methods

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<ComponentContext<TComponent>> GetEnumerator()
        {
            return ComponentContexts.GetEnumerator();
        }

        #endregion

        private void EnsureComponentContexts()
        {
            if (_ComponentContexts == null)
            {
                _ComponentContexts = new List<ComponentContext<TComponent>>(InitializeComponents());
            }
        }

        private void EnsureScrubbedValues()
        {
            if (_ScrubbedValues == null)
            {
                _ScrubbedValues = ScrubRawValue(OriginalText);
            }
        }

        /// <summary>
        /// Linear scan that returns the first matching position, or -1 when the component is
        /// absent.
        /// </summary>
        protected int IndexOf(TComponent component)
        {
            var index = -1;
            for (var i = 0; i < ComponentContexts.Count; i++)
            {
                if (ComponentContexts[i].Component.Equals(component))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Reads the backing field directly without building the list, so the components must
        /// already have been built by an earlier access. Insert below has the same precondition.
        /// </summary>
        public int IndexOf(ComponentContext<TComponent> componentContext)
        {
            return _ComponentContexts.IndexOf(componentContext);
        }

        public void Insert(int index, ComponentContext<TComponent> componentContext)
        {
            _ComponentContexts.Insert(index, componentContext);
        }

        public bool Remove(ComponentContext<TComponent> component)
        {
            return ComponentContexts.Remove(component);
        }

        public override string ToString()
        {
            // Joins the non-empty values in the list's current order.
            return string.Join(" ", ComponentContexts.Where(x => !string.IsNullOrEmpty(x.Value)).Select(x => x.Value).ToArray());
        }

        /// <summary>
        /// Sets result to null and returns false when the component is absent.
        /// </summary>
        public bool TryGetContext(TComponent component, out ComponentContext<TComponent> result)
        {
            var contextIndex = IndexOf(component);
            result = contextIndex > -1 ? ComponentContexts[contextIndex] : null;
            return contextIndex != -1;
        }
    }
}
