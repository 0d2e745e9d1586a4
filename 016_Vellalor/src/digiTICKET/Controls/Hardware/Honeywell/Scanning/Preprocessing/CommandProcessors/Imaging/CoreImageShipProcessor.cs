/*
 * Collects an image sent after a command. Each chunk first feeds the command's modifiers, and
 * after a group-separator byte it goes into an in-memory buffer that is retried as a GDI+ bitmap
 * after every append. Once the buffer decodes, its bytes become the result and the buffer is
 * released, so any later write throws. State carries across TryWrite calls, so one instance
 * handles one image spread over many chunks.
 */
using System;
using System.Drawing;
using System.IO;
using static System.Native.Win32;
using System.Runtime.InteropServices;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging;
using Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.CommandProcessors.Imaging {
    internal class CoreImageShipProcessor : HoneywellCommandProcessor<ImageShipCommand> {
        /// <summary>
        /// ASCII group separator that ends the modifier section and starts the image payload.
        /// </summary>
        const Byte GROUP_SEPERATOR = 0x1D;

        private Boolean _ParsingCommandModifiers = true;
        private Stream _OutputStream;
        private Byte[] _ResultBytes;

        /// <summary>
        /// The result bytes stay null until the buffered data decodes as an image.
        /// </summary>
        public override IScanResult Result {
            get {
                return new ScanResult(false, _ResultBytes);
            }
        }

        public CoreImageShipProcessor(ImageShipCommand command) : base(command) {
            this._OutputStream = new MemoryStream();
        }

        public override Boolean TryWrite(Stream value) {
            if(this._OutputStream == null) {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            Boolean retVal = false;
            if(value != null && !this.IsComplete) {
                retVal = true;
                // Skipped once the separator has been seen, so later chunks go straight to the
                // image buffer.
                if(_ParsingCommandModifiers) {
                    while(Command.TrySetModifier(value)) { /* NOP */ }
                    int currentByte;
                    if((currentByte = value.ReadByte()) > -1) {
                        if(currentByte == GROUP_SEPERATOR) {
                            _ParsingCommandModifiers = false;
                        }
                        else {
                            // Not a separator: step back one byte so the next modifier pass reads
                            // it again, which needs a seekable input.
                            value.Seek(-1, SeekOrigin.Current);
                        }
                    }
                }
                if(!_ParsingCommandModifiers && value.Position < value.Length) {
                    this._OutputStream.Write(value);
                    // Decoding the whole buffer after each chunk means a partial image keeps
                    // failing until its last bytes arrive.
                    if(IsImage(this._OutputStream)) {
                        DebugX.WriteLine("{0} Image stream is valid", this.GetType().FriendlyName());
                        this._ResultBytes = this._OutputStream.ToByteArray();
                        this._OutputStream.Dispose();
                        this._OutputStream = null;
                    }
                }
            }
            return retVal;
        }

        protected override void Dispose(Boolean disposing) {
            if(this._OutputStream != null) {
                this._OutputStream.Dispose();
                this._OutputStream = null;
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Seeks to the start so GDI+ decodes the whole stream, then restores the caller's position
        /// in finally. An empty stream or any exception counts as not an image.
        /// </summary>
        private static bool IsImage(Stream value) {
            bool isImage = false;
            if(value.Length > 0) {
                long originalPosition = value.Position;
                SafeHandle handle = null;
                try {
                    value.Seek(0, SeekOrigin.Begin);
                    if(Gdip.TryCreateBitmapFromStream(value, out handle)) {
                        handle.Dispose();
                        isImage = true;
                    }
                }
                catch {
                    isImage = false;
                }
                finally {
                    value.Seek(originalPosition, SeekOrigin.Begin);
                }
            }
            return isImage;
        }
    }
}
