/*
 * Controls scanners of chosen types, reporting state changes and decoded scan results through
 * events, and is disposable.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Scanning
{
    public interface IScannerManager: IDisposable
    {
        ICommand StartPollingCommand { get; }
        /// <summary>
        /// Stop on Close.
        /// </summary>
        void Start(ScannerTypes scannerTypes);

        /// <summary>
        /// Takes the same flags enum as Start, so one call can stop polling and listening together.
        /// </summary>
        void Stop(ScannerTypes scannerTypes);

        event EventHandler<ValueChangedFromEventArgs<ScannerStates>> StateChanged;

        ScannerStates States { get; }

        event EventHandler<ResultEventArgs<IEnumerable<IDecodedObject>>> ScanCompleted;

        void Pause(bool value);
    }
}
