/*
 * Tracks validation errors per control for WinForms extender use, keeping one item per control in
 * a dictionary guarded by a lock. Setting errors for a control creates its item on first use.
 * Reading errors never creates an item and returns null for a control that has none. Each stored
 * item has its Remove event handled, and raising that event takes the item out of the dictionary
 * and unsubscribes, so items leave without the caller doing it. Clearing results sets a control's
 * errors to null but keeps its item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.UserInterface.ControlValidation
{
    public class ControlValidationProvider : Component, IExtenderProvider
    {
        #region Public Constant Fields

        /// <summary>
        /// Shared instance with no parent control and no container.
        /// </summary>
        public static readonly ControlValidationProvider Default = new ControlValidationProvider();

        public static readonly Color ValidationBackColor = Color.FromArgb(255, 220, 0, 12);
        public static readonly Color ValidationForeColor = Color.White;

        public static readonly Font ValidationToolTipFont = SystemFonts.DefaultFont;

        #endregion

        #region Private Fields

        private Dictionary<Control, ControlValidationItem> _ControlDictionary;
        private ContainerControl _ParentControl;

        /// <summary>
        /// Guards every read and write of _ControlDictionary.
        /// </summary>
        private Object _DictionaryLock = new Object();

        #endregion

        #region Constructors

        public ControlValidationProvider()
        {
            this._ControlDictionary = new Dictionary<Control, ControlValidationItem>();
        }

        public ControlValidationProvider(ContainerControl parentControl)
            : this()
        {
            this._ParentControl = parentControl;
        }

        public ControlValidationProvider(IContainer container)
            : this()
        {
            // Adds itself to the designer container, so it is disposed together with that
            // container.
            container.Add(this);
        }

        #endregion

        #region IExtenderProvider Members

        public bool CanExtend(object extendee)
        {
            // Forms and ToolBar controls are excluded; any other Control can be extended.
            return extendee is Control && !(extendee is Form) && !(extendee is ToolBar);
        }

        #endregion

        #region Public Methods

        public void SetValidationErrors(Control control, IEnumerable<ValidationResult> results)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            ControlValidationItem controlValidationItem = this.GetControlItem(control);

            // A null results sequence is stored as it is, which ClearValidationResults relies on.
            controlValidationItem.ValidationErrors = results;
        }

        public IEnumerable<ValidationResult> GetValidationErrors(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            IEnumerable<ValidationResult> results = null;

            ControlValidationItem item;

            if (this.TryGetControlItem(control, out item))
            {
                results = item.ValidationErrors;
            }

            // Null comes back both for a control with no item and for a control whose errors were
            // cleared.
            return results;
        }

        public void ClearValidationResults(Control control)
        {
            this.SetValidationErrors(control, null);
        }

        #endregion

        #region Private Helper Methods

        private ControlValidationItem GetControlItem(Control control)
        {
            ControlValidationItem controlValidationItem;

            if (this.TryGetControlItem(control, out controlValidationItem))
            {
                return controlValidationItem;
            }

            // The item is created outside the lock; lookup and add run under one lock so two
            // threads cannot add the same control twice.
            ControlValidationItem newItem = new ControlValidationItem(control);

            lock (_DictionaryLock)
            {
                // If another thread stored an item first, that item is returned and newItem is
                // dropped.
                if (!this.TryGetControlItemLocked(control, out controlValidationItem))
                {
                    controlValidationItem = newItem;
                    this._ControlDictionary.Add(control, controlValidationItem);

                    // The handler is attached only for an item that was actually stored, so each
                    // stored item gets exactly one Remove handler.
                    OnControlItemAdded(controlValidationItem);
                }
            }

            return controlValidationItem;
        }

        private bool TryGetControlItem(Control control, out ControlValidationItem result)
        {
            lock (_DictionaryLock)
            {
                return _ControlDictionary.TryGetValue(control, out result);
            }
        }

        /// <summary>
        /// The caller must already hold _DictionaryLock.
        /// </summary>
        private bool TryGetControlItemLocked(Control control, out ControlValidationItem result)
        {
            return this._ControlDictionary.TryGetValue(control, out result);
        }

        #region Remove Method

        private void RemoveControlItem(ControlValidationItem controlValidationItem)
        {
            lock (_DictionaryLock)
            {
                // Remove returns false for an item that is no longer stored, so a repeated Remove
                // event does not unsubscribe twice.
                if (this._ControlDictionary.Remove(controlValidationItem.Control))
                {
                    OnControlItemRemoved(controlValidationItem);
                }
            }
        }

        #endregion Remove

        #region Event Handling methods
        private void OnControlItemAdded(ControlValidationItem controlValidationItem)
        {
            controlValidationItem.Remove += this.OnControlItemRemove;
        }

        private void OnControlItemRemoved(ControlValidationItem controlValidationItem)
        {
            controlValidationItem.Remove -= this.OnControlItemRemove;
        }

        private void OnControlItemRemove(object sender, EventArgs e)
        {
            RemoveControlItem((ControlValidationItem)sender);
        }
        #endregion
        #endregion
    }
}
