using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.digiToolStrip;

namespace Vellalor.digiTICKET.Controls.MenuedControl
{
    /// <summary>
    /// A screen that brings its own tool bar items (<see cref="GetMenuItems"/>) and is told when it
    /// has been loaded into, and unloaded from, the main window.
    /// </summary>
    public abstract class MenuedUserControlBase : UserControl
    {
        private IList<digiToolStripItem> _MenuItems;

        /// <summary>
        /// The tool bar items of this screen, made once by <see cref="GetMenuItems"/>.
        /// </summary>
        public IList<digiToolStripItem> MenuItems
        {
            get { return _MenuItems ?? (_MenuItems = (GetMenuItems() ?? Enumerable.Empty<digiToolStripItem>()).ToList()); }
        }

        /// <summary>
        /// Returns the items to show on the main tool bar while this screen is shown.
        /// </summary>
        public abstract IEnumerable<digiToolStripItem> GetMenuItems();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            OnLoaded();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            OnUnloaded();
        }

        protected virtual void OnLoaded()
        {
        }

        protected virtual void OnUnloaded()
        {
        }
    }
}
