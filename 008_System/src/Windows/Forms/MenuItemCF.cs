/*
 * Adds a Visible flag to a menu item. Hiding blanks the item's text and saves the old text,
 * showing restores it, and clicks are ignored while the item is hidden.
 */
using System.Windows.Forms;

namespace System.Windows.Forms
{
    public class MenuItemCF : MenuItem
    {
        private string _Text = null;
        private bool _Visible = true;
        public new bool Visible
        {
            get
            {
                return _Visible;
            }
            set
            {
                // Assigning the current value does nothing, so repeated hides cannot overwrite the
                // saved text with the empty one.
                if(_Visible != value)
                {
                    _Visible = value;
                    OnVisibleChanged(value);
                }
            }
        }

        /// <summary>
        /// Text assigned while the item is hidden is replaced on show. For example, Text "Open"
        /// becomes empty when hidden and returns to "Open" when shown.
        /// </summary>
        private void OnVisibleChanged(bool value)
        {
            if(value)
            {
                base.Text = _Text;
            }
            else
            {
                _Text = base.Text;
                base.Text = System.String.Empty;
            }
        }
        protected override void OnClick(EventArgs e)
        {
            if (_Visible)
            {
                base.OnClick(e);
            }
        }
    }
}
