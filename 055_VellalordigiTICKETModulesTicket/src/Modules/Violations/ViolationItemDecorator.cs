/*
 * Marks a violation's list view row with the Warning interaction status when the violation is a
 * warning, and clears it otherwise. Both untyped interface entry points cast and forward to the
 * typed DecorateItem; GetIsWarning is virtual, so a subclass can change the test.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Utilities.Decorators;

#endregion

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations
{
    public class ViolationItemDecorator : IItemDecorator<Violation, ListViewItem>
    {
        #region Implementation of IItemDecorator

        /// <summary>
        /// A wrongly typed argument throws InvalidCastException here, while null passes the cast
        /// and reaches ArgumentNullException below.
        /// </summary>
        void IItemDecorator.DecorateItem(object value, object item)
        {
            this.DecorateItem((Violation)value, (ListViewItem)item);
        }

        void IItemDecorator<ListViewItem>.DecorateItem(object value, ListViewItem item)
        {
            this.DecorateItem((Violation)value, item);
        }

        #endregion

        #region Implementation of IItemDecorator<in Violation,ListViewItem>

        public void DecorateItem(Violation value, ListViewItem item)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Removing as well as adding lets a redecorated item drop a stale warning.
            if (this.GetIsWarning(value))
            {
                item.AddStatus(InteractionStatuses.Warning);
            }
            else
            {
                item.RemoveStatus(InteractionStatuses.Warning);
            }
        }

        public virtual bool GetIsWarning(Violation value)
        {
            // A null IsWarning counts as false.
            return value.IsWarning.GetValueOrDefault();
        }

        #endregion
    }
}
