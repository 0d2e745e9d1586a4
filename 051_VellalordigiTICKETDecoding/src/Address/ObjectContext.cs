/*
 * Holds the original text of one decoded object, its scrubbed token array, and an ordered list of
 * per-component contexts. Subclasses supply the components through InitializeComponents and the
 * tokenizing through ScrubRawValue. Both results are built lazily on first access and then cached.
 * Callers can enumerate, index by position or by component, look up, insert and remove contexts.
 * ToString rejoins the contexts' current values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Decoding.Address
{
    internal abstract class ObjectContext<TComponent> : IEnumerable<ComponentContext<TComponent>>
        where TComponent : struct
    {
        private List<ComponentContext<TComponent>> _ComponentContexts;
        private string[] _ScrubbedValues;

        private string _OriginalText;

        /// <summary>
        /// The list is created from InitializeComponents on first read and reused after that.
        /// Members that go through this property can be called in any order.
        /// </summary>
        private List<ComponentContext<TComponent>> ComponentContexts
        {
            get
            {
                if (_ComponentContexts == null)
                {
                    _ComponentContexts = new List<ComponentContext<TComponent>>(InitializeComponents());
                }
                return _ComponentContexts;
            }
        }

        protected abstract IEnumerable<ComponentContext<TComponent>> InitializeComponents();

        public int Count
        {
            get
            {
                return ComponentContexts.Count;
            }
        }

        public string OriginalText
        {
            get { return _OriginalText; }
            private set { _OriginalText = value; }
        }

        /// <summary>
        /// Scrubbing runs once on first read. A non-null array given to the two-argument
        /// constructor skips scrubbing entirely, while a null one leaves scrubbing to happen here.
        /// </summary>
        public string[] ScrubbedValues
        {
            get
            {
                if (_ScrubbedValues == null)
                {
                    _ScrubbedValues = ScrubRawValue(OriginalText);
                }
                return _ScrubbedValues;
            }
        }

        public ComponentContext<TComponent> this[int index]
        {
            get
            {
                return ComponentContexts[index];
            }
        }

        public ComponentContext<TComponent> this[TComponent component]
        {
            get
            {
                // First throws InvalidOperationException when no context has this component;
                // TryGetContext is the form that does not throw.
                return ComponentContexts.First(x => Equals(x.Component, component));
            }
        }

        protected ObjectContext(string originalText)
        {
            OriginalText = originalText;
        }

        protected ObjectContext(string originalText, string[] values)
            : this(originalText)
        {
            _ScrubbedValues = values;
        }

        protected abstract string[] ScrubRawValue(string originalText);

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<ComponentContext<TComponent>> GetEnumerator()
        {
            return ComponentContexts.GetEnumerator();
        }

        /// <summary>
        /// Linear search that returns the position of the first context with the component, or -1
        /// when none has it.
        /// </summary>
        protected int IndexOf(TComponent component)
        {
            var result = -1;

            for (var i = 0; i < ComponentContexts.Count; i++)
            {
                if (ComponentContexts[i].Component.Equals(component))
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// This reads the backing field rather than the lazy property, so the list must already
        /// have been built through another member such as Count, an indexer or enumeration. Before
        /// that the field is null and the call throws NullReferenceException.
        /// </summary>
        public int IndexOf(ComponentContext<TComponent> componentContext)
        {
            return _ComponentContexts.IndexOf(componentContext);
        }

        /// <summary>
        /// Like IndexOf(context), this needs the list to have been built already, because it uses
        /// the backing field directly.
        /// </summary>
        public void Insert(int index, ComponentContext<TComponent> componentContext)
        {
            _ComponentContexts.Insert(index, componentContext);
        }

        public bool Remove(ComponentContext<TComponent> component)
        {
            return ComponentContexts.Remove(component);
        }

        /// <summary>
        /// Contexts with a null or empty Value are skipped, and the rest are joined with single
        /// spaces in list order.
        /// </summary>
        public override string ToString()
        {
            var delimiter = " ";

            return String.Join(delimiter, ComponentContexts.Where(x => !String.IsNullOrEmpty(x.Value)).Select(x => x.Value).ToArray());
        }

        public bool TryGetContext(TComponent component, out ComponentContext<TComponent> result)
        {
            var index = IndexOf(component);
            // On a miss, result is null and the method returns false.
            result = index > -1 ? ComponentContexts[index] : null;
            return index != -1;
        }
    }
}
