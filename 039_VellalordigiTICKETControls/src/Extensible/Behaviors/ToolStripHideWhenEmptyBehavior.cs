/*
 * Keeps a ToolStrip visible only while it holds items. Adding an item cancels any pending hide and
 * shows the strip at once, while removing the last item starts a 500 ms timer whose callback hides
 * the strip through InvokeSync. A Visible change made elsewhere is corrected straight away to
 * match the item count. Event wiring follows the associated component whenever it is swapped.
 */
using System;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    internal class ToolStripHideWhenEmptyBehavior<TComponent> : InvokeRequiredBehaviorBase<TComponent>, IDisposable
        where TComponent : ToolStrip, Utilities.Synchronization.ISynchronizable, System.ServiceModel.IExtensibleObject<TComponent>
    {
        /// <summary>
        /// Non-null only while a delayed hide is pending; it is cleared by Dispose, by the alert
        /// itself and by an item arriving.
        /// </summary>
        private SafeTimer _DelayedHideTimer;

        #region IDisposable Members
        public void Dispose()
        {
            if (_DelayedHideTimer != null)
            {
                _DelayedHideTimer.Dispose();
                _DelayedHideTimer = null;
            }
        }
        #endregion


        #region Event Handlers
        /// <summary>
        /// Handlers move from the old strip to the new one before the base runs, so a replaced
        /// strip no longer drives this behavior.
        /// </summary>
        protected override void OnComponentChangedSync(TComponent oldValue, TComponent newValue)
        {
            if (oldValue != null)
            {
                oldValue.VisibleChanged -= OnVisibleChanged;
                oldValue.ItemAdded -= OnItemAddOrRemove;
                oldValue.ItemRemoved -= OnItemAddOrRemove;
            }
            if (newValue != null)
            {
                newValue.ItemAdded += OnItemAddOrRemove;
                newValue.ItemRemoved += OnItemAddOrRemove;
                newValue.VisibleChanged += OnVisibleChanged;
            }

            base.OnComponentChangedSync(oldValue, newValue);
        }
        #endregion

        private void OnDelayedHide(TComponent toolStrip)
        {
            // Rechecks the count because items may have been added during the 500 ms delay.
            if (toolStrip.Visible != (toolStrip.Items.Count > 0))
            {
                DebugX.WriteLine("{0}.OnDelayedHide", typeof(ToolStripHideWhenEmptyBehavior<TComponent>).FriendlyName());
                toolStrip.Visible = toolStrip.Items.Count > 0;
            }
        }
        private void OnDelayedHideAlert(object state)
        {
            // Disposing and clearing the timer here means the next time the strip empties a fresh
            // timer is created.
            _DelayedHideTimer.Dispose();
            _DelayedHideTimer = null;
            InvokeSync(new Action<TComponent>(OnDelayedHide), AssociatedObject);
        }
        private void OnItemAddOrRemove(object sender, ToolStripItemEventArgs e)
        {
            OnShowHide((TComponent)sender);
        }
        private void OnShowHide(TComponent toolStrip)
        {
            if (toolStrip.Items.Count > 0)
            {
                if (_DelayedHideTimer != null)
                {
                    _DelayedHideTimer.Dispose();
                    _DelayedHideTimer = null;
                }
                if (!toolStrip.Visible)
                {
                    toolStrip.Visible = true;
                }
            }
            else
            {
                // A timer already running is left alone, so further removals while empty do not
                // push the hide back.
                if (_DelayedHideTimer == null)
                {
                    _DelayedHideTimer = new SafeTimer(OnDelayedHideAlert, null, TimeSpan.FromMilliseconds(500), TimeSpan.FromMilliseconds(-1));
                }
            }
        }
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            var toolStrip = (ToolStrip)sender;
            // Setting Visible inside this handler raises VisibleChanged again, but the check is
            // then false, so it does not recurse further.
            if (toolStrip.Visible != (toolStrip.Items.Count > 0))
            {
                toolStrip.Visible = toolStrip.Items.Count > 0;
            }
        }
    }
}
