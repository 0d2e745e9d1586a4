/*
 * Carries a service state and a device state, either given directly or cast from a GPS_DEVICE's
 * ServiceState and DeviceState fields.
 */
using System;

namespace System.Native.Gps
{
	public class GpsStateEventArgs : EventArgs
	{
		public GpsState Service { get; private set; }
		public GpsState Device { get; private set; }

		internal GpsStateEventArgs(ref GPS_DEVICE device)
			: this((GpsState)device.ServiceState, (GpsState)device.DeviceState)
		{
		}

		internal GpsStateEventArgs(GpsState service, GpsState device)
		{
			Service = service;
			Device = device;
		}
	}
}
