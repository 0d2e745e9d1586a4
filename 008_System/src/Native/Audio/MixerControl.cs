using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Native;

namespace System.Native.Audio
{
    /// <summary>
    /// Writes wave sample data after space reserved for the RIFF header. The header itself is
    /// written only by Flush, so call Flush after the last data write.
    /// </summary>
    internal class RiffStreamWriter : BinaryWriter
    {
        private WAVEFORMATEX _Format;

        /// <summary>
        /// Returns the wave format
        /// </summary>
        public virtual WAVEFORMATEX Format
        {
            get { return _Format; }
        }

        /// <summary>
        /// Creates a new RiffStreamWriter instance
        /// </summary>
        /// <param name="stream">The outstream</param>
        /// <param name="format">The wave format</param>
        public RiffStreamWriter(Stream stream, ref WAVEFORMATEX format)
            : base(stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            _Format = format;
            // Skips past the header so BinaryWriter output starts where the data chunk begins.
            // This needs a seekable stream. An unseekable one throws here.
            stream.Seek(GetHeaderSize(ref format), SeekOrigin.Begin);
        }

        /// <summary>
        /// Flushes the stream and adds the wave header if needed.
        /// </summary>
        public override void Flush()
        {
            base.Flush();

            // Write the header if needed
            Stream stream = OutStream;
            long current = stream.Position;
            stream.Seek(0, SeekOrigin.Begin);
            // The header sizes come from the current stream length. The RIFF size is Length - 8,
            // and the data size is Length minus the header size. For a 46-byte header and 1000
            // data bytes, Length is 1046, so RIFF size is 1038 and data size is 1000.
            WriteHeader(stream, ref _Format);
            // Restores the saved position so later writes keep appending sample data rather than
            // overwriting the header.
            stream.Seek(current, SeekOrigin.Begin);
        }

        /// <summary>
        /// Releases unmanaged resources and optionally released managed resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Base disposal is skipped, so the output stream is not closed here and stays with
                // the caller. Nothing here flushes, so the header is not written on dispose.
                OutStream = null;
            }
        }

        /// <summary>
        /// Returns the header size for the given wave format struct
        /// </summary>
        /// <param name="format">The wave foramt struct</param>
        /// <returns>The header size</returns>
        internal static int GetHeaderSize(ref WAVEFORMATEX format)
        {
            // Counts RIFF, size, WAVE, "fmt ", format size, format, data and data size, which is
            // 28 + SizeOf(format). A format that marshals to 18 bytes gives 46. This must match
            // the bytes WriteHeader emits, or the header overlaps the data.
            return sizeof(int) + sizeof(int) + Encoding.ASCII.GetBytes("WAVE").Length +
                Encoding.ASCII.GetBytes("fmt ").Length + sizeof(int) + Marshal.SizeOf(format) +
                Encoding.ASCII.GetBytes("data").Length + sizeof(int);
        }

        /// <summary>
        /// Writes the header 
        /// </summary>
        /// <param name="stream">The outstream</param>
        /// <param name="format">The wave format</param>
        internal static void WriteHeader(Stream stream, ref WAVEFORMATEX format)
        {
            // Write RIFF identifier
            stream.Write(Encoding.ASCII.GetBytes("RIFF"), 0, 4);

            // Write size
            stream.Write(BitConverter.GetBytes((int)(stream.Length - (stream.Position + 4))), 0, 4);
            // Write wave identifier
            stream.Write(Encoding.ASCII.GetBytes("WAVE"), 0, 4);

            // Write fmt identifier
            stream.Write(Encoding.ASCII.GetBytes("fmt "), 0, 4);
            // The format chunk size field is written from this buffer's length, so its length must
            // equal Marshal.SizeOf(format) used in GetHeaderSize.
            byte[] formatBuffer = MarshalBinary.StructToBinary(format);
            // Write format size
            stream.Write(BitConverter.GetBytes(formatBuffer.Length), 0, 4);
            // Write format
            stream.Write(formatBuffer, 0, formatBuffer.Length);

            // Write data identifier
            stream.Write(Encoding.ASCII.GetBytes("data"), 0, 4);
            // Write data size
            stream.Write(BitConverter.GetBytes((int)(stream.Length - (stream.Position + 4))), 0, 4);
        }
    }

    /// <summary>
    /// Mixer control base class
    /// </summary>
    internal abstract class MixerControl
    {
        /// <summary>
        /// Holds the MIXERCONTROL description this control was created from. The name, type and
        /// range are read from it, not queried again.
        /// </summary>
        private MIXERCONTROL _Control;

        /// <summary>
        /// Returns the mixer control
        /// </summary>
        protected MIXERCONTROL Control
        {
            get { return _Control; }
            private set { _Control = value; }
        }

        /// <summary>
        /// Returns the control type
        /// </summary>
        public MIXERCONTROL_CONTROLTYPE ControlType { get { return Control.ControlType; } }

        /// <summary>
        /// Returns the name of the control
        /// </summary>
        public string Name { get { return Control.Name; } }

        /// <summary>
        /// Creates a new Control instance
        /// </summary>
        /// <param name="mixerControl"></param>
        protected MixerControl(MIXERCONTROL mixerControl)
        {
            Control = mixerControl;
        }

        /// <summary>
        /// Returns a string that represents the current control
        /// </summary>
        /// <returns>Returns a string that represents the current control</returns>
        public override string ToString()
        {
            return string.Format("{0} {1}", Name, ControlType);
        }

        /// <summary>
        /// Creates a new mixer control
        /// </summary>
        /// <param name="mixerIndex"></param>
        /// <param name="mixerFlags"></param>
        /// <param name="mixerControl"></param>
        /// <param name="channels"></param>
        /// <returns></returns>
        internal static MixerControl CreateMixerControl(int mixerIndex, MIXER_OBJECTF mixerFlags, MIXERCONTROL mixerControl, int channels)
        {
            MixerControl result;

            // Maps a native control type to the wrapper class that matches its detail layout. Any
            // type not listed throws NotSupportedException.
            switch (mixerControl.ControlType)
            {
                #region Boolean

                // CUSTOM controls get the non-generic wrapper, which exposes only the name and
                // type and has no value access.
                case MIXERCONTROL_CONTROLTYPE.CUSTOM:
                    result = new CustomMixerControl(mixerControl);
                    break;

                case MIXERCONTROL_CONTROLTYPE.BOOLEANMETER:
                case MIXERCONTROL_CONTROLTYPE.BOOLEAN:
                case MIXERCONTROL_CONTROLTYPE.ONOFF:
                case MIXERCONTROL_CONTROLTYPE.MUTE:
                case MIXERCONTROL_CONTROLTYPE.MONO:
                case MIXERCONTROL_CONTROLTYPE.LOUDNESS:
                case MIXERCONTROL_CONTROLTYPE.STEREOENH:
                case MIXERCONTROL_CONTROLTYPE.BUTTON:
                case MIXERCONTROL_CONTROLTYPE.BASS_BOOST:
                // Select, mux and mixer controls are read through boolean details as well.
                case MIXERCONTROL_CONTROLTYPE.SINGLESELECT:
                case MIXERCONTROL_CONTROLTYPE.MUX:
                case MIXERCONTROL_CONTROLTYPE.MULTIPLESELECT:
                case MIXERCONTROL_CONTROLTYPE.MIXER:
                    result = new BooleanMixerControl(mixerIndex, mixerFlags, mixerControl, channels);
                    break;

                #endregion Boolean

                #region Signed

                case MIXERCONTROL_CONTROLTYPE.SIGNED:
                case MIXERCONTROL_CONTROLTYPE.SIGNEDMETER:
                case MIXERCONTROL_CONTROLTYPE.PEAKMETER:
                case MIXERCONTROL_CONTROLTYPE.DECIBELS:
                case MIXERCONTROL_CONTROLTYPE.SLIDER:
                case MIXERCONTROL_CONTROLTYPE.PAN:
                case MIXERCONTROL_CONTROLTYPE.QSOUNDPAN:
                    result = new SignedMixerControl(mixerIndex, mixerFlags, mixerControl, channels);
                    break;

                #endregion Signed

                #region Unsigned

                case MIXERCONTROL_CONTROLTYPE.UNSIGNEDMETER:
                case MIXERCONTROL_CONTROLTYPE.UNSIGNED:
                case MIXERCONTROL_CONTROLTYPE.PERCENT:
                case MIXERCONTROL_CONTROLTYPE.VOLUME:
                case MIXERCONTROL_CONTROLTYPE.BASS:
                case MIXERCONTROL_CONTROLTYPE.TREBLE:
                case MIXERCONTROL_CONTROLTYPE.EQUALIZER:
                case MIXERCONTROL_CONTROLTYPE.MICROTIME:
                case MIXERCONTROL_CONTROLTYPE.MILLITIME:
                case MIXERCONTROL_CONTROLTYPE.FADER:
                    result = new UnsignedMixerControl(mixerIndex, mixerFlags, mixerControl, channels);
                    break;

                #endregion Unsigned

                default:
                    throw new NotSupportedException("Unsupported mixer control type");
            }

            return result;
        }
    }

    /// <summary>
    /// Mixer control base class
    /// </summary>
    /// <typeparam name="TDetails">The details type</typeparam>
    internal abstract class MixerControl<TDetails> : MixerControl
    {
        private int _Channels;
        private int _MixerIndex;
        private MIXER_OBJECTF _MixerType;

        /// <summary>
        /// Returns or sets the control details
        /// </summary>
        protected TDetails[] Details
        {
            get { return GetDetails(); }
            set { SetDetails(value); }
        }

        /// <summary>
        /// Creates a new Control instance
        /// </summary>
        /// <param name="mixerIndex">Index of the mixer device</param>
        /// <param name="mixerType">The mixer type</param>
        /// <param name="mixerControl">The mixer control details</param>
        /// <param name="channels">The number of channels</param>
        protected MixerControl(int mixerIndex, MIXER_OBJECTF mixerType, MIXERCONTROL mixerControl, int channels)
            : base(mixerControl)
        {
            _MixerIndex = mixerIndex;
            _MixerType = mixerType;

            // We need channels = 0 for custom controls
            if (typeof(TDetails) == typeof(CustomMixerControl))
                _Channels = 0;
            else
                // Do not allow multiple channels for uniform controls
                _Channels = (mixerControl.Control & MIXERCONTROL_CONTROLF.UNIFORM) == 0 ? channels : 1;
        }

        /// <summary>
        /// Returns the mixer details
        /// </summary>
        /// <returns>The mixer details</returns>
        private TDetails[] GetDetails()
        {
            // The buffer holds one detail element per channel for each item. For example, 2 channels
            // of a 4-byte detail need an 8-byte buffer. Owner carries MultipleItems only when the MULTIPLE
            // flag is set, and is zero otherwise.
            int size = Marshal.SizeOf(typeof(TDetails));
            MIXERCONTROLDETAILS details = new MIXERCONTROLDETAILS
            {
                Struct = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS)),
                ControlID = Control.ControlID,
                Channels = _Channels,
                Owner = (Control.Control & MIXERCONTROL_CONTROLF.MULTIPLE) != 0 ? (IntPtr)Control.MultipleItems : IntPtr.Zero,
                DetailsSize = size
            };

            TDetails[] result;
            // The pointer from DangerousGetHandle is valid only inside this using block. The
            // details are copied out to a managed array before the buffer is freed.
            using (SafeHandle buffer = Win32.Alloc(details.DetailsSize * GetItemCount(), MemoryAllocationType.CoMemTask))
            {
                details.Details = buffer.DangerousGetHandle();
                Win32.MixerGetControlDetails(_MixerIndex, ref details, _MixerType);
                result = MarshalSafe.ToArray<TDetails>(buffer, GetItemCount());
            }

            return result;
        }

        /// <summary>
        /// Returns the number of detail elements, channels times items for MULTIPLE controls
        /// </summary>
        /// <returns>The number of detail elements</returns>
        private int GetItemCount()
        {
            return (Control.Control & MIXERCONTROL_CONTROLF.MULTIPLE) != 0 ? _Channels * (int)Control.MultipleItems : _Channels;
        }

        /// <summary>
        /// Sets the current mixer details
        /// </summary>
        /// <param name="value">The new mixer details</param>
        private void SetDetails(TDetails[] value)
        {
            // The array must have exactly one element per channel and item, or this throws
            // ArgumentOutOfRangeException. A null array throws NullReferenceException on .Length.
            if (value.Length != GetItemCount()) throw new ArgumentOutOfRangeException("value");
            int size = Marshal.SizeOf(typeof(TDetails));
            MIXERCONTROLDETAILS details = new MIXERCONTROLDETAILS
            {
                Struct = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS)),
                ControlID = Control.ControlID,
                Channels = _Channels,
                Owner = (Control.Control & MIXERCONTROL_CONTROLF.MULTIPLE) != 0 ? (IntPtr)Control.MultipleItems : IntPtr.Zero,
                DetailsSize = size
            };

            using (SafeHandle buffer = Win32.Alloc(details.DetailsSize * GetItemCount(), MemoryAllocationType.CoMemTask))
            {
                details.Details = buffer.DangerousGetHandle();
                for (int i = 0; i < value.Length; i++)
                    Marshal.StructureToPtr(value[i], new IntPtr(details.Details.ToInt64() + (long)i * size), false);
                Win32.MixerSetControlDetails(_MixerIndex, ref details, _MixerType);
            }
        }
    }

    #region Boolean

    /// <summary>
    /// Mixer control of type BOOLEAN
    /// </summary>
    internal class BooleanMixerControl : MixerControl<MIXERCONTROLDETAILS_BOOLEAN>
    {
        /// <summary>
        /// Returns or sets if the control is on or off
        /// </summary>
        public bool Value
        {
            // Every Details access is a fresh native query. Only channel 0 is read.
            get { return Details[0].Value == 1; }
            set
            {
                // Reads the current state first, so setting the value it already has makes no
                // native set call.
                MIXERCONTROLDETAILS_BOOLEAN[] details = Details;
                if ((details[0].Value == 1) != value)
                {
                    int channels = (Control.Control & MIXERCONTROL_CONTROLF.MULTIPLE) != 0 ? details.Length / (int)Control.MultipleItems : details.Length;
                    for (int i = 0; i < channels; i++) details[i].Value = value ? 1 : 0;
                    Details = details;
                }
            }
        }

        /// <summary>
        /// Initializes a new DetailsMixerControl instance
        /// </summary>
        /// <param name="mixerIndex">Index of the mixer device</param>
        /// <param name="mixerType">The mixer type</param>
        /// <param name="control">The mixer control details</param>
        /// <param name="channels">The number of channels</param>
        internal BooleanMixerControl(int mixerIndex, MIXER_OBJECTF mixerType, MIXERCONTROL control, int channels)
            : base(mixerIndex, mixerType, control, channels)
        {
        }
    }

    #endregion Boolean

    #region Custom

    /// <summary>
    /// Mixer control of type CUSTOM
    /// </summary>
    internal class CustomMixerControl : MixerControl
    {
        /// <summary>
        /// Initializes a new CUSTOM mixer control instance
        /// </summary>
        /// <param name="control">The mixer control details</param>
        internal CustomMixerControl(MIXERCONTROL control)
            : base(control)
        {
        }
    }

    #endregion Custom

    #region Signed

    /// <summary>
    /// Mixer control of type SIGNED
    /// </summary>
    internal class SignedMixerControl : MixerControl<MIXERCONTROLDETAILS_SIGNED>
    {
        /// <summary>
        /// Returns the max value of the mixer control
        /// </summary>
        public int MaxValue { get { return Control.Maximum; } }

        /// <summary>
        /// Returns the min value of the mixer control
        /// </summary>
        public int MinValue { get { return ((int)Control.Minimum); } }

        /// <summary>
        /// Returns the value as percent
        /// </summary>
        public double Percent
        {
            // Worked example: with min -100, max 100 and value 0, the result is 50. If max equals
            // min, the double division gives NaN or Infinity instead of throwing.
            get { return 100.0 * (this.Value - this.MinValue) / (this.MaxValue - this.MinValue); }
            // The cast truncates toward zero. For example, 25% of -100..100 gives -100 + 50 = -50.
            set { this.Value = this.MinValue + (int)((value / 100.0) * (this.MaxValue - this.MinValue)); }
        }

        /// <summary>
        /// Returns or sets the value
        /// </summary>
        public int Value
        {
            // Reads channel 0 only. Other channels of a non-uniform control are not reflected.
            get { return Details[0].Value; }
            set
            {
                MIXERCONTROLDETAILS_SIGNED[] details = Details;
                for (int i = 0; i < details.Length; i++) details[i].Value = value;
                Details = details;
            }
        }

        /// <summary>
        /// Initializes a new SIGNED mixer control instance
        /// </summary>
        /// <param name="mixerIndex">Index of the mixer device</param>
        /// <param name="mixerType">The mixer type</param>
        /// <param name="control">The mixer control details</param>
        /// <param name="channels">The number of channels</param>
        internal SignedMixerControl(int mixerIndex, MIXER_OBJECTF mixerType, MIXERCONTROL control, int channels)
            : base(mixerIndex, mixerType, control, channels)
        {
        }

        public override string ToString()
        {
            return string.Format("{0} {1}%", base.ToString(), Percent);
        }
    }

    #endregion Signed

    #region Unsigned

    /// <summary>
    /// Mixer control of type UNSIGNED
    /// </summary>
    internal class UnsignedMixerControl : MixerControl<MIXERCONTROLDETAILS_UNSIGNED>
    {
        /// <summary>
        /// Returns the max value of the mixer control
        /// </summary>
        public uint MaxValue { get { return (uint)Control.Maximum; } }

        /// <summary>
        /// Returns the min value of the mixer control
        /// </summary>
        public uint MinValue { get { return (uint)Control.Minimum; } }

        /// <summary>
        /// Returns the value as percent
        /// </summary>
        public double Percent
        {
            // The subtraction is unsigned, so a value below MinValue wraps to a huge number. For
            // example, min 0, max 100 and value 40 gives 40.
            get { return 100.0 * (this.Value - this.MinValue) / (this.MaxValue - this.MinValue); }
            // The cast truncates. For example, 50% of 0..65535 is 32767.5, stored as 32767.
            set { this.Value = this.MinValue + (uint)((value / 100.0) * (this.MaxValue - this.MinValue)); }
        }

        /// <summary>
        /// Returns or sets the value
        /// </summary>
        public uint Value
        {
            get { return Details[0].Value; }
            set
            {
                // Read-modify-write: the same value goes to every channel, so the array length
                // still matches the channel count.
                MIXERCONTROLDETAILS_UNSIGNED[] details = Details;
                for (int i = 0; i < details.Length; i++) details[i].Value = value;
                Details = details;
            }
        }

        /// <summary>
        /// Initializes a new UNSIGNED mixer control instance
        /// </summary>
        /// <param name="mixerIndex">Index of the mixer device</param>
        /// <param name="mixerType">The mixer type</param>
        /// <param name="control">The mixer control details</param>
        /// <param name="channels">The number of channels</param>
        internal UnsignedMixerControl(int mixerIndex, MIXER_OBJECTF mixerType, MIXERCONTROL control, int channels)
            : base(mixerIndex, mixerType, control, channels)
        {
        }

        public override string ToString()
        {
            return string.Format("{0} {1}%", base.ToString(), Percent);
        }
    }

    #endregion Unsigned

    #region ListText

    /// <summary>
    /// Mixer control of type LISTTEXT
    /// </summary>
    internal class ListTextMixerControl : MixerControl<MIXERCONTROLDETAILS_LISTTEXT>
    {
        /// <summary>
        /// Returns the name of the current detail
        /// </summary>
        public string DetailName
        {
            // Name of the first detail item only.
            get { return Details[0].Name; }
        }

        /// <summary>
        /// Returns or sets the first param value
        /// </summary>
        public uint Param1
        {
            get { return Details[0].Param1; }
            set
            {
                // Reads the current details so that fields and items other than Param1 keep their
                // present values when written back.
                MIXERCONTROLDETAILS_LISTTEXT[] details = Details;
                details[0].Param1 = value;
                Details = details;
            }
        }

        /// <summary>
        /// Returns or sets the second param value
        /// </summary>
        public uint Param2
        {
            get { return Details[0].Param2; }
            set
            {
                MIXERCONTROLDETAILS_LISTTEXT[] details = Details;
                details[0].Param2 = value;
                Details = details;
            }
        }

        /// <summary>
        /// Initializes a new DetailsMixerControl instance
        /// </summary>
        /// <param name="mixerIndex">Index of the mixer device</param>
        /// <param name="mixerType">The mixer type</param>
        /// <param name="control">The mixer control details</param>
        /// <param name="channels">The number of channels</param>
        internal ListTextMixerControl(int mixerIndex, MIXER_OBJECTF mixerType, MIXERCONTROL control, int channels)
            : base(mixerIndex, mixerType, control, channels)
        {
        }
    }

    #endregion ListText
}
