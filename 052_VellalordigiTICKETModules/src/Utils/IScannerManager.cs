using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Utils
{
    /// <summary>
    /// Defines a contract for a scanner manager that manages access to a collection of
    /// hardware scanners.
    /// </summary>
    public interface IScannerManager : IDisposable
    {
        /// <summary>
        /// Occurs when a scan has completed.
        /// </summary>
        event EventHandler<ResultEventArgs<IEnumerable<IDecodedObject>>> ScanCompleted;

        /// <summary>
        /// Occurs when the state has changed.
        /// </summary>
        event EventHandler<ValueChangedFromEventArgs<ScannerManagerState>> StateChanged;

        /// <summary>
        /// Gets the state of the scanner manager.
        /// </summary>
        ScannerManagerState State { get; }

        /// <summary>
        /// Starts the scanner manager causing it to retrieve scanners of the specified
        /// types and establish polling or listening.
        /// </summary>
        /// <param name="scannerTypes">The specified types of scanners.</param>
        void Start(ScannerTypes scannerTypes);

        /// <summary>
        /// Stops the scanner manager causing it to release scanners of the specified
        /// types and establish no polling or listening.
        /// </summary>
        /// <param name="scannerTypes">The specified types of scanners.</param>
        void Stop(ScannerTypes scannerTypes);
    }
}
