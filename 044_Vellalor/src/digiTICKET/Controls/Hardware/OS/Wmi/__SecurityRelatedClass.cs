/*
 * Empty abstract base for the WMI security classes, which only subclasses can construct.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi
{
    using System.Management;

    internal abstract class __SecurityRelatedClass
    {
        protected __SecurityRelatedClass() { }
    }
}
