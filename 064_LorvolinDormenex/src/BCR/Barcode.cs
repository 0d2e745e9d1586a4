using System;
using System.Text;
using System.Runtime.InteropServices;
using Lorvolin.Dormenex.Internal;

namespace Lorvolin.Dormenex.BCR
{
    /// <summary>
    ///   This is a class for interacting with the <c>BarcodeScanner</c>.
    ///   The class contains a number of methods for interacting with the 
    ///   Barcode scanner.  Specifically, to select a scanner (class constructor).  
    ///   For a list of functions, enable and disable the device, as well as get 
    ///   scanned data from the device (<c>ScannerReadEvent</c> is a delegate function).
    /// </summary>
    public class BarcodeScanner : IDisposable
    {
        #region Class Properties
        /// <summary>
        /// Capacity in characters for strings returned by the native library, such as firmware
        /// version and serial number.
        /// </summary>
        const int StringSize = 999;
        private int m_index;

        private ScannerType m_ScannerType;
        private bool bEnabled, bHwTriggerEnabled;
        private bool bInitialized;
        private string m_devicename;
        private string m_FirmwareVersion;

        private string m_DeviceSerialNo;
        /// <summary>
        /// Returns the value of whether the barcode device is enabled or not.
        /// The device being enabled means that the scanner will be ready to recieve
        /// scans.
        /// </summary>
        public bool IsEnabled { get { if (!bInitialized) throw new InvalidOperationException("Device is not initialized"); else return bEnabled; } }

        /// <summary>
        /// Returns the corresponding name of the device with the barcode scanner connected to it.
        /// For the internal barcode scanners this will read - "Name of the device" - Internal Barcode Scanner.
        /// </summary>
        public string DeviceName { get {if (!bInitialized) throw new InvalidOperationException("Device is not initialized"); else return m_devicename;} }

        /// <summary>
        /// Returns the type of barcode scanner. Either <c>Type 1</c> or <c>Type 2</c>
        /// </summary>
        public ScannerType ScannerType { get { if (!bInitialized) throw new InvalidOperationException("Device is not initialized"); else return m_ScannerType; } }

        /// <summary>
        /// Returns the firmware version of the barcode scanner.  This is used to determine which
        /// particular firmware version the barcode scanner (if there are multiple) has.
        /// </summary>
        public string DeviceFirmwareVersion { get { if (!bInitialized) throw new InvalidOperationException("Device is not initialized"); ; if (!bEnabled) throw new InvalidOperationException("Device has to be enabled to use this value"); else return m_FirmwareVersion; } }

        /// <summary>
        /// Returns a serial number of the barcode scanner.  This is used to determine which barcode scanner
        /// is being operated on (if there are multiple). (Type 2 only)
        /// </summary>
        public string DeviceSerialNumber { get { if (!bInitialized) throw new InvalidOperationException("Device is not initialized"); if (!bEnabled) throw new InvalidOperationException("Device has to be enabled to use this value"); else return m_DeviceSerialNo; } }

        /// <summary>
        /// Returns whether the Hardware trigger is enabled (set) or disabled(released). (Internal scanners only) 
        /// </summary>
        public bool IsHardwareTriggerEnabled { get { if (!bInitialized) throw new InvalidOperationException("Device is not initialized"); if (!bEnabled) throw new InvalidOperationException("Device has to be enabled to use this value"); else return bHwTriggerEnabled; } }
   
        /// <summary>
        ///   Sets a delegate function <c>ScannerRead</c> from user body to the class
        ///   where the function receives the delegate.  When the barcode
        ///   scanner reads data, the delegate function gets invoked.  
        /// </summary>
        /// <example>
        ///   <code>ScannerReadEventHandler ER = new ScannerReadEventHandler(ScannerRead);</code>.
        /// </example>
        /// <value>Delegate function from user body</value>
        /// <return>None</return>
        public event ScannerReadEventHandler ScannerReadEvent;
        
        #endregion

        #region Class Initialize 
        /// <summary>
        /// Native libraries are loaded once per process before any P/Invoke call in this class can
        /// run.
        /// </summary>
        static BarcodeScanner()
        {
            Natives.LoadNativeLibraries();
        }
        private BarcodeScanner()
        {

        }
        #endregion

        #region Class Functions
        private int iInternalInit;
        /// <summary>
        /// Marks the object initialized before Initialize runs so the property getters work
        /// afterwards; Initialize resets the flag to false when the native initialize fails.
        /// </summary>
        private BarcodeScanner(BarcodeDevice bDevice)
        {
            bInitialized = true;
            iInternalInit = 0;
            this.m_index = bDevice.index;
            this.m_ScannerType = (ScannerType)bDevice.barcodeType;
            this.m_devicename = bDevice.deviceName;
            Initialize();
        }

        internal void Initialize()
        {
            // Guards against a second native initialize only once iInternalInit has been set to 1.
            if (bInitialized == true && iInternalInit == 1) throw new InvalidOperationException("Device already initialized");

            // The native calls act on one globally selected device, so the index must be selected
            // before any other call; every public method repeats this through SelectCurDevice
            // because another BarcodeScanner instance may have selected a different index since.
            int status = BarcodeNative.TBBCR_SelectDevice(this.m_index);
            ExceptionMessage.generateTbNativeException(status);

            // A nonzero status here has already made generateTbNativeException throw if it treats
            // nonzero as an error, so the else branch runs only for statuses it lets through.
            if (status == 0)
            {
                status = BarcodeNative.TBBCR_Initialize();
                if (status != 0)
                {
                    // A failed native initialize clears the flag before the status is turned into
                    // an exception, so the object is left marked as not initialized.
                    this.bInitialized = false;
                }
                ExceptionMessage.generateTbNativeException(status);
            }
            else
            {
                this.bEnabled = false;
                this.bInitialized = true;
                this.iInternalInit = 1;
            }
        }

        /// <summary>
        /// Disposes of the object.  The <c>IDisposable</c> framework
        /// will then de-allocate resources graphically and in software.
        /// </summary>
        public void Dispose()
        {
            // Dispose requires Disable first; calling it while enabled throws instead of disabling
            // implicitly.
            if (true == this.bEnabled)
                throw new InvalidOperationException("Device is currently enabled. Please disable before further use\n");

            if (false == this.bInitialized)
                throw new InvalidOperationException("Device is not initialized to be disposed");

            SelectCurDevice();
            int status = BarcodeNative.TBBCR_Deinitialize();
            ExceptionMessage.generateTbNativeException(status);
            this.bInitialized = false;
        }

        /// <summary>
        /// Enables the barcode device to be read.  This function enables the device
        /// after getting the required serial numbers and firmware version of the barcode 
        /// scanner to return back to the user.  This function also sets a callback 
        /// for incoming scans.  The <c>IsEnabled</c> flag is set accodingly.
        /// </summary>
        public void Enable()
        {
            if (this.bInitialized == false)
                throw new InvalidOperationException("Device is not initialized");

            SelectCurDevice();

            // Enable is sent before reading firmware and serial number, since the getters for
            // those values require the device to be enabled.
            int status = BarcodeNative.TBBCR_Enable();
            ExceptionMessage.generateTbNativeException(status);

            this.m_FirmwareVersion = GetFirmwareVersion(this.m_index);
            this.m_DeviceSerialNo = GetDeviceSerialNo(this.m_index);
            this.bEnabled = true;
            // Enabling the device is assumed to leave the hardware trigger enabled, so the cached
            // flag is reset to true each time.
            this.bHwTriggerEnabled = true;
            // The callback is registered last, after bEnabled is set, because SetCallback refuses
            // to run on a disabled device.
            SetCallback();
        }

        /// <summary>
        /// Disables the barcode scanner for reading. When disabled the device cannot be used.
        /// The <c>IsEnabled</c> flag is set accordingly.
        /// </summary>
        public void Disable()
        {
            if (this.bInitialized == false)
                throw new InvalidOperationException("Device is not initialized");

            if(this.bEnabled == false)
                throw new InvalidOperationException("Device has to be enabled to use this function");

            SelectCurDevice();
            int status = BarcodeNative.TBBCR_Disable();
            ExceptionMessage.generateTbNativeException(status);
            this.bEnabled = false;
        }

        /// <summary>
        /// This function is to be used on the type 1 barcode scanners.  This function is used 
        /// to trigger an external barcode scan from a device scanner and have that trigger 
        /// forwarded to the application layer.  Since the type 1 barcode scanner will not be able 
        /// to trigger scans from software (since they may not have the required rubber tip attached),
        /// this function provides a deviation from setting the hardware trigger to 'pressed' via the 
        /// use of a software tip (named colloquially).  If a Type 2 device scanner is currently the 
        /// selected device and this function is called, the program will throw an exception.
        /// The user is to call this function only when the following events are happening in tandem.
        /// <code>
        ///      ButtonDown - PressSoftwareTrigger(true);
        ///      ButtonUp  - PressSoftwareTrigger(false);
        /// </code>
        /// </summary>
        /// <param name="bPress">Whether to press the software tip or to release it.</param>
        /// <exception>
        /// <c>InvalidOperationException</c> - If device type is internal or the device is not initalized OR
        /// <c>InvalidOperationException</c> - If the user has not registered a scan event handler
        /// <c>NativeException</c>          - If an error occured in the native DLL (such as BarcodeRuntimeError).
        /// <c>ApplicationNoMemoryOrResource</c> - If resources to complete the operation do not exist.
         /// </exception>
        public void PressSoftwareTrigger(bool bPress)
        {
            if (this.bInitialized == false)
                throw new InvalidOperationException("Device is not initialized");

            if (this.bEnabled == false)
                throw new InvalidOperationException("Device has to be enabled to use this function");

            // A software trigger press with no scan handler would produce a scan nobody receives,
            // so a handler must be registered first.
            if(ScannerReadEvent == null)
                throw new InvalidOperationException("ScannerReadEvent is not set"); 

            SelectCurDevice();
            int iPress = 0;

            if (bPress == true)
                iPress = 1;
            else if (bPress == false)
                iPress = 0;


            int status = BarcodeNative.TBBCR_PressSoftwareTrigger(iPress);
            ExceptionMessage.generateTbNativeException(status);
        }

        /// <summary>
        /// This function is to be used on the type 2 barcode devices only. This function is used
        /// to disable the hardware trigger from being used to trigger scans on the type 2 sscanners.
        /// If the uswer calls this function to disable the hardware, only software triggers 
        /// <c>(PressSoftwareTrigger)</c> can be used to trigger scans. 
        /// 
        /// </summary>
        /// <param name="bPress"></param>
        ///  <exception>
        ///  <c>InvalidOperationException</c> - If Invalid Device Type or Device Not Initialized.<br></br>
        ///  <c>NativeException</c>         - If there is an exception from the Native DLL.
        ///  </exception>
        /// 
        public void SetHardwareTrigger(bool bPress)
        {
            if (bInitialized == false)
                throw new InvalidOperationException("Device is not initialized");

            if (bEnabled == false)
                throw new InvalidOperationException("Device has to be enabled to use this function");

            int iPress = 0;
            if (bPress == true)
                iPress = 1;
            else if (bPress == false)
                iPress = 0;

            SelectCurDevice();
            int status = BarcodeNative.TBBCR_SetHardwareTriggerEnabled(iPress);
            ExceptionMessage.generateTbNativeException(status);

            // The cached trigger state is updated only after the native call succeeded; a thrown
            // native exception leaves the old value.
            this.bHwTriggerEnabled = bPress;
        }

        /// <summary>
        /// These functions work for both type 1 and type 2 device scanners.  This function is used to
        /// control the functions in the library which deal with low battery period. If the barcode device 
        /// is type 2 and on battery this value return is only straight forward.  If the barcode device
        /// is a type 1 barcode scanner, the user is supposed to call this function at regular intervals
        /// to determine if the scanner is currently operating at low battery or not.  The type 1 scanning 
        /// optics will be turned off during the low battery period of operations. (Type 1 only)
        /// 
        /// 
        /// If the device is a Type 1, then this function should be called at regular intervals to see if the
        /// device is operating on low battery.  This device can be used during low battery operations, however,
        /// its optics will not be turned on. This restriction does not apply to type 2 devices.
        /// </summary>
        /// <exception>
        /// 
        ///  <c>InvalidOperationException</c> - If Invalid Device Type or Device Not Initialized.<br></br>
        ///  <c>NativeException</c>         - If there is an exception from the Native DLL.
        ///  <c>NotSupportedException</c>    - If Barcode device has no attached battery.
        /// </exception>
        /// <returns>Whether the battery on a barcode device is low or not</returns>
        public bool BatteryStatus()
        {
            if (bInitialized == false)
                throw new InvalidOperationException("Device is not initialized");
            if (bEnabled == false)
                throw new InvalidOperationException("Device has to be enabled to use this function");
            
            SelectCurDevice();
            int status;
            int iCharge = 0;

            status = BarcodeNative.TBBCR_GetBatteryCharge(ref iCharge);
            ExceptionMessage.generateTbNativeException(status);

            // The native charge value is read as a flag here: 1 is low, 0 is not low, and -1 means
            // no battery; any other value is treated as an internal error.
            if (iCharge == 1)
                return true;
            else if (iCharge == 0)
                return false;
            else if (iCharge == -1)
                throw new System.NotSupportedException("Barcode Device has no battery attached!");
            else
                throw new ApplicationException("Internal Error: Unidentified return value from barcode device");

        }

        /// <summary>
        /// Return the current amount charged on the barcode device battery. This function only works for
        /// type 2 performance barcode scanners.  For security reasons and otherwise, this function 
        /// is disabled for type 1 devices.  This function if first called for a particular barcode 
        /// scanner will return '0'.  Subsequent calls to this function will return amount charged since
        /// the last full charge was completed. (Type 2 only)
        /// </summary>
        /// <returns>The amount charged on the barcode device battery.</returns>
        /// <exception>
        /// <c>InvalidOperationException</c> - If Invalid Device Type or Device Not Initialized<br></br>
        /// <c>NotSupportedException</c>    - If there is no valid battery on barcode device
        /// <c>NativeException</c>         - If there is an exception from the Native DLL.
        /// </exception>
        public int BatteryCharging()
        {
            if (bInitialized == false)
                throw new InvalidOperationException("Device is not initialized");
            
            if (bEnabled == false)
                throw new InvalidOperationException("Device has to be enabled to use this function");

            SelectCurDevice();
            int status;
            int iCharge = 0;

            status = BarcodeNative.TBBCR_GetBatteryCharge(ref iCharge);
            ExceptionMessage.generateTbNativeException(status);

            // Here the same native value is read as a percentage from 0 to 100, with -1 again
            // meaning no battery.
            if (iCharge >= 0 && iCharge <= 100)
                return iCharge;
            else if (iCharge == -1)
                throw new System.NotSupportedException("Barcode Device has no battery attached!");
            else
                throw new ApplicationException("Internal Error: Unidentified return value from barcode device");
        }
        
        /// <summary>
        /// Each operation on a device calls this first because the native selection is shared by
        /// all instances; skipping it would send the call to whichever device was selected last.
        /// </summary>
        private void SelectCurDevice()
        {
            int status = BarcodeNative.TBBCR_SelectDevice(this.m_index);
            ExceptionMessage.generateTbNativeException(status);
        }

        private void SetCallback()
        {
            if (this.bInitialized == false)
                throw new InvalidOperationException("Device is not initialized");

            if (this.bEnabled == false)
                throw new InvalidOperationException("Device has to be enabled to use this value");

            SelectCurDevice();
            // Assigning to the field rather than a local keeps the delegate alive for as long as
            // this scanner object lives, which the native callback registration depends on.
            internalPoutCallback = new BarcodeCallBack(poutcallback);
            int status = BarcodeNative.TBBCR_SetCallback(internalPoutCallback);
            ExceptionMessage.generateTbNativeException(status);
        }

        private string GetFirmwareVersion(int iIndex)
        {
            SelectCurDevice();
            // The builder capacity and the size passed by reference must agree, so the native call
            // never writes past the buffer; both use StringSize.
            StringBuilder sVer = new StringBuilder(StringSize);
            int iSize = StringSize;

            // iSize may be updated by the native call, but the result is taken from the builder's
            // contents up to its terminating null.
            int status = BarcodeNative.TBBCR_GetFirmwareVersion(sVer, ref iSize);
            ExceptionMessage.generateTbNativeException(status);

            return sVer.ToString();
        }

        private string GetDeviceSerialNo(int iIndex)
        {
            SelectCurDevice();
            StringBuilder s = new StringBuilder(StringSize);
            int iSize = StringSize;
            
            int status = BarcodeNative.TBBCR_GetDeviceSerialNumber(s, ref iSize);
            ExceptionMessage.generateTbNativeException(status);

            return s.ToString();
        }
        #endregion    

        /// <summary>
        /// Runs on whatever thread the native library uses for callbacks, so event handlers may
        /// need to marshal to the UI thread.
        /// </summary>
        private void poutcallback(ref BarcodeInfo bInfoValue)
        {
            // Throwing here happens inside a native callback, where an exception cannot be passed
            // back to the native caller.
            if (this.bInitialized == false)
                throw new InvalidOperationException("Device is not initialized");

            if (this.bEnabled == false)
                throw new InvalidOperationException("Device has to be enabled to use this value");
            ScanDataEventArgs eVar = new ScanDataEventArgs(bInfoValue);
            // Copying the event to a local before the null check avoids a race where the last
            // handler is removed between the check and the call.
            ScannerReadEventHandler handler = ScannerReadEvent;
            if (handler != null)
                handler(this, eVar);
        }

        /// <summary>
        /// The native library stores this delegate as a raw function pointer, so it must stay
        /// referenced from internalPoutCallback; if only a local held it, the garbage collector
        /// could collect it while the native side still calls it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate void BarcodeCallBack(ref BarcodeInfo bdata);
        internal BarcodeCallBack internalPoutCallback;

        public delegate void ScannerReadEventHandler(Object sender, ScanDataEventArgs scanData);

        /// <summary>
        /// Creates an array of objects of type <c>BarcodeScanner</c> to enable the
        /// barcode device to use class functions.
        /// </summary>
        /// <exception>NativeException</exception>
        /// <value>Void</value>
        /// <returns><c>BarcodeScanner[]</c> array of container objects.</returns>
        /// 
        public static BarcodeScanner[] GetBarcodeScanners()
        {
            int initialized = 0;

            int status = 0;
            int noOfDevices = 0;
            // The count is read first to size the managed array; the later call updates
            // noOfDevices again, and the loop uses that updated value, so both counts are expected
            // to agree.
            status = BarcodeNative.TBBCR_dotNet_GetNoOfDevices(ref noOfDevices);
            
            // A count of zero gives an empty array, so the method returns an empty scanner array
            // rather than null.
            BarcodeDevice[] devices = new BarcodeDevice[noOfDevices];

            int j = 0;
            int structSize = Marshal.SizeOf(typeof(BarcodeDevice));
            
            // Status from the count query is overwritten here, so only the status of this call is
            // checked.
            IntPtr barcodeDevices = BarcodeNative.TBBCR_dotNet_GetBarcodeDevices(ref status, ref noOfDevices);
            ExceptionMessage.generateTbNativeException(status);

            for (j = 0; j < noOfDevices; j++)
            {
                // Devices are laid out as a contiguous native array, so element j sits structSize
                // * j bytes past the start; with a 16-byte struct, element 2 starts at offset 32.
                IntPtr itemPtr = new IntPtr(barcodeDevices.ToInt64() + structSize * j);
                devices[j] = (BarcodeDevice)Marshal.PtrToStructure(itemPtr, typeof(BarcodeDevice));
            }

            if (devices != null)
            {
                BarcodeScanner[] bScanners = new BarcodeScanner[noOfDevices];
                j = 0;

                foreach (BarcodeDevice b in devices)
                {
                    bScanners[j] = new BarcodeScanner(b);
                    // initialized stays 0 in this method, so this line never changes the flag as
                    // written.
                    if (initialized != 0) bScanners[j].bInitialized = false;
                    j++;
                }
                return bScanners;
            }
            Console.WriteLine("Returning null\n");
            return null;
        }



    }

    internal class BarcodeNative
    {

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_Initialize();

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_Deinitialize();

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_Enable();

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_Disable();

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_PressSoftwareTrigger(int Press);

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_SelectDevice(int deviceIndex);

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_GetFirmwareVersion(StringBuilder OutStr, ref int OutStrSize);

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_GetDeviceName(StringBuilder OutStr, ref int OutStrSize);

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_GetDeviceSerialNumber(StringBuilder OutStr, ref int OutStrSize);

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_IsBatteryCharging(ref int IsCharging);

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_GetBatteryCharge(ref int CurCharge);

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_SetHardwareTriggerEnabled(int Press);

        [DllImport("Dormenex.dll", SetLastError=true)]
        public static extern int TBBCR_SetCallback([MarshalAs(UnmanagedType.FunctionPtr)] BarcodeScanner.BarcodeCallBack callbackPointer);

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern IntPtr TBBCR_dotNet_GetBarcodeDevices(ref int ErrorCode, ref int devicesLength);

        [DllImport("Dormenex.dll", SetLastError = true)]
        public static extern int TBBCR_dotNet_GetNoOfDevices(ref int devicesLength);


    }

    /// <summary>
    /// Field order and types must match the native structure passed to the callback, because it is
    /// marshalled by reference with the default sequential layout.
    /// </summary>
    internal struct BarcodeInfo
    {
        private int deviceIndex;
        private int symbology;
        private IntPtr barcodeData;
        private int datalength;

        /// <summary>
        /// Copies datalength bytes out of native memory into a managed array; the pointer is only
        /// valid while the callback runs, so this must be called inside the event handler.
        /// </summary>
        public byte[] GetBarcodeBinaryData()
        {
            byte[] returnValue = new byte[datalength];
            Marshal.Copy(this.barcodeData, returnValue, 0, datalength);

            return returnValue;
        }
        public int GetDatalength()
        {
            return datalength;
        }
        public int GetDeviceIndex()
        {
            return deviceIndex;
        }

        public int GetSymbology()
        {
            return this.symbology;
        }
    }
}
