/*
 * Lays out two class-install parameter blocks in sequential order. Each opens with an
 * SP_CLASSINSTALL_HEADER, so the block's address also points at its header. The fields after the
 * header give the requested change, its scope and a hardware profile number.
 */
namespace System.Native.DeviceManagement.Headers
{
    using System.Runtime.InteropServices;
    
    [ StructLayout (LayoutKind.Sequential) ] 
    internal struct SP_PROPCHANGE_PARAMS 
    {
        public SP_CLASSINSTALL_HEADER           ClassInstallHeader;     
        public DICS                             StateChange;            
        public DICS_FLAG                        Scope;                  
        public uint                             HwProfile;
    }

    [ StructLayout (LayoutKind.Sequential) ] 
    internal struct SP_REMOVEDEVICE_PARAMS 
    {
        public SP_CLASSINSTALL_HEADER           ClassInstallHeader;     
        public DI_REMOVEDEVICE                  Scope;
        public uint                             HwProfile;
    }
}
