/*
 * Extension methods over a capture graph builder that turn failing HRESULTs into Win32ExceptionCF
 * and wrap common graph steps: reading and replacing the filter graph, finding a filter's pin by
 * direction, category and media type, connecting a capture filter's still or preview video stream
 * to a downstream filter, and listing or setting the formats of a video output pin. Methods that
 * look up a pin themselves release it with Marshal.ReleaseComObject before returning, while GetPin
 * and TryFindPin hand their pin to the caller, who then owns its release.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace System.Native.DirectShow.Interfaces
{
	internal static class ICaptureGraphBuilder2Extends
    {
        public static IEnumerable<AM_MEDIA_TYPE> GetOutputMediaTypes(this ICaptureGraphBuilder2 device, IBaseFilter filter, Guid category)
        {
			List<AM_MEDIA_TYPE> mediaTypes = new List<AM_MEDIA_TYPE>();
			IPin pin;
			// FindPin with disconnected set to true and index 0 asks for the first unconnected
			// video output pin of the category. Any non-negative HRESULT counts as found, and on a
			// negative one the list comes back empty.
			if (device.FindPin(filter, PIN_DIRECTION.OUTPUT, category, DirectShowClassIds.MediaType.Video, true, 0, out pin) > -1)
			{
				// The media types are copied into the list before the pin is released.
				mediaTypes.AddRange(pin.EnumMediaTypes());
				Marshal.ReleaseComObject(pin);
			}
			return mediaTypes;
		}

        public static IGraphBuilder GetFilterGraph(this ICaptureGraphBuilder2 source)
        {
            IGraphBuilder retval;
            Int32 hresult = source.GetFiltergraph(out retval);
            if (hresult != 0) throw new Win32ExceptionCF(hresult);

            return retval;
        }

		public static bool TryFindPin(this ICaptureGraphBuilder2 source, IBaseFilter filter, PIN_DIRECTION direction, Guid categoty, Guid mediaType, Boolean disconnected, out IPin result)
		{
			Int32 hresult = source.FindPin(
				filter,
				direction,
				categoty,
				mediaType,
				disconnected,
				0,
				out result);
			// Reports success only when the HRESULT is exactly 0 and a pin came back, so a
			// positive success code yields false instead of an exception.
			return (hresult == 0) && result != null;
		}

        public static IPin GetPin(this ICaptureGraphBuilder2 source, IBaseFilter filter, PIN_DIRECTION direction, Guid categoty, Guid mediaType, Boolean disconnected)
        {
            IPin retval;
            Int32 hresult = source.FindPin(
                filter,
                direction,
                categoty,
                mediaType,
                disconnected,
                0,
                out retval);
            if (hresult != 0) throw new Win32ExceptionCF(hresult);

            return retval;
        }

        public static void SetFilterGraph(this ICaptureGraphBuilder2 source, IGraphBuilder graphBuilder)
        {
            Int32 hresult = source.SetFiltergraph(graphBuilder);
            if (hresult != 0)
            {
                throw new Win32ExceptionCF(hresult);
            }
        }

        public static void RenderStillStream(this ICaptureGraphBuilder2 source, IBaseFilter videoCaptureFilter, IBaseFilter stillImageFilter)
        {
            Int32 hresult = source.RenderStream(
                DirectShowClassIds.PinCategory.Still,
                DirectShowClassIds.MediaType.Video,
                videoCaptureFilter,
                null,
                stillImageFilter);
            if (hresult != 0)
            {
                throw new Win32ExceptionCF(hresult);
            }
        }

        public static void RenderPreviewStream(this ICaptureGraphBuilder2 source, IBaseFilter videoCaptureFilter, IBaseFilter videoRenderer)
        {
            Int32 hresult = source.RenderStream(
				DirectShowClassIds.PinCategory.Preview,
                DirectShowClassIds.MediaType.Video,
                videoCaptureFilter,
                null,
                videoRenderer);
            // Besides 0, the positive HRESULT 0x0004027E is accepted without an exception; a
            // positive value has the severity bit clear, so it is a success code.
            if (hresult != 0 && hresult != 0x0004027E) throw new Win32ExceptionCF(hresult);
        }
		
		/// <summary>
		/// Marked obsolete as an error, so any call to it fails to compile.
		/// </summary>
		[Obsolete("This does not work", true)]
		public static AM_MEDIA_TYPE GetMediaType(this ICaptureGraphBuilder2 source, IBaseFilter filter, Guid category)
		{
			AM_MEDIA_TYPE retval;
			
			IPin pin = null;
			try
			{
				pin = source.GetPin(
								filter,
								PIN_DIRECTION.OUTPUT,
								category,
								DirectShowClassIds.MediaType.Video,
								true);
				IAMStreamConfig streamConfig = pin as IAMStreamConfig;
				if (streamConfig == null) throw new InvalidOperationException("Pin is not of type 'IAMStreamConfig'");
				int hresult = streamConfig.GetFormat(out retval);
				if (hresult != 0) throw new Win32ExceptionCF(hresult);
			}
			finally
			{
				if (pin != null) Marshal.ReleaseComObject(pin);
			}
			return retval;
		}

		public static void SetMediaType(this ICaptureGraphBuilder2 source, IBaseFilter filter, Guid category, AM_MEDIA_TYPE mediaType)
		{
			IPin pin = null;
			try
			{
				pin = source.GetPin(
								filter,
								PIN_DIRECTION.OUTPUT,
								category,
								DirectShowClassIds.MediaType.Video,
								true);
				IAMStreamConfig streamConfig = pin as IAMStreamConfig;
				if (streamConfig == null) throw new InvalidOperationException("Pin is not of type 'IAMStreamConfig'");
				int hresult = streamConfig.SetFormat(mediaType);
				if (hresult != 0) throw new Win32ExceptionCF(hresult);
			}
			finally
			{
				// The finally block releases the pin even when the cast check or SetFormat throws.
				if (pin != null) Marshal.ReleaseComObject(pin);
			}
		}
	}
}
