using System;
using System.Runtime.InteropServices;
using Lorvolin.Dormenex.Internal;

namespace Lorvolin.Dormenex.GPS
{
    /// <summary>
    /// The Dormenex.NET GPS API provides a method to control the GPS device installed in the Dormenex(TM).
    /// </summary>
    [Obsolete("GPS API is deprecated")]
    public class GPS
    {
        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_SelectDevice(int i, int j);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_Enable();

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_Disable();

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_IsEnabled(ref int gps_mod_status);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetDeviceName([MarshalAs(UnmanagedType.LPArray)] byte[] module_name, int buf_size);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetProtocol(ref int prot_type);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetGpsDevices(ref int device_no);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetFixStatus(ref int status);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetFixMode(ref int status);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetFixQuality(ref int status);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetFixSelection(ref int selection);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetSpeed(ref double gps_speed);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetBearing(ref double gps_bearing);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetTimeStamp([MarshalAs(UnmanagedType.LPArray)] byte[] ts_buf_ptr, int ts_buf_size);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetVDOP(ref double gps_vdop);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetHDOP(ref double gps_hdop);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetPDOP(ref double gps_pdop);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetCoordinates(ref double lat_buf_ptr, ref double long_buf_ptr, ref double alt_buf_ptr, [MarshalAs(UnmanagedType.LPArray)] byte[] alt_unit_type);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetSatellitesUsedForFix(ref int sat_count);

        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern TBerr TBGPS_GetSatellites([In] [Out]GpsSatInfo[] satInfo, uint buf_size);

        private const UInt32 FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
        protected const int BUFFER_SIZE = 255;
        /// <summary>
        /// Static, so selection and enabled state are shared by every GPS instance in the process.
        /// </summary>
        private static bool is_dev_selected = false;
        private static bool is_dev_enabled = false;
      

        /// <summary>
        /// Native libraries must be extracted and the DLL directory set before any TBGPS call
        /// resolves Dormenex.dll.
        /// </summary>
        static GPS()
        {
            Natives.LoadNativeLibraries();
        }

        /// <summary>
        /// Default constructor for GPS class.
        /// </summary>
        [Obsolete("GPS API is deprecated")]
        public GPS()
        {
            
        }

        /// <summary>
        /// <para>Selects the GPS device. Device needs to be selected before any GPS commands can be used.</para>
        /// </summary>
        /// <param name="devID">
        /// <para>Id number of device to select (Required).
        /// <para>Value will probably be 0, 1 or -1.</para>
        /// <para>-1 selects GPS device automatically.</para>
        /// </para>
        /// </param>
        /// <param name="comPortVal">
        /// <para>Com port number for device.</para>
        /// <para>Value will probably be 0 or -1.</para>
        /// <para>-1 associates Com port automatically.</para>
        /// </param>
        
        [Obsolete("GPS API is deprecated")]
        public void SelectDevice(int devID, int comPortVal)
        {
            TBerr err = TBGPS_SelectDevice(devID, comPortVal);
            ExceptionMessage.generateTbNativeException((int)err);
            // Set only after the native call succeeds, since a failure throws first.
            is_dev_selected = true;
        }

        /// <summary>
        /// <para>Enables the GPS device.  Device must be turned on to determine its physical location.</para>
        /// </summary>
        [Obsolete("GPS API is deprecated")]
        public void Enable()
        {
            // Enable throws without a selected device, while most getters below return defaults
            // instead.
            if (is_dev_selected == false)
            {
                throw new ApplicationException("No GPS device selected.");
            }

            // Repeated calls skip the native call once this wrapper has enabled the device.
            if (is_dev_enabled == false)
            {
                TBerr err = TBGPS_Enable();
                ExceptionMessage.generateTbNativeException((int)err);
                is_dev_enabled = true;
            }
        }

        /// <summary>
        /// <para>Disables the GPS device.  No longer determines physical location.</para>
        /// </summary>
        [Obsolete("GPS API is deprecated")]
        public void Disable()
        {
            // Runs even with no device selected, so the native error becomes an exception.
            TBerr err = TBGPS_Disable();
            ExceptionMessage.generateTbNativeException((int)err);
            is_dev_enabled = false;
        }

        /// <summary>
        /// <para>Determines whether the GPSModule is enabled or not.</para>
        /// </summary>
        /// <returns>
        /// <para>Status value reported by the GPS device, or 0 if no device is selected or the query fails.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public int IsEnabled()
        {
            if (is_dev_selected == false)
            { return 0; }

            int en = 0;
            TBerr ret = TBGPS_IsEnabled(ref en);
            // Failure returns 0 and never throws, unlike the other getters.
            if (ret != TBerr.TBERR_SUCCESS)
            { return 0; }

            return en;
        }

        /// <summary>
        /// <para>Gets the device name of the GPS moudle.</para>
        /// </summary>
        /// <returns>
        /// <para>Device name.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public string GetDeviceName()
        {
            if (is_dev_selected == false)
            { return ""; }

            byte[] mod_name = new byte[BUFFER_SIZE];
            int bufSize = BUFFER_SIZE;
            string name = "";
            TBerr err = TBGPS_GetDeviceName(mod_name, bufSize);
            ExceptionMessage.generateTbNativeException((int)err);
            // The whole 255-byte buffer is decoded, so trailing zero bytes remain in the string.
            name = System.Text.Encoding.UTF8.GetString(mod_name);
            return name.ToString();
        }

        /// <summary>
        /// <para>Gets the protocol of the GPSModule.</para>
        /// </summary>
        /// <returns>
        /// <para>GpsProtType, which provides the protocol of the GPS device.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public GpsProtType GetProtocol()
        {
            if (is_dev_selected == false)
            { return GpsProtType.GpsProtType_Unknown; }

            int val = 0;
            GpsProtType prot_type = GpsProtType.GpsProtType_Unknown;
            TBerr err = TBGPS_GetProtocol(ref val);
            ExceptionMessage.generateTbNativeException((int)err);
            prot_type = (GpsProtType)val;
            return prot_type;
        }

        /// <summary>
        /// <para>Gets the number of GPS devices on PC.</para>
        /// </summary>
        /// <returns>
        /// <para>Number of GPS devices on PC.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public int GetGpsDevices()
        {
            if (is_dev_selected == false)
            { return 0; }

            int dev_no = 0;
            TBerr err = TBGPS_GetGpsDevices(ref dev_no);
            ExceptionMessage.generateTbNativeException((int)err);
            return dev_no;
        }

        /// <summary>
        /// <para>Gets the connection status of the GPS device.</para>
        /// </summary>
        /// <returns>
        /// <para>FixStatus, which indicates the status of the connected GPS device.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public FixStatus GetFixStatus()
        {
            if (is_dev_selected == false)
            { return FixStatus.FixStatus_Search; }

            int val = 0;
            FixStatus status = FixStatus.FixStatus_Search;
            TBerr err = TBGPS_GetFixStatus(ref val);
            ExceptionMessage.generateTbNativeException((int)err);
            status = (FixStatus)val;
            return status;
        }

        /// <summary>
        /// <para>Gets the current fix status of the GPSModule.</para>
        /// </summary>
        /// <returns>
        /// <para>FixMode, which indicates the current fix status of the GPS module.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public FixMode GetFixMode()
        {
            if (is_dev_selected == false)
            { return FixMode.FixMode_Unknown; }

            int val = 0;
            FixMode fixMode = FixMode.FixMode_Unknown;
            TBerr err = TBGPS_GetFixMode(ref val);
            ExceptionMessage.generateTbNativeException((int)err);
            fixMode = (FixMode)val;
            return fixMode;
        }

        /// <summary>
        /// <para>Gets the fix quality of the currently locked fix.</para>
        /// </summary>
        /// <returns>
        /// <para>FixQuality that indicates the fix quality of the currently locked fix.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public FixQuality GetFixQuality()
        {
            if (is_dev_selected == false)
            { return FixQuality.FixQuality_Unknown; }

            int val = 0;
            FixQuality fix_quality = FixQuality.FixQuality_Unknown;
            TBerr err = TBGPS_GetFixQuality(ref val);
            ExceptionMessage.generateTbNativeException((int)err);
            fix_quality = (FixQuality)val;
            return fix_quality;
        }

        /// <summary>
        /// <para>Gets the current fix selection mode of the GPS module.</para>
        /// </summary>
        /// <returns>
        /// <para>FixSelection, which the current fix selection mode of the GPS module.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public FixSelection GetFixSelection()
        {
            if (is_dev_selected == false)
            { return FixSelection.FixSelection_Unknown; }

            int val = 0;
            FixSelection fix_selection = FixSelection.FixSelection_Unknown;
            TBerr err = TBGPS_GetFixSelection(ref val);
            ExceptionMessage.generateTbNativeException((int)err);
            fix_selection = (FixSelection)val;
            return fix_selection;
        }

        /// <summary>
        /// <para>Gets the current ground speed in KPH.</para>
        /// </summary>
        /// <returns>
        /// <para>Double, with the current ground speed in KPH.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public double GetSpeed()
        {
            if (is_dev_selected == false)
            { return 0; }

            double speed = 0;
            TBerr err = TBGPS_GetSpeed(ref speed);
            ExceptionMessage.generateTbNativeException((int)err);
            return speed;
        }

        /// <summary>
        /// <para>Gets the current bearing.</para>
        /// </summary>
        /// <returns>
        /// <para>Double, that indicates the current bearing.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public double GetBearing()
        {
            if (is_dev_selected == false)
            { return 0; }

            double bearing = 0;
            TBerr err = TBGPS_GetBearing(ref bearing);
            ExceptionMessage.generateTbNativeException((int)err);
            return bearing;
        }

        /// <summary>
        /// <para>Gets the time of the last valid fix.</para>
        /// </summary>
        /// <returns>
        /// <para>String, with the time of the last valid fix.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public string GetTimeStamp()
        {
            if (is_dev_selected == false)
            { return ""; }

            byte[] timestamp = new byte[BUFFER_SIZE];
            int bufSize = BUFFER_SIZE;
            string ts = "";
            TBerr err = TBGPS_GetTimeStamp(timestamp, bufSize);
            ExceptionMessage.generateTbNativeException((int)err);
            // Decodes the full buffer like GetDeviceName, keeping any trailing zero bytes.
            ts = System.Text.Encoding.UTF8.GetString(timestamp);
            return ts;
        }

        /// <summary>
        /// <para>Gets the Vertical Dilution of Precision (if available).</para>
        /// </summary>
        /// <returns>
        /// <para>Double, that indicates the Vertical Dilution of Precision (if available).</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public double GetVDOP()
        {
            if (is_dev_selected == false)
            { return 0; }

            double vdop = 0;
            TBerr err = TBGPS_GetVDOP(ref vdop);
            ExceptionMessage.generateTbNativeException((int)err);
            return vdop;
        }

        /// <summary>
        /// <para>Gets the Horizontal Dilution of Precision (if available).</para>
        /// </summary>
        /// <returns>
        /// <para>Double, that indicates the Horizontal Dilution of Precision (if available).</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public double GetHDOP()
        {
            if (is_dev_selected == false)
            { return 0; }

            double hdop = 0;
            TBerr err = TBGPS_GetHDOP(ref hdop);
            ExceptionMessage.generateTbNativeException((int)err);
            return hdop;
        }

        /// <summary>
        /// <para>Gets the Position Dilution of Precision (if available).</para>
        /// </summary>
        /// <returns>
        /// <para>Double, that indicates the Position Dilution of Precision (if available).</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public double GetPDOP()
        {
            if (is_dev_selected == false)
            { return 0; }

            double pdop = 0;
            TBerr err = TBGPS_GetPDOP(ref pdop);
            ExceptionMessage.generateTbNativeException((int)err);
            return pdop;
        }

        /// <summary>
        /// <para>Gets the current latitude, longitude and altitude.</para>
        /// </summary>
        /// <returns>
        /// <para>
        /// <para>Coordinates with the reading values for latitude, longitude, and altitude and altitude unit type.</para>
        /// </para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public Coordinates GetCoordinates()
        {
            Coordinates coordinates = new Coordinates();
            // Reset runs before the selection check, so the no-device result is the reset state.
            coordinates.Reset();
            if (is_dev_selected == false)
            { return coordinates; }

            double latitude = 0;
            double longitude = 0;
            double nAltitude = 0;
            // The unit text may be up to 15 bytes; trailing zero bytes stay in AltUnitType.
            byte[] alt_unit_type = new byte[15];
            TBerr err = TBGPS_GetCoordinates(ref latitude, ref longitude, ref nAltitude, alt_unit_type);
            ExceptionMessage.generateTbNativeException((int)err);
            coordinates.Latitude = latitude;
            coordinates.Longitude = longitude;
            coordinates.Altitude = nAltitude;
            coordinates.AltUnitType = System.Text.Encoding.UTF8.GetString(alt_unit_type);
            return coordinates;
        }

        /// <summary>
        /// <para>Gets the number of satellites used for the current fix.</para>
        /// </summary>
        /// <returns>
        /// <para>Integer with the number of satellites used for the current fix.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public int GetSatellitesUsedForFix()
        {
            if (is_dev_selected == false)
            { return 0; }

            int satellitesUsed = 0;
            TBerr err = TBGPS_GetSatellitesUsedForFix(ref satellitesUsed);
            ExceptionMessage.generateTbNativeException((int)err);
            return satellitesUsed;
        }
        
        /// <summary>
        /// <para>Gets all GPS information about currently visible satellites.</para>
        /// </summary>
        /// <returns>
        /// <para>Array of GpsSatInfos with all available satellite information.</para>
        /// </returns>
        [Obsolete("GPS API is deprecated")]
        public GpsSatInfo[] GetSatellites()
        {
            // Room for 12 satellites; unused or no-device entries keep default values.
            GpsSatInfo[] satInfo = new GpsSatInfo[12];
            if (is_dev_selected == false)
            { return satInfo; }
            // 240 is the buffer size passed to the native call; with 12 entries that is 20 bytes
            // per GpsSatInfo, so a change to the struct or array length must change this number.
            TBerr err = TBGPS_GetSatellites(satInfo, 240u);
            ExceptionMessage.generateTbNativeException((int)err);
            return satInfo;
        }

        [Obsolete("GPS API is deprecated")]
        private string CheckError(TBerr val)
        {
            string result = "Unknown.";
            if (TBerr.TBERR_OP_UNSUPPORTED == val)
            {
                result = "The requested operation is not supported.";
            }
            else if (TBerr.TBERR_SUCCESS == val)
            {
                result = "Success.";
            }
            else if (TBerr.TBERR_INVALID_ARGUMENT == val)
            {
                result = "An invalid argument was specified to the function.";
            }
            else if (TBerr.TBERR_INVALID_STATE == val)
            {
                result = "The function cannot execute given the current state.";
            }
            else if (TBerr.TBERR_IO_ERROR == val)
            {
                result = "An Input/Output error has occurred.";
            }
            else if (TBerr.TBERR_INTERNAL_ERROR == val)
            {
                result = "An internal error has occurred.";
            }
            else if (TBerr.TBERR_BUFFER_OVERFLOW == val)
            {
                result = "Buffer is too small.";
            }
            return result;
        }

        [Obsolete("GPS API is deprecated")]
        public string CheckFixStatus(FixStatus val)
        {
            string result = "Unknown";
            // Zero is compared as a raw integer and read as not connected.
            if (0 == (int)val)
            {
                result = "Not connected";
            }
            else if (FixStatus.FixStatus_Connected == val)
            {
                result = "Connected";
            }
            else if (FixStatus.FixStatus_Search == val)
            {
                result = "Search";
            }
            return result;
        }
        [Obsolete("GPS API is deprecated")]
        public string CheckFixMode(FixMode val)
        {
            string result = "Unknown";
            if (FixMode.FixMode_Nofix == val)
            {
                result = "No fix";
            }
            else if (FixMode.FixMode_2D == val)
            {
                result = "2D";
            }
            else if (FixMode.FixMode_3D == val)
            {
                result = "3D";
            }
            return result;
        }

        [Obsolete("GPS API is deprecated")]
        public string CheckFixSelection(FixSelection val)
        {
            string result = "Unknown";
            // Zero is read as manual selection.
            if (0 == (int)val)
            {
                result = "Manual";
            }
            else if (FixSelection.FixSelection_Auto == val)
            {
                result = "Auto";
            }
            return result;
        }

        [Obsolete("GPS API is deprecated")]
        public string CheckFixQuality(FixQuality val)
        {
            string result = "Unknown";
            // Zero is read as no fix.
            if (0 == (int)val)
            {
                result = "No fix";
            }
            else if (FixQuality.FixQuality_Gps == val)
            {
                result = "GPS";
            }
            else if (FixQuality.FixQuality_Dgps == val)
            {
                result = "DGPS";
            }
            return result;
        }

        [Obsolete("GPS API is deprecated")]
        public string CheckGpsProtType(GpsProtType val)
        {
            string result = "Unknown";
            // Zero is read as the SiRF protocol.
            if (0 == (int)val)
            {
                result = "SiRF";
            }
            else if (GpsProtType.GpsProtType_NMEA == val)
            {
                result = "NMEA";
            }
            return result;
        }
    }
}
