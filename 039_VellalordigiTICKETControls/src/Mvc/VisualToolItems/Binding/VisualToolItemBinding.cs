/*
 * Defines an abstract collection of view controllers that also offers a TryGetItem lookup for a
 * visual tool item. Derived classes supply storage, counting, enumeration and lookup. This base
 * builds Contains, CopyTo and non-generic enumeration on the generic enumerator, so they follow
 * whatever the subclass yields. Subclasses signal BindingIsDead through OnBindingIsDead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding {
    abstract class VisualToolItemBinding : ICollection<IViewController> {
        public const int SPRING_WIDTH = int.MaxValue;

        public abstract int Count { get; }
        public abstract void Add(IViewController viewController);
        public abstract void Clear();
        public abstract bool Remove(IViewController viewController);
        public abstract IEnumerator<IViewController> GetEnumerator();

        public abstract bool TryGetItem(out IVisualToolItem result);

        public event EventHandler BindingIsDead;
        /// <summary>
        /// Derived classes call or override this to raise BindingIsDead.
        /// </summary>
        protected virtual void OnBindingIsDead() {
            // Reading the event into a local first means a handler unsubscribing between the null
            // check and the call cannot cause a null invocation.
            var handler = BindingIsDead;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #region ICollection

        /// <summary>
        /// Reports writable because Add, Clear and Remove are all expected to work.
        /// </summary>
        bool ICollection<IViewController>.IsReadOnly { get { return false; } }

        bool ICollection<IViewController>.Contains(IViewController item) {
            // Enumerates every controller using default equality. Enumerable.Contains is not used
            // because, on an ICollection, it would call back into this method.
            return this.Any(viewController => EqualityComparer<IViewController>.Default.Equals(viewController, item));
        }

        void ICollection<IViewController>.CopyTo([NotNull] IViewController[] array, int arrayIndex) {
            if (array == null) throw new ArgumentNullException("array");
            // Writes from arrayIndex onward; an array that is too short throws partway, after
            // earlier elements are written.
            foreach (var viewController in this)
                array[arrayIndex++] = viewController;
        }

        #endregion

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator() {
            // Forwards to the abstract generic enumerator so both interfaces yield the same
            // sequence.
            return this.GetEnumerator();
        }

        #endregion
    }
}
