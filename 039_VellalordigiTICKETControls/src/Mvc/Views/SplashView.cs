/*
 * A splash form that raises FormDisplayed once, on the first layout pass that reports the Visible
 * property while the form is visible.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Views;

namespace Vellalor.digiTICKET.Controls.Mvc.Views
{
    internal sealed class SplashView
        : MetroSplashForm
    {
        private int _FormDisplayedState;

        public event EventHandler FormDisplayed;

        private void OnFormDisplayed()
        {
            var formDisplayed = FormDisplayed;
            if (formDisplayed != null) {
                formDisplayed(this, EventArgs.Empty);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if ((levent != null) && levent.AffectedProperty == "Visible" && (Visible)) {
                // The counter grows on every such pass, so only the pass that takes it to 1 raises
                // the event and later shows are ignored.
                if (Interlocked.Increment(ref _FormDisplayedState) == 1) {
                    OnFormDisplayed();
                }
            }
        }
    }

}
