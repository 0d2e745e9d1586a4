/*
 * Unpacks the native libraries embedded in the assembly into a per-user folder and points the
 * process DLL search path at that folder, so that later P/Invoke calls to Dormenex.dll load from
 * there. LoadNativeLibraries picks the 32- or 64-bit set through getPlatform and hands each
 * resource to extractNativeLib. It records success in the shared static loaded flag, so repeat
 * calls return at once. The extraction must finish before any Dormenex.dll entry point is first
 * called.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Lorvolin.Dormenex.Internal
{
    class Natives
    {
        public static string NATIVE_LIB = "";
        /// <summary>
        /// Set only after every library of the chosen set is written; a thrown exception leaves it
        /// false, so the next call tries the whole extraction again.
        /// </summary>
        protected static bool loaded = false;
        protected static bool lowPermissions = false;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetDllDirectory(int nBufferLength, StringBuilder lpPathName);

        enum Platform
        {
            Windows64,
            Windows32,
            Linux64,
            Linux32
        }

        public static void LoadNativeLibraries()
        {
            if (loaded)
            {
                return;
            }

            // Any exception from getPlatform or extractNativeLib propagates from here to the
            // caller, such as a static constructor.
            Platform platform = getPlatform();
            switch (platform)
            {
                case Platform.Windows32:
                    extractNativeLib("ChkDevLib_x86.dll", "ChkDevLib.dll", false);
                    extractNativeLib("Dormenex_x86.dll", "Dormenex.dll", false);
                    extractNativeLib("ISDC_PnP_x86.dll", "ISDC_PnP.dll", false);
                    extractNativeLib("ISDC_HID_x86.dll", "ISDC_HID.dll", false);
                    extractNativeLib("ISDC_RS_x86.dll", "ISDC_RS.dll", false);
                    break;
                case Platform.Windows64:
                    extractNativeLib("ChkDevLib_x64.dll", "ChkDevLib.dll", true);
                    extractNativeLib("Dormenex_x64.dll", "Dormenex.dll", true);
                    extractNativeLib("ISDC_PnP_x64.dll", "ISDC_PnP.dll", true);
                    extractNativeLib("ISDC_HID_x64.dll", "ISDC_HID.dll", true);
                    extractNativeLib("ISDC_RS_x64.dll", "ISDC_RS.dll", true);
                    break;
            }
            loaded = true;
        }

        /// <summary>
        /// The folder name carries the hash of the assembly version, so each build extracts into
        /// its own directory; for example, in a 64-bit process Dormenex.dll lands in
        /// %USERPROFILE%\.dormenex\natives_x64_&lt;hash&gt;\Dormenex.dll. The file is created anew
        /// on each call, and SetDllDirectory runs after each library with the same folder for all
        /// of one set.
        /// </summary>
        private static void extractNativeLib(string extractedlib, string outputName, bool x64)
        {
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();

                Version version = asm.GetName().Version;
                int ikey = version.GetHashCode();

                string dirTemp = Environment.GetEnvironmentVariable("USERPROFILE") +
                "\\.dormenex\\";

                string nativesFolder = dirTemp +
                        ((x64) ? "natives_x64_" : "natives_x86_") + ikey + "\\";

                string extractDLLName = nativesFolder + outputName;
                string nativeLibPath = "Lorvolin.Dormenex.Libraries." + extractedlib;

                using (Stream inStream = asm.GetManifestResourceStream(nativeLibPath))
                {
                    Directory.CreateDirectory(nativesFolder);

                    using (Stream outStream = File.Create(extractDLLName))
                    {
                        var buffer = new byte[4096];
                        int bytesWritten;
                        // Copies in 4096-byte chunks until Read returns 0 at the end of the
                        // resource.
                        while ((bytesWritten = inStream.Read(buffer, 0, 4096)) > 0)
                        {
                            outStream.Write(buffer, 0, bytesWritten);
                        }
                    }
                }

                //Set the folder location where the link library can be found
                SetDllDirectory(nativesFolder);
            }
            catch (Exception ex)
            {
                // All failures become IOException, which LoadNativeLibraries passes on to its
                // caller.
                throw new System.IO.IOException("Error extracting native library.", ex);
            }
        }

        private static Platform getPlatform()
        {
            // Chooses by pointer size alone: 8 bytes gives the x64 set, 4 bytes the x86 set.
            if (IntPtr.Size == 8)
            {
                return Platform.Windows64;
            }

            if (IntPtr.Size == 4)
            {
                return Platform.Windows32;
            }

            // Reached only for a pointer size other than 4 or 8; like every failure here, it
            // escapes LoadNativeLibraries.
            throw new System.NotSupportedException("Unsupported architecture");
        }
    }
}
