/*
 * Holds the one shared store of location providers; the private constructor keeps Default as the
 * only instance anyone can reach.
 */
using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.Location
{
    public sealed class LocationProviderStore : HardwareStore<ILocationProvider>
    {
        private static readonly LocationProviderStore _Default = new LocationProviderStore();

        private LocationProviderStore()
        {
        }

        public static LocationProviderStore Default
        {
            get { return _Default; }
        }
    }
}
