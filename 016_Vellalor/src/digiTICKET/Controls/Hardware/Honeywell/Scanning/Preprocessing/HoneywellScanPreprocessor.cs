/*
 * Turns raw scanner report bytes into scan results by handing them to a Honeywell command
 * processor that lives across calls until Reset. The first chunk is parsed to pick the processor,
 * and that chunk and later ones are written to it. A VerifiableScanResult starts a verifying phase
 * whose key is then prefixed onto the next completed result. Results flagged as commands are sent
 * back through the callback, and the instance is forced complete.
 */
using System;
using System.IO;
using System.Linq;
using System.Native.DeviceManagement.Hid;
using System.Text;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.CommandProcessors;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging;
using Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing {
    internal class HoneywellScanPreprocessor : ScanPreprocessorBase {
        #region Fields

        /// <summary>
        /// Survives between TryProcess calls, so a multi-chunk transfer keeps feeding the same
        /// processor; only Reset clears it.
        /// </summary>
        private HoneywellCommandProcessor _CurrentProcessor;
        private bool _IsVerifying;
        private String _VerificationKey;

        #endregion

        #region Properties

        public bool ForceComplete { get; set; }

        /// <summary>
        /// True once forced after a command reply, or once the current processor has produced
        /// result bytes.
        /// </summary>
        public override bool IsComplete {
            get { return ForceComplete || (this.Result != null && this.Result.ResultBytes != null); }
        }

        public override bool IsVerifying {
            get { return this._IsVerifying; }
            set { this._IsVerifying = value; }
        }

        public override IScanResult Result {
            get { return (_CurrentProcessor != null ? _CurrentProcessor.Result : null); }
        }

        /// <summary>
        /// Two seconds is the timeout value this preprocessor reports to its base class.
        /// </summary>
        protected override TimeSpan Timeout {
            get { return TimeSpan.FromSeconds(2); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// ForceComplete is cleared only when a processor existed; with none, the flag is left as
        /// it was.
        /// </summary>
        protected override void Reset() {
            DebugX.WriteLine("{0}.Reset", this.GetType().FriendlyName());
            if(_CurrentProcessor != null) {
                _CurrentProcessor.Dispose();
                _CurrentProcessor = null;
                ForceComplete = false;
            }
        }

        protected override Boolean TryProcess(Byte[] value, Action<Byte[], Object> sendCommandCallback) {
            DebugX.WriteLine("{0}.TryProcess Len: {1}", this.GetType().FriendlyName(), (value != null ? value.Length : -1));
            Boolean retVal = false;
            // Null input does nothing and returns false.
            if(value != null) {
                using(Stream stream = new MemoryStream(value)) {
                    stream.Seek(0, SeekOrigin.Begin);
                    // Parsing happens only for the first chunk; if it fails, nothing is written
                    // and the verifying state is dropped below.
                    if(_CurrentProcessor == null) {
                        HoneywellCommandProcessor parsedCommandProcessor;
                        if(HoneywellCommandProcessor.TryParse(stream, out parsedCommandProcessor)) {
                            DebugX.WriteLine(String.Format("{0}.TryProcess TryParse TRUE: {1}", this.GetType().FriendlyName(), parsedCommandProcessor));
                            _CurrentProcessor = parsedCommandProcessor;
                        }
                        else {
                            DebugX.WriteLine(String.Format("{0}.TryProcess TryParse FALSE {0}", this.GetType().FriendlyName()));
                        }
                    }
                    if(_CurrentProcessor != null) {
                        retVal = _CurrentProcessor.TryWrite(stream);
                        if(retVal) {
                            DebugX.WriteLine(String.Format("{0}.TryProcess retVal is TRUE", this.GetType().FriendlyName()));
                            // Entering verification stores only the key; this result's bytes are
                            // left as they are.
                            if(!this.IsVerifying) {
                                DebugX.WriteLine(String.Format("{0}.TryProcess Not verifying {0}", this.GetType().FriendlyName()));

                                VerifiableScanResult _VerifiableScan = (_CurrentProcessor.Result as VerifiableScanResult);
                                if(_VerifiableScan != null) {
                                    DebugX.WriteLine(String.Format("TryProcess Is Verifiable, let's start verifying {0}", this.GetType().FriendlyName()));
                                    _IsVerifying = true;
                                    _VerificationKey = _VerifiableScan.Key;
                                }
                            }
                            else {
                                DebugX.WriteLine(String.Format("{0}.TryProcess IS verifying", this.GetType().FriendlyName()));
                                if(_CurrentProcessor.Result != null && _CurrentProcessor.Result.ResultBytes != null) {
                                    DebugX.WriteLine(String.Format("{0}.TryProcess IS verifying, let's finish it", this.GetType().FriendlyName()));
                                    // Prefixes the stored key and a bar, in ASCII, to the finished
                                    // bytes: key "K7" and bytes 01 02 give 4B 37 7C 01 02.
                                    _CurrentProcessor.ResultBytes = Encoding.ASCII.GetBytes(_VerificationKey + "|").Concat(_CurrentProcessor.Result.ResultBytes);
                                    _IsVerifying = false;
                                    _VerificationKey = null;
                                }
                            }

                            // Command results are replies for the device. A copy of the bytes is
                            // sent with the user-acknowledge usage, and the bytes are cleared.
                            // ForceComplete then marks the scan done even though the result now
                            // holds no bytes.
                            if(_CurrentProcessor.Result != null && _CurrentProcessor.Result.IsCommand) {
                                DebugX.WriteLine(String.Format("{0}.TryProcess Result is a Command {0}", this.GetType().FriendlyName()));
                                Byte[] rb = _CurrentProcessor.Result.ResultBytes;
                                if(rb != null) {
                                    DebugX.WriteLine(String.Format("{0}.TryProcess Result is a Command, with results! {0}", this.GetType().FriendlyName()));
                                    sendCommandCallback(rb.ToArray(), new Usage((UInt16)UsagePage.NonStandardBarcodeScanner, (UInt16)Honeywell.UsageId.UserAcknowledge));
                                    _CurrentProcessor.Result.ResultBytes = null;
                                    this.ForceComplete = true;
                                }
                            }
                        }
                        else {
                            DebugX.WriteLine(String.Format("{0}TryProcess retVal is FALSE {0}", this.GetType().FriendlyName()));
                        }

                    }
                    else {
                        // No processor could be parsed for this data, so any pending verification
                        // is abandoned.
                        this._IsVerifying = false;
                    }
                }
            }
            return retVal;
        }

        #endregion
    }
}
