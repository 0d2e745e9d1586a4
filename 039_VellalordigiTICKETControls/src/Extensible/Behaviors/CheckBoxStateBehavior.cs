/*
 * Tracks a check box's mouse interaction and check state and combines them into one CheckBoxState
 * value. Mouse handlers call Add or Remove with an Interaction level. A BitArray records which
 * levels are active, and _InteractionState holds the highest active one. Any change to that level
 * or to the check state goes through UpdateCheckBoxState. Its property setter raises
 * CheckBoxStateChanged only when the combined value actually changes.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Implemenation detail."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1804:RemoveUnusedLocals", MessageId = "count", Justification = "Implemenation detail.")]
    internal class CheckBoxStateBehavior<TCheckBox> : Behavior<TCheckBox> where TCheckBox : CheckBox, IExtensibleObject<TCheckBox>
    {
        /// <summary>
        /// Ordered by priority: when several are active at once, the higher value wins.
        /// </summary>
        private enum Interaction
        {
            Normal,
            Hot,
            Pressed,
            Disabled
        }

        private EventHandler<ValueChangedEventArgs<CheckBoxState>> _CheckBoxStateChanged;
        private CheckBoxState _CheckBoxState;
        private Interaction _InteractionState;
        /// <summary>
        /// One bit per Interaction value, indexed by its integer value.
        /// </summary>
        private BitArray _States;

        public event EventHandler<ValueChangedEventArgs<CheckBoxState>> CheckBoxStateChanged
        {
            // Handler add and remove lock on the instance, so concurrent subscriptions do not
            // overwrite each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _CheckBoxStateChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _CheckBoxStateChanged -= value;
            }
        }

        public CheckBoxState CheckBoxState
        {
            get
            {
                return _CheckBoxState;
            }

            set
            {
                // Equal values are ignored, so repeated updates with the same result raise no
                // event.
                if (!CheckBoxState.Equals(_CheckBoxState, value))
                {
                    _CheckBoxState = value;

                    OnCheckBoxStateChanged(value);
                }
            }
        }

        /// <summary>
        /// Only ever raises the level. Example: with Hot active, adding Pressed makes Pressed the
        /// level; adding Hot while Pressed is the level sets the bit but keeps Pressed.
        /// </summary>
        private void Add(Interaction state)
        {
            if (!_States[(int) state])
            {
                _States[(int) state] = true;

                if (state > _InteractionState)
                {
                    _InteractionState = state;

                    UpdateCheckBoxState();
                }
            }
        }

        private void OnCheckBoxStateChanged(CheckBoxState value)
        {
            // Copied to a local so that an unsubscribe between the null check and the call cannot
            // leave a null delegate.
            var handler = _CheckBoxStateChanged;

            if (handler != null)
            {
                handler(this, new ValueChangedEventArgs<CheckBoxState>(value));
            }
        }

        private void OnCheckStateChanged(object sender, EventArgs e)
        {
            UpdateCheckBoxState();
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            Add(Interaction.Pressed);
        }

        private void OnMouseEnter(object sender, EventArgs e)
        {
            Add(Interaction.Hot);
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            Remove(Interaction.Hot);
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            Remove(Interaction.Pressed);
        }

        private void Remove(Interaction state)
        {
            if (_States[(int) state])
            {
                _States[(int) state] = false;

                // Removing a level lower than the current one only clears its bit. Example: with
                // Hot and Pressed active, mouse up removes Pressed, and the downward scan finds
                // Hot as the new level.
                if (state == _InteractionState)
                {
                    for (var current = state - 1; current >= Interaction.Normal; current--)
                    {
                        if (_States[(int) current])
                        {
                            _InteractionState = current;

                            break;
                        }
                    }

                    UpdateCheckBoxState();
                }
            }
        }

        private void UpdateCheckBoxState()
        {
            // Gives each check state a block of four consecutive values, offset by the interaction
            // level and starting at 1. Example: CheckState.Checked (1) with Hot (1) gives 1*4 + 1
            // + 1 = 6.
            CheckBoxState = (CheckBoxState)((int)AssociatedObject.CheckState * 4 + _InteractionState + 1);
        }
    }
}
