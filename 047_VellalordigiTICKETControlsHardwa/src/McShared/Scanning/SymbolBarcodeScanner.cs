/*
 * Exposes a native barcode reader through IScanner. Start builds and enables a ReaderLite on the
 * UI thread and queues an asynchronous read. Its callback, OnReaderScan, raises DataScanned with
 * data or an error and queues the next read, so reads run in a loop until one is cancelled or
 * fails with an incompatible-read error. Stop cancels, disables and disposes the reader on the UI
 * thread and clears _Reader, the state IsListening depends on. Exceptions while starting or
 * stopping are not rethrown; they reach subscribers as DataScanned events with null data.
 * GetMessage turns native result codes into text for error messages.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Scanning
{
   internal class SymbolBarcodeScanner : HardwareDeviceBase, IScanner
   {
      #region Constants

      internal const string DEVICE_NAME = "SymbolBarcodeScanner";

      #endregion

      #region Variables

      /// <summary>
      /// Set in StartUiThread and cleared in StopUiThread; IsListening needs it to be non-null and
      /// enabled.
      /// </summary>
      private ReaderLite _Reader;
      /// <summary>
      /// Backing delegate for DataScanned; subscribers are added and removed only through the
      /// synchronized accessors below.
      /// </summary>
      private event EventHandler<DataScannedEventArgs> DataScannedEvent;

      #endregion

      #region Properties

      protected override int MaxAllocationCount { get { return 1; } }

      #endregion

      #region Constructors

      public SymbolBarcodeScanner()
         : base(HardwareStates.Closed | HardwareStates.Enabled)
      {
      }

      #endregion

      #region Implementation of IScanner

      public string Name { get { return DEVICE_NAME; } }
      public event EventHandler<DataScannedEventArgs> DataScanned
      {
         // Synchronized makes add and remove lock on this instance, so concurrent subscribers
         // cannot overwrite each other's change to the combined delegate.
         [MethodImpl(MethodImplOptions.Synchronized)]
         add
         {
            DataScannedEvent += value;
         }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove
         {
            DataScannedEvent -= value;
         }
      }

      public bool IsListening { get { return _Reader != null && _Reader.IsEnabled; } }
      /// <summary>
      /// No polling is needed because reads complete through the OnReaderScan callback.
      /// </summary>
      public bool MustPoll { get { return false; } }

      public void Start()
      {
         //the code to fire the event has to happen on the ui thread otherwise you'll get unauthorized cross-thread access exceptions.

         if (!IsListening)
         {
            UiThread.Invoke(StartUiThread);
         }
      }

      private void StartUiThread()
      {
         try
         {
            // Checked again because the state can change between Start's check and the time the
            // invoked call runs.
            if (!IsListening)
            {
               _Reader = new ReaderLite();

               _Reader.Enable();

               // These properties are set after Enable and before the first ScanAsync, so the
               // first read already uses them.
               _Reader.AimType = AIM_TYPE.TRIGGER;
               // Each read's RawData can be larger than the scan; OnReaderScan copies only the
               // first Length bytes.
               _Reader.ScanDataSize = 7905;
               _Reader.ScanDataFormat = ScanDataFormats.Binary;

               // Queues the first read; each later read is queued from OnReaderScan, which keeps
               // the loop running.
               _Reader.ScanAsync(OnReaderScan, 0);
            }
         }
         catch (Exception ex)
         {
            // A failure anywhere in setup is reported as an event with null data and not rethrown
            // to the caller of Start.
            OnDataScanned(null, ex);
         }
      }

      /// <summary>
      /// Turns one completed read into at most one event and decides whether to queue another read.
      /// SUCCESS yields data, E_SCN_READTIMEOUT yields nothing and keeps reading, CANCELED yields
      /// nothing and ends the loop, and any other code yields an InvalidOperationException that
      /// uses GetMessage's text.
      /// </summary>
      private void OnReaderScan(ScanData scanData)
      {
         byte[] data = null;
         Exception error = null;
         bool continueScan = true;
         try
         {
            var result = scanData.Result;

            switch(result)
            {
               case Results.SUCCESS:
                  // Trims the buffer to the bytes actually scanned, so subscribers get a copy of
                  // exactly Length bytes.
                  data = scanData.RawData.SubArray(0, scanData.Length);
                  break;
               // A timeout raises no event and does not end the loop; a new read is queued.
               case Results.E_SCN_READTIMEOUT:
                  break;
               // A cancelled read ends the loop, so no further read is queued.
               case Results.CANCELED:
                  continueScan = false;
                  break;
               default:
                  error = new InvalidOperationException("Read Failed: " + GetMessage(result));
                  // Errors keep the loop going, except an incompatible-read error, which would
                  // otherwise be queued again at once.
                  continueScan = (result != Results.E_SCN_READINCOMPATIBLE);
                  break;
            }
         }
         catch (Exception ex)
         {
            // An exception thrown while reading the result is reported, and continueScan keeps the
            // value it held when the exception was thrown.
            error = ex;
         }

         // Timeouts and cancellations leave both values null, so they raise no event.
         if (data != null || error != null)
         {
            OnDataScanned(data, error);
         }

         if (continueScan)
         {
            // Queues the next read on the same reader, with the same arguments as StartUiThread.
            _Reader.ScanAsync(OnReaderScan, 0);
         }
      }

      public void Stop()
      {
         if (IsListening)
         {
            UiThread.Invoke(StopUiThread);
         }
      }

      private void StopUiThread()
      {
         try
         {
            // Checked again because the state can change between Stop's check and the time the
            // invoked call runs.
            if (IsListening)
            {
               //prevent us from getting events
               _Reader.Cancel();

               // Disable runs after Cancel and before Dispose; the steps follow the reverse of
               // StartUiThread's Enable and ScanAsync.
               _Reader.Disable();

               //free  the native memory used
               _Reader.Dispose();
               // Clearing the field makes IsListening false, so the next Start builds a new
               // reader.
               _Reader = null;
            }
         }
         catch (Exception ex)
         {
            // Failures while stopping reach subscribers as events with null data instead of being
            // thrown to the caller.
            OnDataScanned(null, ex);
         }
      }

      public int CompareTo(IScanner other)
      {
         return HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo(this, other);
      }

      /// <summary>
      /// Nothing to refresh; the state comes from _Reader whenever IsListening is read.
      /// </summary>
      public override void RefreshDeviceState()
      {
      }

      #endregion

      #region Overrides of HardwareDeviceBase

      /// <summary>
      /// Unlike Stop, this calls StopUiThread on the calling thread, and only while a reader
      /// exists.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (_Reader != null)
         {
            StopUiThread();
         }
      }

      #endregion

      private void OnDataScanned(byte[] data, Exception error)
      {
         // Copied to a local so that an unsubscribe between the null check and the call cannot
         // leave a null delegate to invoke.
         EventHandler<DataScannedEventArgs> handler = DataScannedEvent;
         if (handler != null)
         {
            handler(this, new DataScannedEventArgs(data, error));
         }
      }

      /// <summary>
      /// Returns fixed English text for each known code and "Unexpected exception" for any code not
      /// listed. OnReaderScan calls it only for codes other than SUCCESS, E_SCN_READTIMEOUT and
      /// CANCELED.
      /// </summary>
      internal static string GetMessage(Results value)
      {
         string result;
         switch (value)
         {
            case Results.E_SCN_INVALIDIOCTRL:
               result = "The control code passed to DeviceIoControl is invalid.";
               break;
            case Results.E_SCN_CANTOPENREGKEY:
               result = "A required registry key could not be opened.";
               break;
            case Results.E_SCN_INVALIDDEVICE:
               result = "The physical device driver (PDD) DLL did not contain the required entry points.";
               break;
            case Results.E_SCN_MISSINGFIELD:
               result = "The size of a structure specified in a StructInfo is too small to contain a required field.";
               break;
            case Results.E_SCN_CANTLOADCOMPRESSIONDLL:
               result = "The Image Compression DLL can not be loaded.";
               break;
            case Results.E_SCN_INVALIDDVCCONTEXT:
               result = "An invalid device context ID was used.";
               break;
            case Results.E_SCN_READINGACTIVEKEY:
               result = "An error occurred reading the active driver registry key.";
               break;
            case Results.CANCELED:
               result = "A read request was cancelled.";
               break;
            case Results.E_SCN_DEVICEDISABLED:
               result = "Camera security policy not allowing to use camera.";
               break;
            case Results.E_SCN_CANTLOADDEVICE:
               result = "The physical device driver (PDD) could not be loaded.";
               break;
            case Results.E_SCN_ALREADYINUSE:
               result = "A requested scanner resource is already in use.";
               break;
            case Results.E_SCN_NOFEEDBACK:
               result = "Attempt to perform physical device driver (PDD) feedback with no feedback capabilities.";
               break;
            case Results.E_SCN_INVALIDSYMBOL:
               result = "The symbol's format is invalid.";
               break;
            case Results.E_SCN_INVALIDLICENSE:
               result = "The platform does not have a valid license key.";
               break;
            case Results.E_SCN_CANTLOADHALDLL:
               result = "The Image HAL DLL can not be loaded.";
               break;
            case Results.E_SCN_BUFFERSIZEOUT:
               result = "The size of the buffer passed as an output to DeviceIoControl is less than sizeof(STRUCT_INFO) or is less than the size specified in StructInfo.dwAllocated.";
               break;
            case Results.E_SCN_BUFFERSIZEIN:
               result = "The size of the buffer passed as an input to DeviceIoControl is less than sizeof(STRUCT_INFO) or is less than the size specified in StructInfo.dwUsed.";
               break;
            case Results.E_SCN_READTIMEOUT:
               result = "A read request timed out.";
               break;
            case Results.E_SCN_EXCEPTION:
               result = "An exception occurred while trying to call the scanner driver.";
               break;
            case Results.E_SCN_STRUCTSIZE:
               result = "A STRUCT_INFO structure field is invalid. Either dwAllocated or dwUsed is less than the size of STRUCT_INFO or dwUsed is greater than dwAllocated.";
               break;
            case Results.E_SCN_BUFFERTOOSMALL:
               result = "Data buffer is too small for incoming data.";
               break;
            case Results.E_SCN_WIN32ERROR:
               result = "A scanner API function failed with a non-scanner API error code. Call GetLastError to get extended error code.";
               break;
            case Results.E_SCN_INVALIDDECODERDLL:
               result = "At least one API is missing in Decoder DLL.";
               break;
            case Results.E_SCN_READINGPARAMKEY:
               result = "An error occurred reading the registry key containing the driver's settings.";
               break;
            case Results.E_SCN_WRONGSTATE:
               result = "The requested operation is inconsistent with the current state of the device.";
               break;
            case Results.E_SCN_READINCOMPATIBLE:
               result = "Attempt to submit a read that is incompatible with reads already queued.";
               break;
            case Results.E_SCN_INVALIDARG:
               result = "A passed argument is out of range.";
               break;
            case Results.E_SCN_INVALIDPARAM:
               result = "The value of a parameter either passed as an argument to a function or as a member of a structure is out of range or conflicts with other parameters.";
               break;
            case Results.E_SCN_ALREADYSTARTED:
               result = "An attempt was made to start the device when the device was already started.";
               break;
            case Results.E_SCN_CANTREADREGVAL:
               result = "A required registry value could not be read.";
               break;
            case Results.E_SCN_INVALIDOPENCONTEXT:
               result = "An attempt was made to access an invalid open context.";
               break;
            case Results.E_SCN_READPENDING:
               result = "Attempt to start a read when one is pending.";
               break;
            case Results.E_SCN_OPENINGPARAMKEY:
               result = "An error occurred opening the registry key containing the driver's settings.";
               break;
            case Results.E_SCN_CANTLOADDECODERDLL:
               result = "The specified decoder DLL can not be loaded.";
               break;
            case Results.E_SCN_NOMOREITEMS:
               result = "No more items are available to be returned from SCAN_FindFirst/SCAN_FindNext.";
               break;
            case Results.E_SCN_NOTENOUGHMEMORY:
               result = "An attempt to allocate memory failed.";
               break;
            case Results.E_SCN_NOTINITIALIZED:
               result = "The driver was accessed before a successful initialization.";
               break;
            case Results.E_SCN_NULLPTR:
               result = "A NULL pointer was passed for a required argument.";
               break;
            case Results.E_SCN_CREATETHREAD:
               result = "Unable to create a required thread.";
               break;
            case Results.E_SCN_NOTSUPPORTED:
               result = "Version of function not supported (e.g. ANSI vs. UNICODE).";
               break;
            case Results.E_SCN_RSMATTRIBINVALID:
               result = "The specific attribute number is not \u00A0valid on scanner.";
               break;
            case Results.E_SCN_NOTENABLED:
               result = "An attempt was made to access the scanner device and it was not enabled.";
               break;
            case Results.E_SCN_CREATEEVENT:
               result = "Unable to create a required event.";
               break;
            case Results.E_SCN_INVALIDRESPONSE:
               result = "Invalid response received from scanner.";
               break;
            case Results.E_SCN_DEVICEFAILURE:
               result = "Required device is not present, already in use or not functioning properly.";
               break;
            case Results.E_SCN_INVALIDSCANBUFFER:
               result = "Attempt to access fields of an invalid scan buffer.";
               break;
            case Results.E_SCN_CANTSTARTDEVICE:
               result = "The device could not be started.";
               break;
            case Results.E_SCN_OPENINGACTIVEKEY:
               result = "An error occurred opening the active driver registry key.";
               break;
            case Results.E_SCN_NOTINSEQUENCE:
               result = "The scanned macro symbol is not part of the current macro sequence.";
               break;
            case Results.E_SCN_MISSING_CONFIG:
               result = "Missing configuration details.";
               break;
            case Results.E_SCN_NOTINUSE:
               result = "The specified scanner resource was not allocated.";
               break;
            case Results.E_SCN_NOTSTARTED:
               result = "An attempt was made to use or stop the scanner device and it was not started.";
               break;
            case Results.E_SCN_ALREADYENABLED:
               result = "An attempt was made to enable scanning when scanning was already enabled.";
               break;
            case Results.E_SCN_READNOTPENDING:
               result = "Attempt to cancel a read that is not pending.";
               break;
            case Results.SUCCESS:
               result = "The function completed successfully";
               break;
   // ReSharper disable RedundantCaseLabel
            case Results.E_SCN_DUPLICATESYMBOL:
               result = "The scanned macro symbol has already been scanned into the current macro sequence.";
               break;
   // ReSharper restore RedundantCaseLabel
            case Results.E_SCN_I2CFAILURE:
               result = "I2C communication failed.";
               break;
            case Results.E_SCN_CANTGETDEFAULTS:
               result = "The default parameters could not be obtained from the physical device driver (PDD).";
               break;
            case Results.E_SCN_INVALIDHALDLL:
               result = "At least one API function is missing in Image HAL DLL.";
               break;
            case Results.E_SCN_INVALIDHANDLE:
               result = "An invalid handle was passed to a function.";
               break;
            // Codes with no case above, including values outside the enum, fall back to this text.
            default:
               result = "Unexpected exception";
               break;
         }
         return result;
      }
   }
}
