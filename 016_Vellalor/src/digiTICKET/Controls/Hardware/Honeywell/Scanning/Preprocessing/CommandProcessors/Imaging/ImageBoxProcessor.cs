/*
 * Runs two inner CoreImageBoxProcessor instances one after the other and merges them into one
 * result. The constructor starts the first from the given command. When it reports completion, its
 * bytes are saved, it is disposed and the field is cleared. The next write must then parse a fresh
 * box command from the report to start the second, which is fed the same way. Both completion
 * flags must be set before Result returns anything.
 */
using System;
using System.IO;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging;
using Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.CommandProcessors.Imaging {
    /// <summary>
    /// A box result needs two command streams. The first one's bytes are kept as the result, and
    /// the second only marks completion.
    /// </summary>
    internal class ImageBoxProcessor : HoneywellCommandProcessor<ImageBoxCommand> {
        /// <summary>
        /// This is null between the two runs and after the second. A null here makes TryWrite parse
        /// a new command before it writes anything.
        /// </summary>
        private CoreImageBoxProcessor _CurrentProcessor;
        private Boolean _FirstProcessorIsComplete;
        private Byte[] _ResultBytes;
        private Boolean _SecondProcessorIsComplete;

        public override IScanResult Result {
            get {
                // Until both runs finish this returns null rather than an empty result, so the
                // preprocessor's IsComplete stays false.
                return (_FirstProcessorIsComplete && _SecondProcessorIsComplete ? new ScanResult(false, this._ResultBytes) : null);
            }
        }

        public ImageBoxProcessor(ImageBoxCommand command) : base(command) {
            this._CurrentProcessor = new CoreImageBoxProcessor(command);
        }

        public override Boolean TryWrite(Stream value) {
            Boolean retVal = false;
            // Once both flags are set, every further write returns false without reading the
            // stream.
            if(!_FirstProcessorIsComplete || !_SecondProcessorIsComplete) {
                if(_CurrentProcessor == null) {
                    DebugX.WriteLine("{0}.CreateSecondaryProcessor", GetType().FriendlyName());
                    CoreImageBoxProcessor secondaryProcessor;
                    // After the first stream finishes, the next report must start with another box
                    // command, or the write is rejected.
                    if(TryCreateSecondaryProcessor(value, out secondaryProcessor)) {
                        _CurrentProcessor = secondaryProcessor;
                    }
                }
                if(_CurrentProcessor != null) {
                    if(_CurrentProcessor.TryWrite(value)) {
                        if(_CurrentProcessor.IsComplete) {
                            // The bytes are taken before Dispose, because the inner processor is
                            // dropped right after.
                            Byte[] resultBytes = _CurrentProcessor.Result.ResultBytes;
                            _CurrentProcessor.Dispose();
                            _CurrentProcessor = null;
                            // A third completion would mean both streams were already done. The
                            // outer check should make this unreachable.
                            if(_FirstProcessorIsComplete && _SecondProcessorIsComplete) {
                                throw new InvalidOperationException();
                            }
                            if(!_FirstProcessorIsComplete) {
                                _FirstProcessorIsComplete = true;
                                this._ResultBytes = resultBytes;
                            }
                            else {
                                _SecondProcessorIsComplete = true;
                            }
                        }
                        // The write counts as accepted whenever the inner processor accepted it,
                        // whether or not that run has completed.
                        retVal = true;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// This succeeds only for a box command. If a command of another type is parsed, it returns
        /// false and that command's bytes stay consumed, because the helper rewinds only when
        /// nothing parsed.
        /// </summary>
        private static bool TryCreateSecondaryProcessor(Stream value, out CoreImageBoxProcessor result) {
            result = null;
            IHoneywellCommand secondaryCommand;
            if(value != null && HoneywellCommandHelper.TryParse(value, out secondaryCommand)) {
                ImageBoxCommand imageBoxCommand = secondaryCommand as ImageBoxCommand;
                if(imageBoxCommand != null) {
                    result = new CoreImageBoxProcessor(imageBoxCommand);
                }
            }
            return (result != null);
        }

    }
}
