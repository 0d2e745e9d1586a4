/*
 * Carries one latitude and longitude pair for GPS events; it is set only by the internal
 * constructor and is read-only outside it.
 */
using System;

namespace System.Native.Gps
{
    public class GpsPositionEventArgs : EventArgs
    {
        public double Latitude
        {
            get;
            private set;
        }

        public double Longitude
        {
            get;
            private set;
        }

        
        internal GpsPositionEventArgs(double latitude,  double longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
        }
    }
}
