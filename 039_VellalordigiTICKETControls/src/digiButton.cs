using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// Button whose clicks pass one shared guard, so a second click (of any guarded button or tool
    /// item) is ignored while one is still being handled.
    /// </summary>
    public class digiButton : Button
    {
        private static bool _IsClicking;

        public digiButton()
        {
            ResgisterWithBusyManager = true;
        }

        /// <summary>
        /// While the click is handled, the busy manager is told this button's process is running.
        /// </summary>
        public bool ResgisterWithBusyManager { get; set; }

        public static bool CanClick()
        {
            if (_IsClicking)
                return false;
            _IsClicking = true;
            return true;
        }

        public static void ClickFinished()
        {
            _IsClicking = false;
        }

        protected override void OnClick(EventArgs e)
        {
            if (!CanClick())
                return;
            try
            {
                using (ResgisterWithBusyManager ? BusyManager.CreateHandler(Name) : null)
                    base.OnClick(e);
            }
            finally
            {
                ClickFinished();
            }
        }
    }
}
