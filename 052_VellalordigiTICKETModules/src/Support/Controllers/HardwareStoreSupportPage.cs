using Vellalor.digiTICKET.Controls.Mvc.Support.Controllers;
using Vellalor.digiTICKET.Controls.Hardware.Audio;
using Vellalor.digiTICKET.Controls.Hardware.Fingerprinting;
using Vellalor.digiTICKET.Controls.Hardware.Imaging;
using Vellalor.digiTICKET.Controls.Hardware.Location;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Modules.Support.Views;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.Support.Controllers
{
    /// <summary>
    /// Implements the "Devices" page of the support app.
    /// </summary>
    public class HardwareStoreSupportPage : SupportPageBase
    {
        /// <summary>
        /// Release reference when destroying.
        /// </summary>
        /// <param name="value">Support page <see cref="Control"/> instance.</param>
        protected override void ViewControlDestroy(Control value)
        {
            ((HardwareStoreSupportPageView)value).HardwareStores = null;

            // The view's reference to the store list is cleared before the base class destroys the
            // control, so a destroyed view no longer holds the enumerable.
            base.ViewControlDestroy(value);
        }

        /// <summary>
        /// Creates the <see cref="Control"/> for the current instance.
        /// </summary>
        protected override Control ViewControlCreate()
        {
            // The view receives the lazy enumerable itself, not a snapshot; each enumeration by
            // the view runs the getter again and reads the current Default instances.
            return new HardwareStoreSupportPageView { HardwareStores = HardwareStores };
        }

        /// <summary>
        /// Gets the hardware store list.
        /// </summary>
        /// <returns>
        /// All available <see cref="IHardwareStore"/> instances.
        /// </returns>
        public System.Collections.IEnumerable HardwareStores
        {
            // An iterator getter: nothing is evaluated until enumerated, and every enumeration
            // restarts from the first store.
            get
            {
                // The yield order fixes the order the stores are listed on the page; add new
                // device kinds here for them to appear.
                yield return AudioCaptureStore.Default;
                yield return AudioPlaybackStore.Default;
                yield return AudioConverterStore.Default;
                yield return FingerprintCaptureStore.Default;
                yield return PhotoCaptureStore.Default;
                yield return LocationProviderStore.Default;
                yield return PrinterStore.Default;
                yield return ScannerStore.Default;
            }
        }

        /// <summary>
        /// The page name.
        /// </summary>
        public override string Title
        {
            get { return "Devices"; }
        }
    }
}
