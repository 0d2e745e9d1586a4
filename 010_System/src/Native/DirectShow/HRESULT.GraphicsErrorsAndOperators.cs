using System.Runtime.InteropServices;
using System;

namespace System.Native.DirectShow
{
    public partial class HRESULT
        : IComparable, IEquatable<HRESULT>
    {
        #region Graphics Errors

        /// <summary>
        /// Supplied VidPN target subset type is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_VIDPN_TARGET_SUBSET_TYPE { get { return (HRESULT)0xC026232F; } }

        /// <summary>
        /// Resources are not related.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_RESOURCES_NOT_RELATED { get { return (HRESULT)0xC0262330; } }

        /// <summary>
        /// The supplied VidPN source has already been acquired from another VidPN presenter target pair.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_SOURCE_ID_MUST_BE_UNIQUE { get { return (HRESULT)0xC0262331; } }

        /// <summary>
        /// The supplied VidPN target has already been acquired from another VidPN source presenter pair.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_TARGET_ID_MUST_BE_UNIQUE { get { return (HRESULT)0xC0262332; } }

        /// <summary>
        /// No more available VidPN target.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_NO_AVAILABLE_VIDPN_TARGET { get { return (HRESULT)0xC0262333; } }

        /// <summary>
        /// WDDM tried to communicate a monitor source set to the display adapter driver, but a VidPN target monitor association with a monitor source could not be found.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MONITOR_COULD_NOT_BE_ASSOCIATED_WITH_ADAPTER { get { return (HRESULT)0xC0262334; } }

        /// <summary>
        /// No VidPN manager has been created.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_NO_VIDPNMGR { get { return (HRESULT)0xC0262335; } }

        /// <summary>
        /// No VidPN presenter path is active.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_NO_ACTIVE_VIDPN { get { return (HRESULT)0xC0262336; } }

        /// <summary>
        /// The supplied VidPN topology is stale. Must use the most current version of the topology.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_STALE_VIDPN_TOPOLOGY { get { return (HRESULT)0xC0262337; } }

        /// <summary>
        /// No monitor is connected on the VidPN target.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MONITOR_NOT_CONNECTED { get { return (HRESULT)0xC0262338; } }

        /// <summary>
        /// The supplied VidPN source is not in the current topology. 
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_SOURCE_NOT_IN_TOPOLOGY { get { return (HRESULT)0xC0262339; } }

        /// <summary>
        /// The specified primary surface size is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_PRIMARYSURFACE_SIZE { get { return (HRESULT)0xC026233A; } }

        /// <summary>
        /// The specified visible region size is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_VISIBLEREGION_SIZE { get { return (HRESULT)0xC026233B; } }

        /// <summary>
        /// The specified stride is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_STRIDE { get { return (HRESULT)0xC026233C; } }

        /// <summary>
        /// The specified pixel format is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_PIXELFORMAT { get { return (HRESULT)0xC026233D; } }

        /// <summary>
        /// The specified color basis is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_COLORBASIS { get { return (HRESULT)0xC026233E; } }

        /// <summary>
        /// The specified pixel value access mode is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_PIXELVALUEACCESSMODE { get { return (HRESULT)0xC026233F; } }

        /// <summary>
        /// The specified target is not part of the specified VidPN topology.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_TARGET_NOT_IN_TOPOLOGY { get { return (HRESULT)0xC0262340; } }

        /// <summary>
        /// The display mode management support feature is not available.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_NO_DISPLAY_MODE_MANAGEMENT_SUPPORT { get { return (HRESULT)0xC0262341; } }

        /// <summary>
        /// The specified VidPN source is already owned by a DOD or DDA accessor, and cannot be used until it is relinquished.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_VIDPN_SOURCE_IN_USE { get { return (HRESULT)0xC0262342; } }

        /// <summary>
        /// The specified VidPN is active and cannot be accessed.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_CANT_ACCESS_ACTIVE_VIDPN { get { return (HRESULT)0xC0262343; } }

        /// <summary>
        /// The specified VidPN presentation path importance ordinal is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_PATH_IMPORTANCE_ORDINAL { get { return (HRESULT)0xC0262344; } }

        /// <summary>
        /// The specified VidPN presentation path content geometry transformation is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_PATH_CONTENT_GEOMETRY_TRANSFORMATION { get { return (HRESULT)0xC0262345; } }

        /// <summary>
        /// The specified content geometry transformation is not supported on the respective presentation path.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_PATH_CONTENT_GEOMETRY_TRANSFORMATION_NOT_SUPPORTED { get { return (HRESULT)0xC0262346; } }

        /// <summary>
        /// The specified gamma ramp is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_GAMMA_RAMP { get { return (HRESULT)0xC0262347; } }

        /// <summary>
        /// The specified gamma ramp is not supported on this driver, target or topology. 
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_GAMMA_RAMP_NOT_SUPPORTED { get { return (HRESULT)0xC0262348; } }

        /// <summary>
        /// Multi-sampling is not supported for the presentation path by the adapter.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MULTISAMPLING_NOT_SUPPORTED { get { return (HRESULT)0xC0262349; } }

        /// <summary>
        /// The specified mode is not in the specified mode set.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MODE_NOT_IN_MODESET { get { return (HRESULT)0xC026234A; } }

        /// <summary>
        /// The specified topology recommendation reason is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_VIDPN_TOPOLOGY_RECOMMENDATION_REASON { get { return (HRESULT)0xC026234D; } }

        /// <summary>
        /// The specified path content type is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_PATH_CONTENT_TYPE { get { return (HRESULT)0xC026234E; } }

        /// <summary>
        /// The specified copy protection type is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_COPYPROTECTION_TYPE { get { return (HRESULT)0xC026234F; } }

        /// <summary>
        /// Only one unassigned mode set can exist at any one time for a particular VidPN source or target.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_UNASSIGNED_MODESET_ALREADY_EXISTS { get { return (HRESULT)0xC0262350; } }

        /// <summary>
        /// The specified scan line ordering type is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_SCANLINE_ORDERING { get { return (HRESULT)0xC0262352; } }

        /// <summary>
        /// The topology changes are not allowed for the requested VidPN topology update.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_TOPOLOGY_CHANGES_NOT_ALLOWED { get { return (HRESULT)0xC0262353; } }

        /// <summary>
        /// All importance ordinals are already used in the specified topology.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_NO_AVAILABLE_IMPORTANCE_ORDINALS { get { return (HRESULT)0xC0262354; } }

        /// <summary>
        /// The specified primary surface has a different private format attribute than the current primary surface.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INCOMPATIBLE_PRIVATE_FORMAT { get { return (HRESULT)0xC0262355; } }

        /// <summary>
        /// The specified mode pruning algorithm is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INVALID_MODE_PRUNING_ALGORITHM { get { return (HRESULT)0xC0262356; } }

        /// <summary>
        /// The specified child device is already connected.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_SPECIFIED_CHILD_ALREADY_CONNECTED { get { return (HRESULT)0xC0262400; } }

        /// <summary>
        /// The child descriptor is not supported.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_CHILD_DESCRIPTOR_NOT_SUPPORTED { get { return (HRESULT)0xC0262401; } }

        /// <summary>
        /// The adapter is not a linked adapter.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_NOT_A_LINKED_ADAPTER { get { return (HRESULT)0xC0262430; } }

        /// <summary>
        /// The leading adapter in a linked configuration is uninitialized.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_LEADLINK_NOT_ENUMERATED { get { return (HRESULT)0xC0262431; } }

        /// <summary>
        /// LeadlinkAdapter or one or more of the ChainLinkAdapters in a linked configuration is uninitialized.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_CHAINLINKS_NOT_ENUMERATED { get { return (HRESULT)0xC0262432; } }

        /// <summary>
        /// The chain of linked adapters is not ready to start because all of the adapters have not been initialized.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_ADAPTER_CHAIN_NOT_READY { get { return (HRESULT)0xC0262433; } }

        /// <summary>
        /// The chain link adapters have not started.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_CHAINLINKS_NOT_STARTED { get { return (HRESULT)0xC0262434; } }

        /// <summary>
        /// One or more of the adapters in the topology has not been transitioned to the powered on state.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_CHAINLINKS_NOT_POWERED_ON { get { return (HRESULT)0xC0262435; } }

        /// <summary>
        /// The adapter link was found to be in an inconsistent state. Not all adapters are in an expected PNP/power state.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_INCONSISTENT_DEVICE_LINK_STATE { get { return (HRESULT)0xC0262436; } }

        /// <summary>
        /// The driver trying to start is not the same as the driver for the posted display adapter.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_NOT_POST_DEVICE_DRIVER { get { return (HRESULT)0xC0262438; } }

        /// <summary>
        /// to 293 have no summaries. This group of codes covers the output protection, protected
        /// video path and I2C interfaces.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_OPM_NOT_SUPPORTED { get { return (HRESULT)0xC0262500; } }

        public static HRESULT ERROR_GRAPHICS_COPP_NOT_SUPPORTED { get { return (HRESULT)0xC0262501; } }

        public static HRESULT ERROR_GRAPHICS_UAB_NOT_SUPPORTED { get { return (HRESULT)0xC0262502; } }

        public static HRESULT ERROR_GRAPHICS_OPM_INVALID_ENCRYPTED_PARAMETERS { get { return (HRESULT)0xC0262503; } }

        public static HRESULT ERROR_GRAPHICS_OPM_PARAMETER_ARRAY_TOO_SMALL { get { return (HRESULT)0xC0262504; } }

        public static HRESULT ERROR_GRAPHICS_OPM_NO_VIDEO_OUTPUTS_EXIST { get { return (HRESULT)0xC0262505; } }

        public static HRESULT ERROR_GRAPHICS_PVP_NO_DISPLAY_DEVICE_CORRESPONDS_TO_NAME { get { return (HRESULT)0xC0262506; } }

        public static HRESULT ERROR_GRAPHICS_PVP_DISPLAY_DEVICE_NOT_ATTACHED_TO_DESKTOP { get { return (HRESULT)0xC0262507; } }

        public static HRESULT ERROR_GRAPHICS_PVP_MIRRORING_DEVICES_NOT_SUPPORTED { get { return (HRESULT)0xC0262508; } }

        public static HRESULT ERROR_GRAPHICS_OPM_INVALID_POINTER { get { return (HRESULT)0xC026250A; } }

        public static HRESULT ERROR_GRAPHICS_OPM_INTERNAL_ERROR { get { return (HRESULT)0xC026250B; } }

        public static HRESULT ERROR_GRAPHICS_OPM_INVALID_HANDLE { get { return (HRESULT)0xC026250C; } }

        public static HRESULT ERROR_GRAPHICS_PVP_NO_MONITORS_CORRESPOND_TO_DISPLAY_DEVICE { get { return (HRESULT)0xC026250D; } }

        public static HRESULT ERROR_GRAPHICS_PVP_INVALID_CERTIFICATE_LENGTH { get { return (HRESULT)0xC026250E; } }

        public static HRESULT ERROR_GRAPHICS_OPM_SPANNING_MODE_ENABLED { get { return (HRESULT)0xC026250F; } }

        public static HRESULT ERROR_GRAPHICS_OPM_THEATER_MODE_ENABLED { get { return (HRESULT)0xC0262510; } }

        public static HRESULT ERROR_GRAPHICS_PVP_HFS_FAILED { get { return (HRESULT)0xC0262511; } }

        public static HRESULT ERROR_GRAPHICS_OPM_INVALID_SRM { get { return (HRESULT)0xC0262512; } }

        public static HRESULT ERROR_GRAPHICS_OPM_OUTPUT_DOES_NOT_SUPPORT_HDCP { get { return (HRESULT)0xC0262513; } }

        public static HRESULT ERROR_GRAPHICS_OPM_OUTPUT_DOES_NOT_SUPPORT_ACP { get { return (HRESULT)0xC0262514; } }

        public static HRESULT ERROR_GRAPHICS_OPM_OUTPUT_DOES_NOT_SUPPORT_CGMSA { get { return (HRESULT)0xC0262515; } }

        public static HRESULT ERROR_GRAPHICS_OPM_HDCP_SRM_NEVER_SET { get { return (HRESULT)0xC0262516; } }

        public static HRESULT ERROR_GRAPHICS_OPM_RESOLUTION_TOO_HIGH { get { return (HRESULT)0xC0262517; } }

        public static HRESULT ERROR_GRAPHICS_OPM_ALL_HDCP_HARDWARE_ALREADY_IN_USE { get { return (HRESULT)0xC0262518; } }

        public static HRESULT ERROR_GRAPHICS_OPM_VIDEO_OUTPUT_NO_LONGER_EXISTS { get { return (HRESULT)0xC0262519; } }

        public static HRESULT ERROR_GRAPHICS_OPM_SESSION_TYPE_CHANGE_IN_PROGRESS { get { return (HRESULT)0xC026251A; } }

        public static HRESULT ERROR_GRAPHICS_I2C_NOT_SUPPORTED { get { return (HRESULT)0xC0262580; } }

        public static HRESULT ERROR_GRAPHICS_I2C_DEVICE_DOES_NOT_EXIST { get { return (HRESULT)0xC0262581; } }

        public static HRESULT ERROR_GRAPHICS_I2C_ERROR_TRANSMITTING_DATA { get { return (HRESULT)0xC0262582; } }

        public static HRESULT ERROR_GRAPHICS_I2C_ERROR_RECEIVING_DATA { get { return (HRESULT)0xC0262583; } }

        /// <summary>
        /// The virtual control panel (VCP) is not supported.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_DDCCI_VCP_NOT_SUPPORTED { get { return (HRESULT)0xC0262584; } }

        /// <summary>
        /// The DDC/CI data is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_DDCCI_INVALID_DATA { get { return (HRESULT)0xC0262585; } }

        /// <summary>
        /// The monitor did not provide an accurate display timing status byte.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_DDCCI_MONITOR_RETURNED_INVALID_TIMING_STATUS_BYTE { get { return (HRESULT)0xC0262586; } }

        /// <summary>
        /// The monitor capability string syntax is not valid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MCA_INVALID_CAPABILITIES_STRING { get { return (HRESULT)0xC0262587; } }

        /// <summary>
        /// The internal Monitor Configuration API (MCA) code reached an unexpected state.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MCA_INTERNAL_ERROR { get { return (HRESULT)0xC0262588; } }

        /// <summary>
        /// The monitor returned an invalid Display Data Channel (DDC) command sequence.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_DDCCI_INVALID_MESSAGE_COMMAND { get { return (HRESULT)0xC0262589; } }

        /// <summary>
        /// A DDC command sequence that was returned by the monitor is not valid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_DDCCI_INVALID_MESSAGE_LENGTH { get { return (HRESULT)0xC026258A; } }

        /// <summary>
        /// The monitor returned a message with invalid checksum.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_DDCCI_INVALID_MESSAGE_CHECKSUM { get { return (HRESULT)0xC026258B; } }

        /// <summary>
        /// The DDC monitor physical number is invalid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_PMEA_INVALID_MONITOR { get { return (HRESULT)0xC02625D6; } }

        /// <summary>
        /// The specified Direct3D device is not a valid physical monitor enumeration API (PMEA) Direct3D device.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_PMEA_INVALID_D3D_DEVICE { get { return (HRESULT)0xC02625D7; } }

        /// <summary>
        /// The DDC/CI current value is greater than the maximum value.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_DDCCI_CURRENT_CURRENT_VALUE_GREATER_THAN_MAXIMUM_VALUE { get { return (HRESULT)0xC02625D8; } }

        /// <summary>
        /// The MCCS version that is reported in the monitor capabilities string is not valid.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MCA_INVALID_VCP_VERSION { get { return (HRESULT)0xC02625D9; } }

        /// <summary>
        /// The monitor does not comply with the MCCS specification to which it claims compliance.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MCA_MONITOR_VIOLATES_MCCS_SPECIFICATION { get { return (HRESULT)0xC02625DA; } }

        /// <summary>
        /// The MCCS version in a monitor mode set does not match the MCCS version of a physical monitor.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MCA_MCCS_VERSION_MISMATCH { get { return (HRESULT)0xC02625DB; } }

        /// <summary>
        /// The MCCS version is not supported by Windows or the display driver.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MCA_UNSUPPORTED_MCCS_VERSION { get { return (HRESULT)0xC02625DC; } }

        /// <summary>
        /// The monitor returned an invalid technology type.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MCA_INVALID_TECHNOLOGY_TYPE_RETURNED { get { return (HRESULT)0xC02625DE; } }

        /// <summary>
        /// The monitor does not support this color temperature.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MCA_UNSUPPORTED_COLOR_TEMPERATURE { get { return (HRESULT)0xC02625DF; } }

        /// <summary>
        /// The only workstation that can currently run an adapter or target-based exclusive mode is the console workstation.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_ONLY_CONSOLE_SESSION_SUPPORTED { get { return (HRESULT)0xC02625E0; } }
        #endregion

        #region Object Overrides

        /// <summary>
        /// Two HRESULTs are equal when their wrapped codes match, even if they are different
        /// instances. A null argument or an object of another runtime type is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // An exact type check is used rather than "is", so a derived HRESULT never equals a
            // base one. This keeps Equals symmetric when a subclass overrides GetErrorText.
            if (obj.GetType() != GetType())
                return false;

            return Equals((HRESULT)obj);
        }

        /// <summary>
        /// The hash is the raw code itself, so equal codes hash alike, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return _Result;
        }

        /// <summary>
        /// If the failed, Throws a <see cref="System.Runtime.InteropServices.COMException"/>.
        /// </summary>
        public void Throw()
        {
            // A negative code is a failure. For codes of zero or above this does nothing, so
            // S_FALSE and other success codes never throw.
            if (!Succeeded)
            {
                // The framework maps known codes to specific exception types and falls back to
                // COMException for the rest.
                Marshal.ThrowExceptionForHR(_Result);
            }
        }

        /// <summary>
        /// Formats the code as eight lowercase hex digits plus any description, for example
        /// "0xc026232f ( text )". When no text is found, only the hex part is shown.
        /// </summary>
        public override string ToString()
        {
            var sMessage = GetErrorText();
            // GetErrorText returns an empty string when the lookup fails, so the brackets are
            // added only when there is real text.
            if (sMessage != "")
            {
                sMessage = String.Format(" ( {0} )", sMessage);
            }

            return String.Format("0x{0:x8}{1}", _Result, sMessage);
        }

        #endregion

        /// <summary>
        /// This handles nulls before calling Equals, so comparing against null never throws. Two
        /// null references count as equal.
        /// </summary>
        public static bool operator ==(HRESULT src, HRESULT dest)
        {
            if (ReferenceEquals(src, dest))
                return true;

            if (ReferenceEquals(src, null))
                return false;

            if (ReferenceEquals(dest, null))
                return false;

            return src.Equals(dest);
        }

        /// <summary>
        /// The constructor is private, so casting from int or uint is the only way to make an
        /// instance.
        /// </summary>
        public static explicit operator HRESULT(int hr)
        {
            return new HRESULT(hr);
        }

        /// <summary>
        /// Unchecked reinterpretation of the bits. For example, 0xC026232F becomes a negative int,
        /// so Succeeded is false for it.
        /// </summary>
        public static implicit operator HRESULT(uint hr)
        {
            return new HRESULT((int)hr);
        }

        private readonly int _Result;

        private HRESULT(int result)
        {
            _Result = result;
        }

        /// <summary>
        /// This lets an HRESULT be passed or compared wherever an int code is expected, such as
        /// Marshal.ThrowExceptionForHR.
        /// </summary>
        public static implicit operator int(HRESULT hr)
        {
            return hr._Result;
        }

        /// <summary>
        /// Defined through == so both operators follow the same null rules.
        /// </summary>
        public static bool operator !=(HRESULT src, HRESULT dest)
        {
            return !(src == dest);
        }

        #region IComparable Members

        /// <summary>
        /// Another HRESULT is compared by numeric code, so failures, being negative, sort before
        /// successes. Any other object is passed to Int32.CompareTo, which throws ArgumentException
        /// unless it is a boxed int or null. Null sorts first.
        /// </summary>
        public int CompareTo(object obj)
        {
            HRESULT result = obj as HRESULT;
            return result != null
                       ? _Result.CompareTo(result._Result)
                       : _Result.CompareTo(obj);
        }

        #endregion

        #region IEquatable<HRESULT> Members

        /// <summary>
        /// The null check goes through the overloaded !=, which handles null without recursing back
        /// into this method.
        /// </summary>
        public bool Equals(HRESULT other)
        {
            return other != null && other._Result == _Result;
        }

        #endregion

        /// <remarks>SUCCEEDED Macro
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa378137(v=vs.85).aspx
        /// </remarks>
        public bool Succeeded { get { return (_Result >= 0); } }

        /// <summary>
        /// Each read calls GetErrorText again, which allocates native memory and calls the media
        /// runtime, so cache the value when it is used repeatedly.
        /// </summary>
        public string Text { get { return GetErrorText(); } }

        /// <remarks>.NET 4.5
        /// Use RoGetErrorMessage to retrieve the error message string when you receive an HRESULT error from a Windows Runtime API. 
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/hh446494(v=vs.85).aspx
        /// 
        /// Remarks
        /// HRESULT is the extended version of the Win32 error to include sub-code and Facility information. 
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa378137(v=vs.85).aspx
        /// 
        /// FormatMessage()
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms679351(v=vs.85).aspx
        /// </remarks>
        [DllImport("quartz.dll", CharSet = CharSet.Auto)]
        private static extern uint AMGetErrorText(int hr, IntPtr pBuffer, uint maxLen);

        protected virtual string GetErrorText()
        {
            // Get Error Description
            var ErrorDescription = "";
            // This is the buffer size passed to AMGetErrorText as the maximum number of
            // characters. Text longer than that is cut short by the callee.
            const uint _length = 160;
            // The buffer is allocated before the try block and freed after the catch, so it is
            // released whether or not the lookup throws.
            var pErrorDescription = Marshal.AllocCoTaskMem((int)_length * sizeof(char));
            try
            {
                // A zero return means no text was written, so the description stays empty.
                if (AMGetErrorText(this, pErrorDescription, _length) != 0)
                {
                    // PtrToStringAuto reads Unicode text on NT-based Windows. This must match the
                    // character set the AMGetErrorText import uses, or the text comes out garbled.
                    ErrorDescription = Marshal.PtrToStringAuto(pErrorDescription);
                }
            }
            catch { }

            // Free Memory
            Marshal.FreeCoTaskMem(pErrorDescription);

            // Return
            return ErrorDescription;
        }

        /// <summary>
        /// Assert HRESULT Success. If not, throws an exception.
        /// </summary>
        public void Assert()
        {
            // Assert is the same operation as Throw under another name.
            Throw();
        }
    }
}
