/*
 * Gives the resource-reader class an explicit parameterless constructor that does nothing.
 */
namespace DriverLicense
{
    internal sealed partial class EmbeddedResourceReader
    {
        public EmbeddedResourceReader()
        {
        }
    }
}
