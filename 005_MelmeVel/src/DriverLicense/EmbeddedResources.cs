/*
 * Fills the shared ResourceBytes table once, when the type is first used: the static constructor
 * opens the manifest resource whose name is the assembly name written twice and hands that stream
 * to EmbeddedResourceReader.hx.
 */
using System.Security.Cryptography;
using System.IO;

namespace DriverLicense
{
    internal sealed partial class EmbeddedResources
    {
        internal static readonly byte[] ResourceBytes;

        static EmbeddedResources()
        {
            if (EmbeddedResources.ResourceBytes == null)
            {
                System.Reflection.Assembly LocalAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                Stream KeyStream = LocalAssembly.GetManifestResourceStream(LocalAssembly.GetName().Name + LocalAssembly.GetName().Name);
                EmbeddedResources.ResourceBytes = EmbeddedResourceReader.hx(KeyStream);
            }
        }
    }
}
