using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.SelectAllOnFocusBehaviors
{
    /// <summary>
    /// Selects the whole content of a control each time it gets the focus; derived classes say how
    /// the content is selected.
    /// </summary>
    internal abstract class SelectAllOnFocusBehaviorBase<TComponent> : ProxyBehavior<TComponent>
        where TComponent : Control
    {
        protected abstract void SelectAll(TComponent control);

        protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
        {
            if (oldValue != null)
                oldValue.GotFocus -= OnGotFocus;
            if (newValue != null)
                newValue.GotFocus += OnGotFocus;

            base.OnComponentChanged(oldValue, newValue);
        }

        private void OnGotFocus(object sender, EventArgs e)
        {
            SelectAll((TComponent)sender);
        }
    }
}
