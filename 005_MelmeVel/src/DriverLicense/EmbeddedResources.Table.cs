using System.IO;
using System.Resources;

namespace DriverLicense
{
    /// <summary>
    /// The library's string table is hidden by its maker and its resource is not part of this
    /// build. It is not decoded here: every read reports the missing table.
    /// </summary>
    internal sealed partial class EmbeddedResources
    {
        internal static string hz(int Offset)
        {
            throw new MissingManifestResourceException("The string table of " + LicensingModule.ProductName() + " is not present (entry " + Offset.ToString(LicensingModule.Culture) + ", table " + (ResourceBytes == null ? 0 : ResourceBytes.Length) + " bytes).");
        }

        internal static string GetString(int Offset)
        {
            return hz(Offset);
        }
    }

    internal sealed partial class EmbeddedResourceReader
    {
        /// <summary>The bytes of a resource stream; null when the resource is missing.</summary>
        internal static byte[] hx(Stream Resource)
        {
            if (Resource == null)
                return null;
            using (MemoryStream buffer = new MemoryStream())
            {
                Resource.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
