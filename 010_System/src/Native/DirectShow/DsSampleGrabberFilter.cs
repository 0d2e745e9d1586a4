/*
 * Wraps a DirectShow sample grabber and turns each buffer it delivers into an OnSample event. The
 * constructor fetches ISampleGrabber, registers this object as the grabber's callback and pushes
 * the cached one-shot and buffering flags. The OneShot and BufferedSamples setters then keep those
 * flags in step with the grabber. BufferCB is the path samples take, and MediaType reads or sets
 * the media type the grabber uses. Dispose unregisters the callback before the base disposal runs.
 */
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   /// <summary>
   /// Summary description for DsSampleGrabberFilter.
   /// </summary>
   /// 
   [ComVisible(false), Guid("c1f400a0-3f08-11d3-9f0b-006008039e37")]
   public class DsSampleGrabberFilter : DsFilter, ISampleGrabberCB
   {
      #region Constants

      [ComVisible(false)]
      public delegate void SampleEventHandler(DsSampleGrabberFilter filter, IntPtr buffer, int length);

      #endregion

      #region Member variables

      /// <summary>
      /// Raised from BufferCB on whatever thread the grabber calls back on, with the buffer pointer
      /// and its byte length.
      /// </summary>
      public event SampleEventHandler OnSample;

      /// <summary>
      /// Cached flags pushed to the grabber in the constructor; both start false.
      /// </summary>
      private bool _OneShot = false;
      private bool _BufferedSamples = false;

      /// <summary>
      /// Null when the filter does not expose ISampleGrabber; each grabber call is guarded on it.
      /// </summary>
      private ISampleGrabber _SampleGrabber;

      #endregion

      /// <summary> initializes object </summary>
      public DsSampleGrabberFilter()
         : base()
      {
         _SampleGrabber = (ISampleGrabber)QueryInterface(typeof(ISampleGrabber));

         Assert(_SampleGrabber);

         // The mode 1 passed to SetCallback selects BufferCB rather than SampleCB as the method
         // the grabber calls.
         if(_SampleGrabber != null)
         {
            ((HRESULT)_SampleGrabber.SetCallback(this, 1)).Assert();

            ((HRESULT)_SampleGrabber.SetBufferSamples(_BufferedSamples)).Assert();
            ((HRESULT)_SampleGrabber.SetOneShot(_OneShot)).Assert();
         }
      }

      #region ISampleGrabberCB Members

      /// <summary>
      /// Ignores the sample time and always reports success to the grabber, whether or not handlers
      /// are attached.
      /// </summary>
      public int BufferCB(double time, IntPtr pBuffer, int length)
      {
         if(OnSample != null)
         {
            OnSample(this, pBuffer, length);
         }

         return (int)HRESULT.NOERROR;
      }

      /// <summary>
      /// Not selected by the callback mode set in the constructor; reports success without doing
      /// anything.
      /// </summary>
      public int SampleCB(double time, IntPtr pSample)
      {
         return (int)HRESULT.NOERROR;
      }

      #endregion

      #region Properties

      public bool BufferedSamples
      {
         get => _BufferedSamples;
         // The grabber is called only when the value changes, and the cached field then takes the
         // new value.
         set
         {
            if(_BufferedSamples != value)
            {
               HRESULT hr = HRESULT.NOERROR;

               if(_SampleGrabber != null)
               {
                  ((HRESULT)_SampleGrabber.SetBufferSamples(value)).Assert();
               }

               if(hr.Succeeded)
               {
                  _BufferedSamples = value;
               }
            }
         }
      }
      /// <summary>
      /// Returns a fresh media type that the caller owns and must free; an empty one when no grabber exists
      /// or no connection is made.
      /// </summary>
      public AM_MEDIA_TYPE MediaType
      {
         get
         {
            AM_MEDIA_TYPE result = default(AM_MEDIA_TYPE);

            if(_SampleGrabber != null)
            {
               // A negative HRESULT frees whatever the call wrote and falls back to the default
               // value.
               if(_SampleGrabber.GetConnectedMediaType(out result) < 0)
               {
                  result.Free();

                  result = default(AM_MEDIA_TYPE);
               }
            }

            return result;
         }
         set
         {
            if(_SampleGrabber != null)
            {
               ((HRESULT)_SampleGrabber.SetMediaType(ref value)).Assert();
            }
         }
      }

      public bool OneShot
      {
         get => _OneShot;
         // Calls the grabber only on a change, and caches the new value only if SetOneShot
         // succeeds or no grabber exists.
         set
         {
            if(_OneShot != value)
            {
               HRESULT hr = HRESULT.NOERROR;

               if(_SampleGrabber != null)
               {
                  (hr = (HRESULT)_SampleGrabber.SetOneShot(value)).Assert();
               }

               if(hr.Succeeded)
               {
                  _OneShot = value;
               }
            }
         }
      }

      #endregion

      #region IDisposable Members

      /// <summary>
      /// Queries ISampleGrabber again and clears the callback so the grabber stops calling into
      /// this object, then runs the base disposal.
      /// </summary>
      public override void Dispose()
      {
         _SampleGrabber = (ISampleGrabber)QueryInterface(typeof(ISampleGrabber));

         if(_SampleGrabber != null)
         {
            _SampleGrabber.SetCallback(null, 0);

            _SampleGrabber = null;
         }

         base.Dispose();
      }

      #endregion
   }
}
