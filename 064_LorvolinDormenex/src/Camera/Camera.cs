/*
 * Declares the camera enums: combinable image and video format flags, the lifecycle state,
 * adjustable image properties, orientation, lens location and focus mode. It also keeps a region
 * of older types marked obsolete.
 */
using System;

namespace Lorvolin.Dormenex.Camera
{
    /// <summary>
    /// The values are powers of two, so formats combine with bitwise OR. For example, Jpeg | Png is
    /// 5, and testing a combined value with &amp; 4 picks out Png.
    /// </summary>
    [Flags]
    public enum ImageFormats
    {
        None = 0,
        Jpeg = 1,
        Bmp = 2,
        Png = 4,
        Gif = 8,
    }

    /// <summary>
    /// Same flag scheme: Avi | H264 gives 5, and None (0) means no format.
    /// </summary>
    [Flags]
    public enum VideoFormats
    {
        None = 0,
        Avi = 1,
        H263 = 2,
        H264 = 4,
        Mpeg4 = 8,
    }

    /// <summary>
    /// The members have no explicit numbers, so they take 0 to 5 in declaration order. Reordering
    /// them changes their numbers.
    /// </summary>
    public enum CameraState
    {
        CAMERASTATE_UNINITIALIZED,
        CAMERASTATE_INITIALIZED,
        CAMERASTATE_STARTED,
        CAMERASTATE_PAUSED,
        CAMERASTATE_ENDED,
        CAMERASTATE_ERROR,
    }

    public enum ImageProperty
    {
        Brightness,
        Hue,
        Contrast,
        Saturation,
        Sharpness,
        Gamma,
        Gain,
    }

    /// <summary>
    /// Sixteen names share eight numbers (0 to 7). For example, ROTATE180_FLIPXY and
    /// ROTATENONE_FLIPNONE are both 0, and ROTATE180_FLIPNONE equals ROTATENONE_FLIPXY at 2.
    /// ToString or a switch on such a value cannot tell the aliases apart, so compare numeric
    /// values.
    /// </summary>
    public enum Orientation
    {
        ORIENTATION_ROTATE180_FLIPNONE = 2,
        ORIENTATION_ROTATE180_FLIPX = 6,
        ORIENTATION_ROTATE180_FLIPXY = 0,
        ORIENTATION_ROTATE180_FLIPY = 4,
        ORIENTATION_ROTATE270_FLIPNONE = 3,
        ORIENTATION_ROTATE270_FLIPX = 7,
        ORIENTATION_ROTATE270_FLIPXY = 1,
        ORIENTATION_ROTATE270_FLIPY = 5,
        ORIENTATION_ROTATE90_FLIPNONE = 1,
        ORIENTATION_ROTATE90_FLIPX = 5,
        ORIENTATION_ROTATE90_FLIPXY = 3,
        ORIENTATION_ROTATE90_FLIPY = 7,
        ORIENTATION_ROTATENONE_FLIPNONE = 0,
        ORIENTATION_ROTATENONE_FLIPX = 4,
        ORIENTATION_ROTATENONE_FLIPXY = 2,
        ORIENTATION_ROTATENONE_FLIPY = 6,
    }

    public enum Location
    {
        LOCATION_FRONT = 0,
        LOCATION_REAR = 1,
        LOCATION_UNKNOWN = 2,
    }

    public enum Focus
    {
        Auto,
        Near,
        Far,
    }

#region //Obsolete
	/// <summary>
	/// The Obsolete attribute is not given the error flag, so code that uses these types still
	/// compiles, with a warning only.
	/// </summary>
	[Obsolete("")]
    public enum VideoFormat
    {
        AVI,
        H263,
        H264,
        MPEG4,
    }

	[Obsolete("")]
    public enum ImageFormat
    {
        JPEG,
        BMP,
        PNG,
        GIF,
    }

	[Obsolete("")]
    public enum CameraOrientation
    {
        Normal,
        FlipX,
        FlipY,
        FlipXY,
        Rotate90,
        Rotate180,
        Rotate270
    }

	[Obsolete("")]
    public enum FocusDistance
    {
        Auto,
        Near,
        Far,
    }

	[Obsolete("")]
    public struct MinMax
    {
        public long Min;
        public long Max;
    }
#endregion // Obsolete

#region //DotNET CameraDevice
    /// <summary>
    /// Only NoDevice is numbered; Front, Rear and FrontRear follow as 1, 2 and 3.
    /// </summary>
    [Obsolete("")]
    public enum CameraCapabilty
    {
        NoDevice = 0,
        Front,
        Rear,
        FrontRear,
    }

    [Obsolete("")]
    public enum ZoomLevel
    {
        Zoom_x1_0 = 0,
        Zoom_x1_5,
        Zoom_x2_0,
        Zoom_x2_5,
    }

    [Obsolete("")]
    public enum CameraViewState
    {
        Stop = 0,
        Pause,
        Resume
    }

    [Obsolete("")]
    public struct CameraDevice
    {
        public string Name;
        public string PathID;
    }
#endregion//DotNET CameraDevice
}
