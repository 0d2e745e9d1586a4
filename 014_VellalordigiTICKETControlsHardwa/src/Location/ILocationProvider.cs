/*
 * Declares a location device contract: open and close it, request a location without a return
 * value, and receive the resulting coordinates through GetLocationCompleted.
 */
using Vellalor.digiTICKET.Utilities.Events;
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Location
{
    /// <summary>
    /// Provides an interface for a location provider.
    /// </summary>
    public interface ILocationProvider
        : IHardwareDevice, IComparable<ILocationProvider>
    {
        event EventHandler<ResultEventArgs<ICoordinates>> GetLocationCompleted;
        bool IsOpen { get; }
        TimeSpan Timeout { get; set; }

        /// <summary>
        /// Returns nothing, so callers read the coordinates from the GetLocationCompleted event
        /// arguments.
        /// </summary>
        void GetLocationAsync();
        void Open();
        void Close();
    }
}
