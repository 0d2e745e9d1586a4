/*
 * Panel that shows the view of its assigned layout component and takes its header text from the
 * layout. Setting LayoutComponent to a different value clears the panel and adds the view if it is
 * a Control. It then sets Text to the layout's header, or to null when the layout has no header.
 */
using System.Windows.Forms;

using Vellalor.digiTICKET.UserInterface.Components;
using System.ComponentModel;

namespace Vellalor.digiTICKET.UserInterface
{
    public class LayoutComponentPresenter : Panel
    {
        private ILayoutComponent _LayoutComponent;

        /// <summary>
        /// This is hidden from the property grid and internal, so outside code supplies views only
        /// through LayoutComponent.
        /// </summary>
        [Browsable(false)]
        internal ControlCollection Controls
        {
            get { return base.Controls; }
        }
        
        public ILayoutComponent LayoutComponent
        {
            get { return _LayoutComponent; }
            set
            {
                if (_LayoutComponent != value)
                {
                    _LayoutComponent = value;

                    this.OnLayoutComponentChanged(value);
                }
            }
        }

        private void OnLayoutComponentChanged(ILayoutComponent value)
        {
            this.Controls.Clear();

            string header = null;

            if (value != null)
            {
                var control = value.LayoutView as Control;

                if (control != null)
                {
                    // An auto-sized view keeps its own height and is docked at the top; any other
                    // view fills the panel.
                    if (control.AutoSize)
                    {
                        control.Dock = DockStyle.Top;
                    }
                    else
                    {
                        control.Dock = DockStyle.Fill;
                    }

                    Controls.Add(control);
                }

                var headeredLayout = value.Layout as IHeaderedLayout;

                if (headeredLayout != null)
                {
                    header = headeredLayout.Header;
                }
            }

            this.Text = header;
        }
    }
}
