/*
 * Creates combo box controls for combo box layouts, copying the value and display members and,
 * when the layout has items, attaching a behavior that fills the control's item list. The behavior
 * reacts to being attached to or removed from a control. ComboBoxProvider supplies the concrete
 * control as an editable drop-down with autocomplete over those items.
 */
using System.Collections;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.UserInterface.Layouts.ViewModels;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views
{
    public abstract class ComboBoxProviderBase : ControlProvider<ExtensibleComboBox>
    {
        #region Overrides of ControlProvider

        protected override void ApplyLayoutSpecificProperties(Components.ILayoutComponent value, ExtensibleComboBox control)
        {
            // The cast assumes the component's layout is a ComboBoxLayout; any other layout throws
            // InvalidCastException.
            var layout = (ComboBoxLayout)value.Layout;
            control.ValueMember = layout.ValueMember;
            control.DisplayMember = layout.DisplayMember;
            // The behavior is added only when ItemsSource is set and GetAny reports content;
            // otherwise no behavior is attached.
            if (layout.ItemsSource != null && layout.ItemsSource.GetAny())
            {
                control.Extensions.Add(new SetComboBoxItems(layout.ItemsSource));
            }
        }

        #endregion Overrides of ControlProvider

        private class SetComboBoxItems : Behavior<ExtensibleComboBox>
        {
            #region Fields (1)

            private IEnumerable _ItemsSource;

            #endregion Fields (1)

            #region Constructors (1)

            public SetComboBoxItems(IEnumerable itemsSource)
            {
                _ItemsSource = itemsSource;
            }

            #endregion Constructors (1)

            #region Methods (2)

            // Protected Methods (1) 

            protected override void OnAssociatedObjectChanged(ExtensibleComboBox oldValue, ExtensibleComboBox newValue)
            {
                // Items are cleared only on detach, when the new object is null. Moving directly
                // to another control fills the new one without clearing the old one.
                if (oldValue != null && newValue == null)
                {
                    SetItemsSource(oldValue, null);
                }
                if (newValue != null)
                {
                    SetItemsSource(newValue, _ItemsSource);
                }
                base.OnAssociatedObjectChanged(oldValue, newValue);
            }

            // Private Methods (1) 

            private static void SetItemsSource(ComboBox control, IEnumerable items)
            {
                if (control == null)
                {
                    throw new System.ArgumentNullException("control");
                }
                // In design mode the items are left as they are. Otherwise the list is cleared
                // first, so repeated calls replace the items rather than append to them.
                if (!control.IsDesignMode())
                {
                    control.Items.Clear();
                    if (items != null)
                    {
                        foreach (var item in items)
                        {
                            control.Items.Add(item);
                        }
                    }
                }
            }

            #endregion Methods (2)
        }
    }

    public class ComboBoxProvider : ComboBoxProviderBase
    {
        #region Overrides of ControlProvider<ComboBox>

        // Protected Methods (1) 

        protected override ExtensibleComboBox CreateControl()
        {
            // AutoCompleteSource ListItems completes from the Items that SetComboBoxItems adds,
            // and DropDown lets the user type text that is not in the list.
            return new ExtensibleComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDown,
                AutoCompleteMode = AutoCompleteMode.SuggestAppend,
                AutoCompleteSource = AutoCompleteSource.ListItems,
            };
        }

        #endregion Overrides of ControlProvider<ComboBox>
    }
}
