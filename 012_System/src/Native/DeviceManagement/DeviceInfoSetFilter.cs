/*
 * Holds the criteria for building a device information set: a class GUID, an enumerator string, a
 * parent handle and DIGCF flags. The internal constructor stores all four and derives two
 * DeviceInfoSetClassSupport values from the GUID and flags. The public constructors choose the
 * flags themselves. An enumerator string asks for present devices of all classes, and an interface
 * class GUID asks for present device interfaces.
 */
using System;
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement
{
    public class DeviceInfoSetFilter
    {
        internal DeviceInfoSetClassSupport DeviceSetupSupport
        {
            get;
            private set;
        }

        internal DeviceInfoSetClassSupport DeviceInterfaceSupport
        {
            get;
            private set;
        }

        public Guid ClassGuid
        {
            get;
            set;
        }

        public String Enumerator
        {
            get;
            set;
        }

        public SafeHandle Parent
        {
            get;
            set;
        }

        /// <summary>The window handle of Parent, or zero when there is none.</summary>
        internal IntPtr ParentWindow
        {
            get { return Parent == null ? IntPtr.Zero : Parent.DangerousGetHandle(); }
        }

        internal DIGCF Flags
        {
            get;
            set;
        }

        internal DeviceInfoSetFilter(Guid classId, String enumerator, SafeHandle parent, DIGCF flags)
        {
            ClassGuid = classId;
            Enumerator = enumerator;
            Parent = parent;
            Flags = flags;

            // Both support values are computed once, from the constructor arguments. Reassigning
            // ClassGuid or Flags afterwards does not recompute them.
            DeviceInterfaceSupport = GetDeviceInterfaceSupport(classId, flags);
            DeviceSetupSupport = GetSetupClassSupport(classId, flags);
        }

        public DeviceInfoSetFilter(String enumerator)
            : this(Guid.Empty, enumerator, null, DIGCF.Present | DIGCF.AllClasses)
        {
        }

        internal DeviceInfoSetFilter(String enumerator, DIGCF flags)
            : this(Guid.Empty, enumerator, null, flags)
        {
        }

        public DeviceInfoSetFilter(Guid interfaceClassId)
            : this(interfaceClassId, null, null, DIGCF.Present | DIGCF.DeviceInterface)
        {
        }

        internal DeviceInfoSetFilter(Guid classId, DIGCF flags)
            : this(classId, null, null, flags)
        {
        }

        /// <summary>
        /// With DeviceInterface set, an empty GUID gives Enumerated and any other GUID gives
        /// Specific. Without that flag the result is NotSpecified. For example, the Guid
        /// constructor passes Present|DeviceInterface with a real interface GUID, which yields
        /// Specific.
        /// </summary>
        private static DeviceInfoSetClassSupport GetDeviceInterfaceSupport(Guid classGuid, DIGCF flags)
        {
            DeviceInfoSetClassSupport ret;

            if ((flags & DIGCF.DeviceInterface) == DIGCF.DeviceInterface)
            {
                ret = (classGuid == Guid.Empty) ? DeviceInfoSetClassSupport.Enumerated : DeviceInfoSetClassSupport.Specific;
            }
            else
            {
                ret = DeviceInfoSetClassSupport.NotSpecified;
            }

            return ret;
        }

        /// <summary>
        /// AllClasses takes precedence: an empty GUID gives Enumerated and any other GUID gives
        /// Specific. Without AllClasses, a non-empty GUID counts as Specific only when
        /// DeviceInterface is absent. For example, the enumerator constructor passes Guid.Empty
        /// with AllClasses, which gives Enumerated here and NotSpecified for interface support.
        /// </summary>
        private static DeviceInfoSetClassSupport GetSetupClassSupport(Guid classGuid, DIGCF flags)
        {
            DeviceInfoSetClassSupport ret;

            if ((flags & DIGCF.AllClasses) == DIGCF.AllClasses)
            {
                ret = (classGuid == Guid.Empty) ? DeviceInfoSetClassSupport.Enumerated : DeviceInfoSetClassSupport.Specific;
            }
            else
            {
                if ((flags & DIGCF.DeviceInterface) != DIGCF.DeviceInterface && (classGuid != Guid.Empty))
                {
                    ret = DeviceInfoSetClassSupport.Specific;
                }
                else
                {
                    ret = DeviceInfoSetClassSupport.NotSpecified;
                }
            }

            return ret;
        }
    }
}
