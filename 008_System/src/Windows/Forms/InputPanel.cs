using System;
using System.Collections.Generic;
using Microsoft.WindowsCE.Forms;
using System.Drawing;
using System.Collections;
using System.Linq;
using System.ComponentModel;

namespace System.Windows.Forms
{
    /// <summary>
    /// Implements the InputPanel component
    /// </summary>
    /// <remarks>
    /// Unlike Microsoft.WindowsCE.Forms.InputPanel, this class can be placed on a form
    /// using the visual designer and can be interacted with using the PropertyGrid.
    /// </remarks>
    public class InputPanel : Component
    {
        /// <summary>
        /// Read-only snapshot of the installed input methods, taken when constructed. Add, Clear
        /// and Remove throw NotSupportedException.
        /// </summary>
        public sealed class InputMethodCollection : ICollection<InputMethod>
        {
            private IList<InputMethod> _InternalCollection;

            public InputMethod this[int index]
            {
                get { return _InternalCollection[index]; }
            }

            private IEqualityComparer<InputMethod> _Comparer = new InputMethodComparer();

            private class InputMethodComparer : IEqualityComparer<InputMethod>
            {
                #region IEqualityComparer<InputMethod> Members

                public bool Equals(InputMethod x, InputMethod y)
                {
                    if (object.ReferenceEquals(x, y))
                        return true;

                    if (x == null || y == null)
                        return false;

                    // Non-null items are equal when their combined hashes match. The hash is Clsid
                    // hash XOR (Name hash * 397), with overflow wrapping unchecked, and a null
                    // Name hashes as empty.
                    return GetHashCode(x) == GetHashCode(y);
                }

                public int GetHashCode(InputMethod obj)
                {
                    return ((obj.Clsid.GetHashCode()) ^ (((obj.Name ?? String.Empty).GetHashCode()) * 397));
                }

                #endregion
            }

            #region Constructor

            internal InputMethodCollection(Microsoft.WindowsCE.Forms.InputPanel.InputMethodCollection collection)
            {
                _InternalCollection = new List<InputMethod>();
                for (int i = 0; i < collection.Count; i++)
                {
                    _InternalCollection.Add(Cast(collection[i]));
                }
            }

            #endregion

            #region ICollection<InputMethod> Members

            public void Add(InputMethod item)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Contains(InputMethod inputMethod)
            {
                // Uses the Clsid/Name comparer, not reference equality. Wrappers rebuilt by Cast
                // still match.
                return IndexOf(inputMethod) != -1;
            }

            public void CopyTo(InputMethod[] dest, int index)
            {
                _InternalCollection.CopyTo(dest, index);
            }

            public bool Remove(InputMethod item)
            {
                throw new NotSupportedException();
            }

            public int Count
            {
                get { return _InternalCollection.Count; }
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            #endregion

            #region IEnumerable<InputMethod> Members

            public IEnumerator<InputMethod> GetEnumerator()
            {
                return _InternalCollection.GetEnumerator();
            }

            #endregion

            #region IEnumerable Members

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            #endregion

            internal bool TryGetInputMethod(Guid clsId, out InputMethod result)
            {
                // Matches on Clsid alone and ignores the name. Returns false with a null result
                // when nothing matches.
                result = _InternalCollection.FirstOrDefault(x => x.Clsid == clsId);
                return result != null;
            }

            public int IndexOf(InputMethod inputMethod)
            {
                // Stays -1 when nothing matches, including for a null argument.
                int index = -1;

                for (int i = 0; i < _InternalCollection.Count; i++)
                {
                    if (_Comparer.Equals(_InternalCollection[i], inputMethod))
                    {
                        index = i;
                        break;
                    }
                }

                return index;
            }
        }

        /// <summary>
        /// Raises whenever the InputPanel is enabled or disabled
        /// </summary>
        public event EventHandler EnabledChanged;

        private Microsoft.WindowsCE.Forms.InputPanel _InputPanel;

        /// <summary>
        /// Returns the bounds of the input panel
        /// </summary>
        public Rectangle Bounds
        {
            get { return _InputPanel.Bounds; }
        }

        /// <summary>
        /// Returns or sets the current input method
        /// </summary>
        public InputMethod CurrentInputMethod
        {
            // Returns a new wrapper on each get, so two reads are never reference-equal.
            get { return Cast(_InputPanel.CurrentInputMethod); }
            // Looks up the installed native method with the same Name and Clsid. If none matches,
            // null is passed to the native panel. A null value throws NullReferenceException
            // inside Cast.
            set { _InputPanel.CurrentInputMethod = Cast(value); }
        }

        /// <summary>
        /// Returns or sets the state of the current input method
        /// </summary>
        public bool Enabled
        {
            get { return _InputPanel.Enabled; }
            set { _InputPanel.Enabled = value; }
        }

        /// <summary>
        /// Returns a collection of input methods that are installed on the device
        /// </summary>
        public InputMethodCollection InputMethods
        {
            // Builds a new snapshot on every get. Hold one instance rather than reading this
            // repeatedly in a loop.
            get { return new InputMethodCollection(_InputPanel.InputMethods); }
        }

        /// <summary>
        /// Returns the size of the visible desktop
        /// </summary>
        public Rectangle VisibleDesktop
        {
            get { return _InputPanel.VisibleDesktop; }
        }

        /// <summary>
        /// Creates a new InputPanel instance
        /// </summary>
        public InputPanel()
        {
            _InputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            WireEvents();
        }

        /// <summary>
        /// Creates a new InputPanel instance
        /// </summary>
        public InputPanel(IContainer container)
        {
            _InputPanel = new Microsoft.WindowsCE.Forms.InputPanel(container);
            WireEvents();
        }

        /// <summary>
        /// Wires the component events
        /// </summary>
        private void WireEvents()
        {
            _InputPanel.EnabledChanged += OnEnabledChanged;
        }

        /// <summary>
        /// Unwires the component events
        /// </summary>
        private void UnwireEvents()
        {
            _InputPanel.EnabledChanged -= OnEnabledChanged;
        }

        /// <summary>
        /// Handles the component EnabledChanged event
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void OnEnabledChanged(object sender, EventArgs e)
        {
            // Re-raised with this wrapper as the sender. The native event arguments are dropped.
            if (EnabledChanged != null) EnabledChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns the native input method based on the specified input method
        /// </summary>
        /// <param name="value">The input method</param>
        /// <returns>The matching native input method</returns>
        private Microsoft.WindowsCE.Forms.InputMethod Cast(InputMethod value)
        {
            Microsoft.WindowsCE.Forms.InputMethod result = null;
            Microsoft.WindowsCE.Forms.InputPanel.InputMethodCollection array = _InputPanel.InputMethods;
            for (int i = 0; i < array.Count; i++)
            {
                Microsoft.WindowsCE.Forms.InputMethod current = array[i];
                // The loop does not stop at a match, so the last matching entry wins.
                if (current.Name == value.Name && current.Clsid == value.Clsid)
                {
                    result = current;
                }
            }
            return result;
        }

        /// <summary>
        /// <see cref="Component.Dispose(bool)"/>
        /// </summary>
        /// <param name="disposing"><see cref="Component.Dispose(bool)"/></param>
        protected override void Dispose(bool disposing)
        {
            // Unhooked before disposing the native panel, so it no longer holds a delegate to this
            // instance.
            UnwireEvents();
            _InputPanel.Dispose();
            base.Dispose(disposing);
        }

        ~InputPanel()
        {
            Dispose(false);
        }

        #region Static Helpers

        private static InputMethod Cast(Microsoft.WindowsCE.Forms.InputMethod value)
        {
            return new InputMethod(value.Name, value.Clsid);
        }

        #endregion Static Helpers
    }
}
