/*
 * Narrows the ACE type so its trustee is a Win32_Trustee, hiding the base Trustee property rather
 * than overriding it.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi
{
    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa393042(v=vs.85).aspx
    /// </remarks>
    internal abstract class Win32_ACE : __ACE
    {
        public new Win32_Trustee Trustee { get; private set; }

        protected Win32_ACE() { }
    }
}
