namespace DriverLicense
{
    internal sealed class EmbeddedResourceReader
    {
        public EmbeddedResourceReader()
        {
        }
    }
}
