using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;

namespace System.Native.DirectShow
{
    /// <summary>
    /// The ICaptureGraphBuilder2 interface implements methods for building and controlling 
    /// capture graphs.
    /// <para>Under Windows CE your PDA must be DirectShow compliant for this interface to be used.</para>
    /// </summary>
    [ComImport, ComVisible(true),
    Guid("93E5A4E0-2D50-11d2-ABFA-00A0C9C6E38D"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaptureGraphBuilder2
    {
        /// <summary>
        /// Specifies a filter graph via an IGraphBuilder interface. 
        /// Call this method before making any method calls.
        /// </summary>
        /// <param name="graphBuilder">
        /// Pointer to the <see cref="IGraphBuilder"/> interface.
        /// The IGraphBuilder interface provides access to the filter graph.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetFiltergraph(
            [In] IGraphBuilder graphBuilder);

        /// <summary>
        /// Gets a pointer to the current filter graph, if one is set.
        /// </summary>
        /// <param name="graphBuilder">
        /// Pointer to an <see cref="IGraphBuilder"/> interface.
        /// The IGraphBuilder interface provides access to the filter graph.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetFiltergraph(
            out IGraphBuilder graphBuilder);

        /// <summary>
        /// Creates a file-sink filter and sets its file name.
        /// </summary>
        /// <param name="type">
        /// Category of media stream. Note that there are both MEDIATYPE_Stream and 
        /// MEDIATYPE_NULL enumeration values that have the same integer value. 
        /// </param>
        /// <param name="fileName">File name.</param>
        /// <param name="baseFilter">
        /// Receives a pointer to the new filter's <see cref="IBaseFilter"/> interface, 
        /// or null on failure.
        /// </param>
        /// <param name="fileSinkFilter">
        /// Pointer to a <see cref="IFileSinkFilter"/> interface on the file-sink filter. 
        /// If this parameter is NULL, then no filter is created.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetOutputFileName(
            [In] DsGuid type,
            [In, MarshalAs(UnmanagedType.LPWStr)]string fileName,
            out IBaseFilter baseFilter,
            out IFileSinkFilter fileSinkFilter);

        /// <summary>
        /// Finds an interface on a filter in a graph.
        /// </summary>
        /// <param name="category">
        /// Search category: PIN_CATEGORY_CAPTURE, 
        /// PIN_CATEGORY_PREVIEW, PIN_CATEGORY_STILL, PIN_CATEGORY_VIDEOPORT, or a custom category.
        /// </param>
        /// <param name="type">
        /// Media type to match. Can be a major type or a subtype, or a combination. 
        /// Use a pointer to Guid.Empty to match any media type.
        /// </param>
        /// <param name="baseFilter">
        /// Pointer to the IBaseFilter interface of a filter to search. The search 
        /// includes all of the filter's pins.
        /// </param>
        /// <param name="interfaceID">Identifier of the interface to retrieve.</param>
        /// <param name="retInterface">
        /// Receives the interface pointer, or null if the filter does not expose the interface.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int FindInterface(
            [In] DsGuid category,
            [In] DsGuid type,
            [In] IBaseFilter baseFilter,
            [In] ref Guid interfaceID,
            [MarshalAs(UnmanagedType.IUnknown)] out object retInterface);

        /// <summary>
        /// Searches for a compression filter and adds it to the filter graph, if necessary.
        /// </summary>
        /// <param name="category">Category of media stream.</param>
        /// <param name="mediaType">The media format type to intercept.</param>
        /// <param name="source">
        /// The source filter, which can be specified as one of the following types:
        /// <list type="bullet">
        /// <item>Null. Connect from the most recently added filter to the intermediate filters.</item>
        /// <item>Filter pointer. Connect from the output pin of the specified filter.</item>
        /// <item>
        /// Output pin. Connect to the specified pin. You can query the pin for its owning filter.
        /// </item>
        /// </list>
        /// </param>
        /// <param name="compressor">Specifies a compression filter to add.</param>
        /// <param name="renderer">Specifies a renderer filter to add.</param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int RenderStream(
            [In] DsGuid category,
            [In] DsGuid mediaType,
            [In, MarshalAs(UnmanagedType.IUnknown)] object source,
            [In] IBaseFilter compressor,
            [In] IBaseFilter renderer);

        /// <summary>
        /// Searches for an output pin that has the specified category and media type. 
        /// If no matching pin is found, the method returns an error. If more than one matching pin 
        /// is found, the method returns the first one found.
        /// </summary>
        /// <param name="category">Category of media stream.</param>
        /// <param name="mediaType">The media format type to search for.</param>
        /// <param name="filter">Pointer to the IBaseFilter interface of the filter to search.</param>
        /// <param name="start">Starting point of the file.</param>
        /// <param name="stop">Ending point of the file.</param>
        /// <param name="startCookie">
        /// Controls whether to start only one of the streams on this filter. If 
        /// this parameter is null, the method starts all the pins specified by the first two parameters.
        /// </param>
        /// <param name="stopCookie">
        /// Controls whether to stop only one of the streams on this filter. If 
        /// this parameter is null, the method stops all the pins specified by the first two parameters.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int ControlStream(
            [In] DsGuid category,
            [In] DsGuid mediaType,
            [In] IBaseFilter filter,
            [In] DsLong start,
            [In] DsLong stop,
            [In] short startCookie,
            [In] short stopCookie);

        /// <summary>
        /// Preallocates disk space for capturing media files.
        /// </summary>
        /// <param name="fileName">The name of the file to pre-allocate.</param>
        /// <param name="size">
        /// The number of kilobytes to allocate for the media content. 
        /// Note: Kilobytes represent one thousand bytes.
        /// </param>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int AllocCapFile(
            [In, MarshalAs(UnmanagedType.LPWStr)]string fileName,
            [In] long size);

        /// <summary>
        /// Copies a range of media samples from one file to another. The method displays an 
        /// animated progress indicator and can display a balloon notification if a running 
        /// application has disabled user input.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int CopyCaptureFile(
            [In, MarshalAs(UnmanagedType.LPWStr)]string oldFileName,
            [In, MarshalAs(UnmanagedType.LPWStr)]string newFileName,
            [In, MarshalAs(UnmanagedType.Bool)]bool allowEscAbort,
            [In] IntPtr callback);

        /// <summary>
        /// Returns the first pin on a filter that matches the criteria. 
        /// The search category and media type should be from the same interface.
        /// </summary>
        /// <param name="source">The source (interface) to start searching on.</param>
        /// <param name="pinDirection">The direction of the pin for the search.</param>
        /// <param name="category">
        /// The search category. This parameter can be one of the following values: 
        /// PIN_CATEGORY_CAPTURE, PIN_CATEGORY_PREVIEW, PIN_CATEGORY_STILL, PIN_CATEGORY_VIDEOPORT, 
        /// or a list of custom categories.
        /// </param>
        /// <param name="mediaType">The media type to match.</param>
        /// <param name="unconnected">Whether only an unconnected pin is returned.</param>
        /// <param name="index">The index of the stream.</param>
        /// <param name="pin">Address of a pointer that receives an the pin.</param>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int FindPin(
            [In, MarshalAs(UnmanagedType.IUnknown)] object source,
            [In] PIN_DIRECTION pinDirection,
            [In] DsGuid category,
            [In] DsGuid mediaType,
            [In, MarshalAs(UnmanagedType.Bool)]bool unconnected,
            [In] int index,
            out IPin pin);
    }
}
