/*
 * Copies one scan result out of a native SCAN_BUFFER block into managed properties. The ScanData
 * constructor reads the header struct and, only when the status is SUCCESS, works out the aux data
 * format, copies the primary data as either a Unicode string or raw bytes, and then builds an
 * AuxiliaryData from the same handle and struct. AuxiliaryData reads the outer object's Result,
 * MultiPart, AuxDataFormat and IsText, so these must be set before it is built. On both classes,
 * Text and RawData throw InvalidDataTypeException when the data is of the other kind.
 */
using System;
using System.Drawing;
using System.IO;
using System.Native;
using System.Runtime.InteropServices;
using System.Text;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
    internal class ScanData
    {
        #region variables

        private byte[] _ScanBytes;
        private string _ScanText;

        #endregion variables

        #region constructors

        /// <summary>
        /// When the status is not SUCCESS, only the six header fields are set and AuxData stays
        /// null.
        /// </summary>
        internal ScanData(SafeHandle scanBuffer)
        {
            var scnBuffer = MarshalSafe.ToStruct<SCAN_BUFFER>(scanBuffer);

            BufferSize = scnBuffer.DataBuffSize;
            Length = scnBuffer.DataLength;
            Result = scnBuffer.Status;
            RequestId = scnBuffer.RequestId;
            Source = scnBuffer.Source;
            MultiPart = scnBuffer.MultiPart;

            if (Result == Results.SUCCESS)
            {
                // With Used of at least 152, the buffer's own AuxDataFormat field is read; below
                // that, the format is inferred from MultiPart alone.
                if (scnBuffer.Used >= 152u)
                {
                    // uint.MaxValue is treated as "no format given": UNKNOWN for multipart scans,
                    // NO_DATA otherwise.
                    if (scnBuffer.AuxDataFormat == uint.MaxValue)
                    {
                        if (MultiPart)
                        {
                            AuxDataFormat = AUX_FORMATS.UNKNOWN;
                        }
                        else
                        {
                            AuxDataFormat = AUX_FORMATS.NO_DATA;
                        }
                    }
                    else
                    {
                        AuxDataFormat = (AUX_FORMATS)(int)scnBuffer.AuxDataFormat;
                    }
                }
                else
                {
                    if (MultiPart)
                    {
                        AuxDataFormat = AUX_FORMATS.BARCODE_DATA;
                    }
                    else
                    {
                        AuxDataFormat = AUX_FORMATS.NO_DATA;
                    }
                }

                Type = scnBuffer.DecoderType;

                TimeStamp = scnBuffer.TimeStamp.ToDateTime(DateTimeKind.Unspecified);
                // Exactly one of _ScanText and _ScanBytes is filled and the other is null; the
                // binary copy takes Length bytes starting at OffsetDataBuff.
                ReaderDataType = scnBuffer.Text ? ScanDataFormats.Text : ScanDataFormats.Blob;
                _ScanText = scnBuffer.Text ? MarshalSafe.ToStringUni(scanBuffer, scnBuffer.OffsetDataBuff) : null;
                _ScanBytes = scnBuffer.Text ? null : MarshalSafe.ToBinary(scanBuffer, scnBuffer.OffsetDataBuff, Length);

                // Passes this so AuxiliaryData can read Result, MultiPart, AuxDataFormat and
                // IsText, which are all assigned above, so this call must stay last.
                AuxData = new AuxiliaryData(scanBuffer, ref scnBuffer, this);
            }
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// The copy is shallow, so the clone shares the same byte array and AuxiliaryData instance.
        /// </summary>
        internal object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Throws InvalidDataTypeException for blob scans, because the Text getter does.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        #endregion methods

        #region properties

        public AuxiliaryData AuxData { get; private set; }
        public AUX_FORMATS AuxDataFormat { get; private set; }
        public int BufferSize { get; private set; }

        public bool IsAllocated
        {
            get { return Length > 0; }
        }

        public bool IsText
        {
            get { return ReaderDataType == ScanDataFormats.Text; }
        }

        public int Length { get; private set; }
        public bool MultiPart { get; private set; }

        public byte[] RawData
        {
            get
            {
                if (IsText)
                {
                    throw new InvalidDataTypeException();
                }
                return _ScanBytes;
            }
        }

        /// <summary>
        /// Reinterprets the buffer size as a ReaderDataLengths value by a plain cast.
        /// </summary>
        public ReaderDataLengths ReaderDataLengths
        {
            get { return (ReaderDataLengths)BufferSize; }
        }

        public ScanDataFormats ReaderDataType { get; private set; }
        public int RequestId { get; private set; }
        public Results Result { get; private set; }
        public string Source { get; private set; }

        public string Text
        {
            get
            {
                if (!IsText)
                {
                    throw new InvalidDataTypeException();
                }
                return _ScanText;
            }
        }

        public DateTime TimeStamp { get; private set; }
        public DecoderTypes Type { get; private set; }

        /// <summary>
        /// Scanned barcode type in Hex format.
        /// </summary>
        public string TypeHex
        {
            // For example, a Type of 10 gives "0x0A"; X2 is only a minimum width, so values above
            // 255 give more digits.
            get { return "0x" + ((int)Type).ToString("X2"); }
        }

        #endregion properties

        #region subclasses

        internal class AuxiliaryData
        {
            #region variables

            private byte[] _AuxBytes;
            private Bitmap _Bitmap;
            private bool _Text;
            private string _AuxText;

            IMAGE_FORMAT _ImageFormat = IMAGE_FORMAT.JPEG;

            #endregion variables

            internal AuxiliaryData(SafeHandle scanBuffer, ref SCAN_BUFFER scnBuffer, ScanData scandata)
            {
                // The primary data's Text flag, not the aux format, decides which of Text and
                // RawData below will throw.
                _Text = scnBuffer.Text;

                // ScanData only calls this on SUCCESS, so this guards against direct use with a
                // failed scan.
                if (scandata.Result != Results.SUCCESS)
                {
                    throw new InvalidOperationException();
                }

                if (scandata.MultiPart)
                {
                    byte[] auxData = MarshalSafe.ToBinary(scanBuffer, scnBuffer.OffsetAuxDataBuff, scnBuffer.AuxDataLength);

                    switch (scandata.AuxDataFormat)
                    {
                        case AUX_FORMATS.BARCODE_DATA:
                            // The aux buffer holds NumRemaining records, each a 3-byte header
                            // followed by data, so subtracting 3 per record leaves the data size.
                            // For example, AuxDataLength 13 with two records of lengths 4 and 3
                            // gives 13 - 6 = 7 bytes.
                            int numBytes = scnBuffer.AuxDataLength - (3 * scnBuffer.NumRemaining);

                            if (numBytes > 0)
                            {
                                byte[] aux = new byte[numBytes];
                                int idx = 0;
                                int outIdx = 0;
                                for (int i = 0; i < scnBuffer.NumRemaining; i++)
                                {
                                    // Header bytes 1 and 2 form a big-endian length and byte 0 is
                                    // not read. In the example, the first header gives 4,
                                    // auxData[3..6] is copied and idx moves to 7; the second gives
                                    // 3, so auxData[10..12] is copied and idx ends at 13.
                                    int numberBytes = 256 * Convert.ToInt32(auxData[idx + 1]) + Convert.ToInt32(auxData[idx + 2]);
                                    for (int j = 0; j < numberBytes; j++)
                                    {
                                        aux[outIdx++] = auxData[idx + 3 + j];
                                    }
                                    idx += numberBytes + 3;
                                }

                                // Aux text is decoded as ASCII, unlike the primary text, which is
                                // read through ToStringUni.
                                if (scandata.IsText)
                                {
                                    _AuxText = Encoding.ASCII.GetString(aux, 0, aux.Length);
                                }
                                else
                                {
                                    _AuxBytes = aux;
                                }

                                // Length is set only when numBytes is positive; otherwise it stays
                                // 0 and both _AuxText and _AuxBytes stay null.
                                Length = numBytes;
                            }
                            break;

                        case AUX_FORMATS.IMAGE_DATA:
                            {
                                // The image record starts with a 5-byte header: byte 0 is the
                                // format, bytes 1-2 the height and bytes 3-4 the width, each
                                // big-endian. For example, bytes 1 and 224 give a height of 480.
                                _ImageFormat = (IMAGE_FORMAT)(auxData[0]);
                                ImageHeight = auxData[1] * 256 + auxData[2];
                                ImageWidth = auxData[3] * 256 + auxData[4];

                                int byteCnt = auxData.Length - 5;
                                byte[] imgData = new byte[byteCnt];
                                Array.Copy(auxData, 5, imgData, 0, imgData.Length);

                                // The rest of the bytes become ImageStream, which the Bitmap below
                                // is built from, so the stream is kept as a property rather than
                                // dropped.
                                ImageStream = new MemoryStream(imgData);
                                Length = imgData.Length;

                                if (_Bitmap != null)
                                {
                                    _Bitmap.Dispose();
                                    _Bitmap = null;
                                }

                                _Bitmap = new Bitmap(ImageStream);
                            }
                            break;

                        case AUX_FORMATS.NO_DATA:
                            // nothing to do
                            break;

                        // Any other format value, UNKNOWN included, keeps the whole aux buffer as
                        // raw bytes. RawData will still throw if the primary data was text.
                        default: // AUX_FORMATS.UNKNOWN
                            {
                                _AuxBytes = auxData;
                                Length = scnBuffer.AuxDataLength;
                            }
                            break;
                    }
                }
                else
                {
                    // A non-multipart scan carries no aux data, so Text returns an empty string
                    // while RawData and GetBitmap return null.
                    _AuxBytes = null;
                    _AuxText = string.Empty;
                    ImageStream = null;
                    _ImageFormat = IMAGE_FORMAT.JPEG;
                    ImageHeight = 0;
                    ImageWidth = 0;
                    _Bitmap = null;
                    Length = 0;
                }
            }

            /// <summary>
            /// Returns a bitmap containing the aux data. Returns null if not an image.
            /// </summary>
            /// <returns>The auxiliary data as a bitmap</returns>
            public Bitmap GetBitmap()
            {
                // Non-null only after an IMAGE_DATA record was decoded.
                return _Bitmap;
            }

            #region properties

            public IMAGE_FORMAT ImageFormat { get { return _ImageFormat; } }
            public int ImageHeight { get; private set; }
            public Stream ImageStream { get; private set; }
            public int ImageWidth { get; private set; }
            public int Length { get; private set; }

            public byte[] RawData
            {
                get
                {
                    if (_Text)
                    {
                        throw new InvalidDataTypeException();
                    }
                    return _AuxBytes;
                }
            }

            public string Text
            {
                get
                {
                    if (!_Text)
                    {
                        throw new InvalidDataTypeException();
                    }
                    return _AuxText;
                }
            }

            #endregion properties

            /// <summary>
            /// Throws InvalidDataTypeException when the primary data is not text.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }

        #endregion subclasses
    }
}
