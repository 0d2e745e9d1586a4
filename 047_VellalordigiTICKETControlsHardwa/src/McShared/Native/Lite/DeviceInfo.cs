namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Describes the capabilities of the barcode imager.
    /// </summary>
    internal class DeviceInfo
    {
        #region Properties
        /// <summary>
        /// Gets the <see cref="DOCCAP_VERSION"/> of the <see cref="DeviceInfo"/>.
        /// </summary>
        /// <value>The <see cref="DOCCAP_VERSION"/> of the <see cref="DeviceInfo"/>.</value>
        public DOCCAP_VERSION DocumentCapture { get; private set; }

        /// <summary>
        /// Gets the <see cref="DPMCAPABLE"/>  of the <see cref="DeviceInfo"/>.
        /// </summary>
        /// <value>The <see cref="DPMCAPABLE"/>  of the <see cref="DeviceInfo"/>.</value>
        public DPMCAPABLE DpmCapable { get; private set; }

        /// <summary>
        /// Gets the maximum <see cref="Rectangle"/> of the <see cref="DeviceInfo"/> decoder.
        /// </summary>
        /// <value>The maximum <see cref="Rectangle"/> of the <see cref="DeviceInfo"/> decoder.</value>
        public Rectangle ImageDecoderMaxRect { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is adaptive scanning supported] [the specified source].
        /// </summary>
        /// <value><c>true</c> if [is adaptive scanning supported] [the specified source]; otherwise, <c>false</c>.</value>
        public bool IsAdaptiveScanningSupported { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is aim mode supported] [the specified source].
        /// </summary>
        /// <value><c>true</c> if [is aim mode supported] [the specified source]; otherwise, <c>false</c>.</value>
        public bool IsAimModeSupported { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is direction supported] [the specified source].
        /// </summary>
        /// <value><c>true</c> if [is direction supported] [the specified source]; otherwise, <c>false</c>.</value>
        public bool IsDirectionSupported { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is feedback supported] [the specified source].
        /// </summary>
        /// <value><c>true</c> if [is feedback supported] [the specified source]; otherwise, <c>false</c>.</value>
        public bool IsFeedbackSupported { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is viewfinder supported] [the specified source].
        /// </summary>
        /// <value><c>true</c> if [is viewfinder supported] [the specified source]; otherwise, <c>false</c>.</value>
        public bool IsViewfinderSupported { get; private set; }

        /// <summary>
        /// Gets the supported beam widths by the <see cref="DeviceInfo"/>.
        /// </summary>
        /// <value>The supported beam widths by the <see cref="DeviceInfo"/>.</value>
        public BEAM_WIDTH SupportedBeamWidths { get; private set; }

        /// <summary>
        /// Gets the supported <see cref="ImageFormat"/>  by the <see cref="DeviceInfo"/>.
        /// </summary>
        /// <value>The supported <see cref="ImageFormat"/>  by the <see cref="DeviceInfo"/>.</value>
        public ImageFormat SupportedImageFormats { get; private set; }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// The constructor fills every capability from one native query on the given barcode
        /// handle.
        /// </summary>
        internal DeviceInfo(IntPtr barcodeHandle)
        {
            // The rectangle is set before the native call, which also receives this instance.
            this.ImageDecoderMaxRect = new Rectangle();
            DEVICE_INFO pDeviceInfo = PInvokes.GetDeviceInfo(barcodeHandle, this);
            this.SupportedBeamWidths = pDeviceInfo.SupportedBeamWidths;
            // The native fields are numeric flags: any nonzero value maps to true.
            this.IsAimModeSupported = Convert.ToBoolean(pDeviceInfo.AimMode);
            this.IsDirectionSupported = Convert.ToBoolean(pDeviceInfo.Direction);
            this.IsFeedbackSupported = Convert.ToBoolean(pDeviceInfo.Feedback);
            this.SupportedImageFormats = pDeviceInfo.SupportedImageFormats;
            // The native rectangle is converted to a System.Drawing Rectangle through an explicit
            // cast.
            this.ImageDecoderMaxRect = (Rectangle)pDeviceInfo.MaxImageRect;
            this.DpmCapable = pDeviceInfo.DPMCapable;
            this.IsViewfinderSupported = Convert.ToBoolean(pDeviceInfo.Viewfinder);
            this.IsAdaptiveScanningSupported = Convert.ToBoolean(pDeviceInfo.AdaptiveScanning);
            this.DocumentCapture = pDeviceInfo.DocumentCapture;
        }
        #endregion Constructor
    }
}
