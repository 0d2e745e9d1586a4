/*
 * Wraps the controls of a Windows audio mixer. CreateMixerControl picks a typed wrapper from the
 * control's ControlType. The generic MixerControl<TDetails> then reads and writes that control's
 * per-channel detail structs through Win32.MixerGetControlDetails and
 * Win32.MixerSetControlDetails, using a native buffer allocated for each call. Nothing is cached:
 * each Details read is a native round trip. The typed Value, Percent and Param setters fetch the
 * current details, change them and write the whole array back, so a getter always reflects the
 * mixer's present state.
 */
namespace System.Native.Audio
{
    using System.Linq;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Holds the MIXERCONTROL description the mixer reported; ControlType and Name read from this
    /// stored copy rather than from the device.
    /// </summary>
    abstract class MixerControl
    {
        MIXERCONTROL _Control;
        protected MIXERCONTROL Control { get { return this._Control; } private set { this._Control = value; } }
        public MIXERCONTROL_CONTROLTYPE ControlType { get { return this.Control.ControlType; } }
        public String Name { get { return this.Control.Name; } }

		protected MixerControl(MIXERCONTROL mixerControl)
		{
            this.Control = mixerControl;
		}

		public override string ToString()
		{
			return String.Format("{0} {1}", this.Name, this.ControlType);
		}

		/// <summary>
		/// Groups the types by the value struct their details use: boolean, signed or unsigned. The
		/// selection types SINGLESELECT, MUX, MULTIPLESELECT and MIXER also get the boolean
		/// wrapper, so their Value reads and writes the first element's flag. CUSTOM gets a wrapper
		/// with no detail access, and any unlisted type throws NotSupportedException.
		/// </summary>
		internal static MixerControl CreateMixerControl(Int32 mixerIndex, MIXER_OBJECTF mixerFlags, MIXERCONTROL mixerControl, Int32 channels)
		{
			switch (mixerControl.ControlType)
			{
				/* BOOLEAN */
				case MIXERCONTROL_CONTROLTYPE.BOOLEAN:
				case MIXERCONTROL_CONTROLTYPE.ONOFF:
				case MIXERCONTROL_CONTROLTYPE.MUTE:
				case MIXERCONTROL_CONTROLTYPE.MONO:
				case MIXERCONTROL_CONTROLTYPE.LOUDNESS:
				case MIXERCONTROL_CONTROLTYPE.STEREOENH:
				case MIXERCONTROL_CONTROLTYPE.BASS_BOOST:
				case MIXERCONTROL_CONTROLTYPE.BUTTON:

				case MIXERCONTROL_CONTROLTYPE.BOOLEANMETER:
					return new BooleanMixerControl(mixerIndex, mixerFlags, mixerControl, channels);

				/* SIGNED */
				case MIXERCONTROL_CONTROLTYPE.SIGNED:

				case MIXERCONTROL_CONTROLTYPE.DECIBELS:

				case MIXERCONTROL_CONTROLTYPE.SLIDER:
				case MIXERCONTROL_CONTROLTYPE.PAN:
				case MIXERCONTROL_CONTROLTYPE.QSOUNDPAN:

				case MIXERCONTROL_CONTROLTYPE.SIGNEDMETER:
				case MIXERCONTROL_CONTROLTYPE.PEAKMETER:
					return new SignedMixerControl(mixerIndex, mixerFlags, mixerControl, channels);

				/* UNSIGNED */
				case MIXERCONTROL_CONTROLTYPE.UNSIGNED:

				case MIXERCONTROL_CONTROLTYPE.PERCENT:

				case MIXERCONTROL_CONTROLTYPE.FADER:
				case MIXERCONTROL_CONTROLTYPE.VOLUME:
				case MIXERCONTROL_CONTROLTYPE.BASS:
				case MIXERCONTROL_CONTROLTYPE.TREBLE:
				case MIXERCONTROL_CONTROLTYPE.EQUALIZER:

				case MIXERCONTROL_CONTROLTYPE.MICROTIME:
				case MIXERCONTROL_CONTROLTYPE.MILLITIME:

				case MIXERCONTROL_CONTROLTYPE.UNSIGNEDMETER:
					return new UnsignedMixerControl(mixerIndex, mixerFlags, mixerControl, channels);

				/* COMBOBOX */
				case MIXERCONTROL_CONTROLTYPE.SINGLESELECT:
				case MIXERCONTROL_CONTROLTYPE.MUX:
				case MIXERCONTROL_CONTROLTYPE.MULTIPLESELECT:
				case MIXERCONTROL_CONTROLTYPE.MIXER:
					return new BooleanMixerControl(mixerIndex, mixerFlags, mixerControl, channels);

				case MIXERCONTROL_CONTROLTYPE.CUSTOM:
					return new CustomMixerControl(mixerControl);

				default:
					throw new NotSupportedException("Unsupported mixer control type");
			}
		}
	}

    /// <summary>
    /// Keeps what the detail calls need: the mixer index, the MIXER_OBJECTF flags passed with it,
    /// and the number of detail elements per call.
    /// </summary>
    abstract class MixerControl<TDetails> : MixerControl
    {
        Int32 _Channels;
        Int32 _MixerIndex;
        MIXER_OBJECTF _MixerType;
        /// <summary>
        /// Both accessors hit the mixer: reading Details twice makes two native calls, and the
        /// setter writes the full array.
        /// </summary>
        protected TDetails[] Details { get { return this.GetDetails(); } set { this.SetDetails(value); } }

		protected MixerControl(Int32 mixerIndex, MIXER_OBJECTF mixerType, MIXERCONTROL mixerControl, Int32 channels)
            : base(mixerControl)
        {
            this._MixerIndex = mixerIndex;
            this._MixerType = mixerType;
            // The element count is 0 when TDetails is CustomMixerControl and 1 for a control
            // flagged UNIFORM, whose one value is shared by all channels. Otherwise it is the
            // channel count passed in. For example, a stereo volume control gives 1 with UNIFORM
            // and 2 without.
            this._Channels = typeof(TDetails) == typeof(CustomMixerControl) ? 0
                : (mixerControl.Control & MIXERCONTROL_CONTROLF.UNIFORM) != 0 ? 1
                : channels;
        }

        /// <summary>
        /// Returns one element per detail channel, read fresh from the mixer on every call.
        /// </summary>
        private TDetails[] GetDetails()
        {
            Int32 detailSize = Marshal.SizeOf(typeof(TDetails));

            // Struct and DetailsSize carry the marshalled sizes. For a MULTIPLE control the Owner
            // field carries the MultipleItems count; otherwise it is zero.
            MIXERCONTROLDETAILS mixerDetails = new MIXERCONTROLDETAILS
            {
                Struct = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS)),
                ControlID = this.Control.ControlID,
                Channels = this._Channels,
                Owner = (this.Control.Control & MIXERCONTROL_CONTROLF.MULTIPLE) != 0 ? (IntPtr)this.Control.MultipleItems : IntPtr.Zero,
                DetailsSize = detailSize
            };

            // The buffer holds one TDetails for each channel, times the item count for a MULTIPLE
            // control, for example 2 × 4 bytes for a stereo signed control. The using block frees
            // it after the call, so the result is copied out first.
            using (var detailsPtr = Win32.Alloc(mixerDetails.DetailsSize * this._Channels * Math.Max(1, mixerDetails.Owner.ToInt32()), MemoryAllocationType.CoMemTask))
            {
                // The native call writes its results into this buffer, so Details must point at it
                // before the call.
                mixerDetails.Details = detailsPtr.DangerousGetHandle();
                Win32.MixerGetControlDetails(this._MixerIndex, ref mixerDetails, this._MixerType);

                // and return the array of things
                return MarshalSafe.ToArray<TDetails>(detailsPtr, this._Channels);
            }
        }

        private void SetDetails(TDetails[] value)
        {
            // The array must have exactly one element per detail channel, so a UNIFORM control
            // takes a one-element array even on a stereo line. Any other length throws before the
            // mixer is touched.
            if (value.Length != this._Channels)
            {
                throw new ArgumentOutOfRangeException("value");
            }

            Int32 detailSize = Marshal.SizeOf(typeof(TDetails));

            MIXERCONTROLDETAILS mixerDetails = new MIXERCONTROLDETAILS
            {
                Struct = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS)),
                ControlID = this.Control.ControlID,
                Channels = this._Channels,
                Owner = (this.Control.Control & MIXERCONTROL_CONTROLF.MULTIPLE) != 0 ? (IntPtr)this.Control.MultipleItems : IntPtr.Zero,
                DetailsSize = detailSize
            };

            // The buffer holds DetailsSize bytes for each channel, filled in channel order.
            using (var detailsPtr = Win32.Alloc(mixerDetails.DetailsSize * mixerDetails.Channels, MemoryAllocationType.CoMemTask))
            {
                mixerDetails.Details = detailsPtr.DangerousGetHandle();
                for (int index = 0; index < value.Length; index++)
                {
                    // Element i goes at offset i × detailSize, computed in 64 bits; for two 4-byte
                    // signed values that is offsets 0 and 4. fDeleteOld is false because the
                    // freshly allocated buffer holds no earlier structure to free.
                    Marshal.StructureToPtr(value[index], new IntPtr(detailsPtr.DangerousGetHandle().ToInt64() + (Int64)index * detailSize), false);
                }
                Win32.MixerSetControlDetails(this._MixerIndex, ref mixerDetails, this._MixerType);
            }

            return;
        }
    }

    /// <summary>
    /// Treats channel 0 as the state of the whole control.
    /// </summary>
    class BooleanMixerControl : MixerControl<MIXERCONTROLDETAILS_BOOLEAN>
    {
        /// <summary>
        /// The getter counts only 1 as true. The setter writes only when channel 0 differs from the
        /// requested state, and then sets every channel to 1 or 0. If channel 0 already matches,
        /// nothing is written, even when other channels hold a different value.
        /// </summary>
        public Boolean Value { get { return this.Details[0].Value == 1; } set { var details = this.Details; if (details[0].Value == 1 != value) { for (int index = 0; index < details.Length; index++) { details[index].Value = value ? 1 : 0; } this.Details = details; } } }

        internal BooleanMixerControl(Int32 mixerIndex, MIXER_OBJECTF mixerType, MIXERCONTROL control, Int32 channels)
            : base(mixerIndex, mixerType, control, channels)
        {
        }
    }

	/// <summary>
	/// Carries only the base description and exposes no detail values.
	/// </summary>
	class CustomMixerControl : MixerControl
	{
		internal CustomMixerControl(MIXERCONTROL control)
			: base(control)
		{
		}

	}

    /// <summary>
    /// Reads and writes the list text and parameters of the first detail element.
    /// </summary>
    class ListTextMixerControl : MixerControl<MIXERCONTROLDETAILS_LISTTEXT>
    {
        public String DetailName { get { return this.Details[0].Name; } }
        /// <summary>
        /// Setting fetches the whole array, changes only element 0 and writes every element back;
        /// Param2 works the same way.
        /// </summary>
        public UInt32 Param1 { get { return this.Details[0].Param1; } set { var details = this.Details; details[0].Param1 = value; this.Details = details; } }
        public UInt32 Param2 { get { return this.Details[0].Param2; } set { var details = this.Details; details[0].Param2 = value; this.Details = details; } }

        internal ListTextMixerControl(Int32 mixerIndex, MIXER_OBJECTF mixerType, MIXERCONTROL control, Int32 channels)
            : base(mixerIndex, mixerType, control, channels)
        {
        }
    }

    class SignedMixerControl : MixerControl<MIXERCONTROLDETAILS_SIGNED>
    {
        /// <summary>
        /// The bounds come from the stored MIXERCONTROL, not from a fresh read.
        /// </summary>
        public Int32 MaxValue { get { return this.Control.Maximum; } }
        public Int32 MinValue { get { return this.Control.Minimum; } }
        /// <summary>
        /// Maps Value linearly onto 0–100 across [MinValue, MaxValue]. With Min -100, Max 100 and
        /// Value 0, the getter gives 100 × 100 / 200 = 50. Setting 25 gives -100 + (Int32)(0.25 ×
        /// 200) = -50, with the cast truncating toward zero.
        /// </summary>
        public Double Percent { get { return (100.0 * (this.Value - this.MinValue) / (this.MaxValue - this.MinValue)); } set { this.Value = this.MinValue + (Int32)(value / 100.0 * (this.MaxValue - this.MinValue)); } }
        /// <summary>
        /// The getter reports channel 0. The setter writes one value to every channel, so any
        /// difference between channels is replaced.
        /// </summary>
        public Int32 Value { get { return this.Details[0].Value; } set { var details = this.Details; for (int index = 0; index < details.Length; index++) { details[index].Value = value; } this.Details = details; } }

        internal SignedMixerControl(Int32 mixerIndex, MIXER_OBJECTF mixerType, MIXERCONTROL control, Int32 channels)
            : base(mixerIndex, mixerType, control, channels)
        {
        }

        /// <summary>
        /// Each call reads the mixer through Percent.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} {1}%", base.ToString(), this.Percent);
        }
    }

    class UnsignedMixerControl : MixerControl<MIXERCONTROLDETAILS_UNSIGNED>
    {
        /// <summary>
        /// Maximum and Minimum are Int32 in the stored description and are converted to UInt32
        /// here.
        /// </summary>
        public UInt32 MaxValue { get { return (UInt32)this.Control.Maximum; } }
        public UInt32 MinValue { get { return (UInt32)this.Control.Minimum; } }
        /// <summary>
        /// Uses the same mapping as the signed control, with a truncating cast to UInt32. With Min
        /// 0 and Max 65535, setting 40 gives (UInt32)(0.4 × 65535) = 26214.
        /// </summary>
        public Double Percent { get { return (100.0 * (this.Value - this.MinValue) / (this.MaxValue - this.MinValue)); } set { this.Value = this.MinValue + (UInt32)(value / 100.0 * (this.MaxValue - this.MinValue)); } }
        /// <summary>
        /// Channel 0 is reported, and the setter copies one value to every channel.
        /// </summary>
        public UInt32 Value { get { return this.Details[0].Value; } set { var details = this.Details; for (int index = 0; index < details.Length; index++) { details[index].Value = value; } this.Details = details; } }

        internal UnsignedMixerControl(Int32 mixerIndex, MIXER_OBJECTF mixerType, MIXERCONTROL control, Int32 channels)
            : base(mixerIndex, mixerType, control, channels)
        {
        }

        public override string ToString()
        {
            return String.Format("{0} {1}%", base.ToString(), this.Percent);
        }
    }
}
