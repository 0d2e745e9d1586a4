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
        /// <summary>
        /// Set when focus arrives with a mouse button down: the click then places the caret after
        /// the focus handler, so everything is selected again on mouse up.
        /// </summary>
        private bool _SelectAllOnMouseUp;

        protected abstract void SelectAll(TComponent control);

        protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
        {
            if (oldValue != null)
            {
                oldValue.GotFocus -= OnGotFocus;
                oldValue.MouseUp -= OnMouseUp;
            }
            if (newValue != null)
            {
                newValue.GotFocus += OnGotFocus;
                newValue.MouseUp += OnMouseUp;
            }

            base.OnComponentChanged(oldValue, newValue);
        }

        private void OnGotFocus(object sender, EventArgs e)
        {
            _SelectAllOnMouseUp = Control.MouseButtons != MouseButtons.None;
            SelectAll((TComponent)sender);
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (_SelectAllOnMouseUp)
                SelectAll((TComponent)sender);
            _SelectAllOnMouseUp = false;
        }
    }
}
