/*
 * Routes raw scanner bytes to whichever registered preprocessor accepts them and returns a
 * finished scan result. Preprocessors are loaded lazily from an ExtensibleStore keyed by the
 * scanner. One preprocessor stays current across calls until it is no longer active, rejects a
 * chunk, or completes. Bytes that no preprocessor accepts go to a shared pass-through
 * preprocessor.
 */
using System;
using System.Collections.Generic;




using Vellalor.digiTICKET.Utilities.Extensibility.Stores;








using Vellalor.digiTICKET.Utilities.Annotations;




using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing
{
    public class ScanPreprocessorHandler
    {
        #region Constructors and Destructors

        public ScanPreprocessorHandler([NotNull] IScanner scanner)
        {
            if (scanner == null)
                throw new ArgumentNullException("scanner");

            // The scanner is only needed to look up the preprocessors, and the reference is
            // dropped once they are loaded.
            _WeakScanner = new WeakValue<IScanner>(scanner);
        }

        #endregion

        #region Fields

        IScanPreprocessor _CurrentPreprocessor;

        IEnumerable<IScanPreprocessor> _Preprocessors;

        WeakValue<IScanner> _WeakScanner;

        #endregion

        #region Properties

        /// <summary>
        /// A single static pass-through instance is shared by every handler.
        /// </summary>
        static IScanPreprocessor Empty
        { get { return _Empty; } }

        IEnumerable<IScanPreprocessor> Preprocessors
        {
            get
            {
                EnsurePreprocessors();
                return _Preprocessors;
            }
        }

        #endregion

        #region Methods

        void ClearCurrentPreprocessor()
        {
            DebugX.WriteLine("{0}.ClearCurrentPreprocessor", GetType().FriendlyName());
            // Resetting before dropping the reference lets the preprocessor start clean when it is
            // offered a later scan.
            _CurrentPreprocessor.Reset();
            _CurrentPreprocessor = null;
        }

        void EnsurePreprocessors()
        {
            if (_Preprocessors != null || _WeakScanner == null)
                return;

            var preprocessorStore = new ExtensibleStore<IScanner, IScanPreprocessor>();
            // If the lookup fails, the scanner is kept and the lookup is repeated on the next
            // access.
            if (preprocessorStore.TryGetItems(_WeakScanner.Value, out _Preprocessors))
                _WeakScanner = null;
        }

        public bool TryGetScanData([NotNull] byte[] value, Action<byte[], object> sendCommandCallback, out IScanResult result)
        {
            result = null;

            try
            {
                // A current preprocessor receives follow-up chunks without the command callback.
                // If it has timed out, hit an error or rejects this chunk, it is reset and the
                // chunk is offered again below.
                if (_CurrentPreprocessor != null
                    && (!_CurrentPreprocessor.IsActive
                        || !_CurrentPreprocessor.TryProcess(value, null)))
                {
                    ClearCurrentPreprocessor();
                }

                if (_CurrentPreprocessor == null)
                {
                    IScanPreprocessor preprocessor = null;
                    var bytes = value;
                    // The first preprocessor in store order that accepts the chunk wins. Each one
                    // that declines is reset, so that its error flag does not block later scans.
                    foreach (var p in Preprocessors)
                    {
                        //this verifies that it is capable of processing the data
                        if (p.TryProcess(bytes, sendCommandCallback))
                        {
                            preprocessor = p;
                            break;
                        }

                        p.Reset();
                    }

                    if (preprocessor == null)
                    {
                        // Nothing claimed the bytes, so the pass-through keeps them as a
                        // non-command result. That result is complete at once and is cleared
                        // below, so the chunk comes back unchanged.
                        preprocessor = Empty;
                        preprocessor.TryProcess(bytes, null);
                    }

                    _CurrentPreprocessor = preprocessor;
                }

                var c = _CurrentPreprocessor;
                if (c != null)
                {
                    // A verifying preprocessor exposes its interim result before it is complete;
                    // the caller still gets false unless that result carries bytes.
                    if (c.IsVerifying || c.IsComplete)
                    {
                        var p = _CurrentPreprocessor;
                        if (p != null)
                            result = p.Result;
                    }

                    if (c.IsComplete)
                        ClearCurrentPreprocessor();
                }
            }
            catch
            {
                // On any failure, every preprocessor leaves verifying mode and the current one is
                // cleared before the exception propagates.
                foreach (var p in Preprocessors)
                {
                    p.IsVerifying = false;
                }

                ClearCurrentPreprocessor();
                throw;
            }

            return result != null
                   && result.ResultBytes != null;
        }
        #endregion

        #region Object Type

        static IScanPreprocessor _Empty = new EmptyScanPreprocessor();

        class EmptyScanPreprocessor : ScanPreprocessorBase
        {
            #region Fields

            /// <summary>
            /// Holds the last chunk handed over. It is null after Reset, which keeps IsComplete
            /// false.
            /// </summary>
            byte[] _Result;

            #endregion

            #region ScanPreprocessorBase

            public override bool IsVerifying
            {
                get { return false; }
                set { }
            }

            public override IScanResult Result
            { get { return new ScanResult(false, _Result); } }

            protected override TimeSpan Timeout
            { get { return TimeSpan.FromMilliseconds(100); } }

            protected override void Reset()
            {
                Log.AddNormal("********* EmptyScanPreprocessor Reset()");
                _Result = null;
            }

            protected override bool TryProcess(byte[] value, Action<byte[], object> sendCommandCallback)
            {
                Log.AddNormal("********* EmptyScanPreprocessor.TryParse");
                _Result = value;
                return true;
            }

            #endregion
        }
        #endregion
    }
}
