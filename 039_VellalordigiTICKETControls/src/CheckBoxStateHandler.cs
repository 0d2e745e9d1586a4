/*
 * Keeps a visual-styles CheckBoxState in step with an attached CheckBox by combining its
 * CheckState with an interaction state, and raises CheckBoxStateChanged whenever the result
 * changes. Interaction states are ranked normal, hot, pressed and disabled; a bit array records
 * which of them are active, and the highest active one wins. Between OnAttached and OnDetached,
 * mouse and EnabledChanged events set or clear bits, and any change that moves the winning state
 * recomputes CheckBoxState.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls
{
    class CheckBoxStateHandler : AttachedObject<CheckBox>
    {
        #region Constants

        /// <summary>
        /// The order matters: a higher value wins over a lower one, and each value is also the
        /// offset inside one four-member group of CheckBoxState.
        /// </summary>
        private const int INTERACTION_NORMAL = 0;
        private const int INTERACTION_HOT = 1;
        private const int INTERACTION_PRESSED = 2;
        private const int INTERACTION_DISABLED = 3;

        #endregion

        #region Events

        public event EventHandler<ValueChangedEventArgs<CheckBoxState>> CheckBoxStateChanged;

        #endregion

        #region Events' Handlers

        private void OnCheckBoxStateChanged(CheckBoxState value)
        {
            if (CheckBoxStateChanged != null)
                CheckBoxStateChanged(this, new ValueChangedEventArgs<CheckBoxState>(value));
        }

        #endregion

        #region Fields

        private CheckBoxState _CheckBoxState;
        /// <summary>
        /// Active interaction states, indexed by the constants above; the normal bit stays set, so
        /// a fallback always exists.
        /// </summary>
        private BitArray _States;
        /// <summary>
        /// Always the highest set index in _States.
        /// </summary>
        private int _InteractionState;

        #endregion

        #region Properties

        public CheckBoxState CheckBoxState
        {
            get { return _CheckBoxState; }
            set
            {
                // The event is raised only on a real change, so recomputing to the same result
                // stays silent.
                if (_CheckBoxState != value)
                {
                    _CheckBoxState = value;

                    OnCheckBoxStateChanged(value);
                }
            }
        }

        #endregion

        #region Overrides

        protected override void OnAttached(CheckBox value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // Normal starts set and is never removed; disabled starts set when the box is already
            // disabled.
            _States = new BitArray(4) 
            { 
                [INTERACTION_NORMAL] = true,
                [INTERACTION_DISABLED] = !value.Enabled
            };

            value.CheckStateChanged += OnCheckStateChanged;
            value.MouseDown += OnMouseDown;
            value.MouseUp += OnMouseUp;
            value.MouseEnter += OnMouseEnter;
            value.MouseLeave += OnMouseLeave;
            value.EnabledChanged += OnEnabledChanged;

            // Hot and pressed cannot be active yet, so the state starts as either disabled or
            // normal.
            _InteractionState = value.Enabled ? INTERACTION_NORMAL : INTERACTION_DISABLED;
            UpdateCheckBoxState();

            base.OnAttached(value);
        }

        protected override void OnDetached(CheckBox value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            value.CheckStateChanged -= OnCheckStateChanged;
            value.MouseDown -= OnMouseDown;
            value.MouseUp -= OnMouseUp;
            value.MouseEnter -= OnMouseEnter;
            value.MouseLeave -= OnMouseLeave;
            value.EnabledChanged -= OnEnabledChanged;

            _States = null;

            base.OnDetached(value);
        }

        #endregion

        #region Helpers

        void UpdateCheckBoxState()
        {
            // CheckBoxState values come in groups of four per CheckState, each group starting at
            // 1: Checked (1) with hot (1) gives 1*4+1+1 = 6, CheckedHot; Indeterminate (2) with
            // disabled (3) gives 12, MixedDisabled.
            CheckBoxState = (CheckBoxState)((int)AssociatedObject.CheckState * 4 + _InteractionState + 1);
        }

        #endregion

        #region Handlers

        void OnCheckStateChanged(object sender, EventArgs e)
        {
            UpdateCheckBoxState();
        }

        void OnMouseDown(object sender, MouseEventArgs e)
        {
            Add(INTERACTION_PRESSED);
        }

        void OnMouseUp(object sender, MouseEventArgs e)
        {
            Remove(INTERACTION_PRESSED);
        }

        void OnMouseEnter(object sender, EventArgs e)
        {
            Add(INTERACTION_HOT);
        }

        void OnMouseLeave(object sender, EventArgs e)
        {
            Remove(INTERACTION_HOT);
        }

        void OnEnabledChanged(object sender, EventArgs e)
        {
            if (AssociatedObject.Enabled)
                Remove(INTERACTION_DISABLED);
            else
                Add(INTERACTION_DISABLED);
        }

        void Add(int state)
        {
            if (!_States[state])
            {
                _States[state] = true;

                // A lower state only records its bit; for example, hot arriving while pressed is
                // shown leaves pressed in place.
                if (state > _InteractionState)
                {
                    _InteractionState = state;
                    UpdateCheckBoxState();
                }
            }
        }

        void Remove(int state)
        {
            if (_States[state])
            {
                _States[state] = false;

                if (state == _InteractionState)
                {
                    // Falls back to the highest lower state that is still active, and since normal
                    // is always set the search ends by index 0; for example, releasing pressed
                    // while hot is set goes back to hot.
                    for (int i = state - 1; i > -1; --i)
                        if (_States[i])
                        {
                            _InteractionState = i;
                            break;
                        }
                    
                    UpdateCheckBoxState();
                }
            }            
        }

        #endregion
    }
}
