/*
 * Holds module-wide static state: single-bit integer masks for bits 28, 24 and 20, a resource
 * manager over the executing assembly's language resources, and a family-name particle list filled
 * by GetFamilyNameParticles when the type initializes.
 */
using System.Collections.Generic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;

namespace DriverLicense
{
    internal static partial class ConfigurationModule
    {
        internal const int Bit28Mask = (int)0x10000000;
        internal const int Bit24Mask = (int)0x1000000;
        internal const int Bit20Mask = (int)0x100000;
        internal static System.Resources.ResourceManager Resources = new System.Resources.ResourceManager("MelmeVel.DLIDLib.language", System.Reflection.Assembly.GetExecutingAssembly());
        private static List<string> _familyNameParticles = GetFamilyNameParticles();
    }
}
