/*
 * Pairs a value fixed at construction with a selection flag, and reports each flag change to an
 * optional callback that receives this instance.
 */
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    public class SelectableValue<T> : ISelectableValue<T>
    {
        private bool _IsSelected;
        private SelectableValueSelectionChangedCallback<T> _SelectionChangedCallback;

        public SelectableValue(T value)
            : this(value, false, null)
        {
        }

        public SelectableValue(T value, [CanBeNull] SelectableValueSelectionChangedCallback<T> selectionChangedCallback)
            : this(value, false, selectionChangedCallback)
        {


        }

        public SelectableValue(T value, bool defaultValue, [CanBeNull] SelectableValueSelectionChangedCallback<T> selectionChangedCallback)
        {
            Value = value;
            // The initial flag is stored directly, so no callback fires for defaultValue.
            _IsSelected = defaultValue;
            _SelectionChangedCallback = selectionChangedCallback;
        }

        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                // The callback runs only on a real change, so setting true twice calls it once. It
                // is copied to a local before the null check and the call.
                if (_IsSelected != value)
                {
                    _IsSelected = value;

                    var selectedChanged = _SelectionChangedCallback;

                    if (selectedChanged != null)
                    {
                        selectedChanged(this);
                    }
                }
            }
        }

        /// <summary>
        /// This explicit non-generic view returns Value boxed as object.
        /// </summary>
        object ISelectableValue.Value
        {
            get
            {
                return Value;
            }
        }
        public T Value { get; private set; }
    }
}
