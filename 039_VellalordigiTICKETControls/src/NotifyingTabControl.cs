using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// Carries the page index a tab control leaves and the one it moves to.
    /// </summary>
    public class SelectedIndexChangingEventArgs : CancelEventArgs
    {
        public SelectedIndexChangingEventArgs(int oldIndex, int newIndex)
        {
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public int NewIndex { get; private set; }

        public int OldIndex { get; private set; }
    }

    /// <summary>
    /// A tab control that reports a page change before it happens and lets handlers cancel it.
    /// </summary>
    public class NotifyingTabControl : TabControl
    {
        public event EventHandler<SelectedIndexChangingEventArgs> SelectedIndexChanging;

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (e.Cancel)
                return;

            var handler = SelectedIndexChanging;
            if (handler != null)
            {
                var args = new SelectedIndexChangingEventArgs(SelectedIndex, e.TabPageIndex);
                handler(this, args);
                e.Cancel = args.Cancel;
            }
        }
    }
}
