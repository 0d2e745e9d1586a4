using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow.Interfaces
{
    /// <summary>
    /// Exposes controls for camera hardware properties. Camera hardware properties control 
    /// digital cameras, which are treated as virtual devices in the DirectShow architecture. 
    /// The camera's properties control features such as the focus motor or the aperture 
    /// control on the physical device. Implement the IAMCameraControl interface if you are 
    /// developing a camera driver, for example. The interface is defined in the 
    /// Strmif.h header file.
    /// </summary>
    [ComImport, ComVisible(true),
    Guid("C6E13370-30AC-11d0-A18C-00A0C9118956"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IAMCameraControl
    {
        /// <summary>
        /// Retrieves the range, default, and step values for a specified 
        /// camera control property.
        /// </summary>
        /// <param name="property">Specifies which setting (CameraControlProperty) to query for.</param>
        /// <param name="pMin">Receives the minimum value for the setting.</param>
        /// <param name="pMax">Receives the maximum value for the setting.</param>
        /// <param name="pSteppingDelta">Receives the step size for the setting.</param>
        /// <param name="pDefault">Receives the default value for the setting.</param>
        /// <param name="flags">
        /// Receives a bitwise combination of <see cref="CameraControlFlags"/> values.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetRange([In] CameraControlProperty property, out int pMin, out int pMax, out int pSteppingDelta, out int pDefault, out CameraControlFlags flags);

        /// <summary>
        /// Sets the value of a specified camera control property.
        /// </summary>
        /// <param name="property">
        /// Specifies which setting to change. See the CameraControlProperty enumeration.
        /// </param>
        /// <param name="lValue">
        /// Specifies the new value for the setting. For the range of valid values, 
        /// call the IAMCameraControl::GetRange method.
        /// </param>
        /// <param name="flags">
        /// A <see cref="CameraControlFlags"/> value that specifies whether the property is automatic.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Set([In] CameraControlProperty property, [In] int lValue, [In] CameraControlFlags flags);

        /// <summary>
        /// Retrieves the current value for a specified camera control property.
        /// </summary>
        /// <param name="property">
        /// Specifies which setting to query for. See the CameraControlProperty enumeration.
        /// </param>
        /// <param name="lValue">Receives the current value of the setting.</param>
        /// <param name="flags">
        /// Receives a bitwise combination of <see cref="CameraControlFlags"/> values.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Get([In] CameraControlProperty property, out int lValue, out CameraControlFlags flags);
    }
}
