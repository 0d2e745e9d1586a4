namespace Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning.Commands
{
    using System;
    using System.Text;

    /// <summary>
    /// Command builder for eSeek scanners.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    internal class eSeekCommandBuilder
    {
        #region Fields

        private Int32 _BaudRate;

        private Int32 _DataBits;

        /// <summary>
        /// Settings are stored as an append-only command log. Nothing is ever removed, so each
        /// setter call adds one line, and CommandText replays all of them in order.
        /// </summary>
        private StringBuilder _Settings;

        private Int16 _CharacterDelay;

        private SpeakerVolume _SpeakerVolume;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the speaker volume.
        /// </summary>
        public SpeakerVolume SpeakerVolume
        {
            get { return _SpeakerVolume; }
            set
            {
                _SpeakerVolume = value;
                // The field is stored before the value is checked, so an out-of-range value leaves
                // the field changed with no command appended.
                switch (value)
                {
                    case SpeakerVolume.Off:
                        _Settings.AppendLine(eSeekScannerCommands.SET_SPEAKER_VOLUME_OFF);
                        break;

                    case SpeakerVolume.Low:
                        _Settings.AppendLine(eSeekScannerCommands.SET_SPEAKER_VOLUME_LOW);
                        break;

                    case SpeakerVolume.High:
                        _Settings.AppendLine(eSeekScannerCommands.SET_SPEAKER_VOLUME_HIGH);
                        break;

                    case SpeakerVolume.Medium:
                        _Settings.AppendLine(eSeekScannerCommands.SET_SPEAKER_VOLUME_MEDIUM);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether read track 3.
        /// </summary>
        public Boolean ReadTrack3
        {
            get { return _ReadTrack3; }
            set
            {
                _ReadTrack3 = value;
                _Settings.AppendLine(value ? eSeekScannerCommands.SET_MAG_TRACK3_ON : eSeekScannerCommands.SET_MAG_TRACK3_OFF);
            }
        }

        /// <summary>
        /// Gets or sets the data bits.
        /// </summary>
        public Int32 DataBits
        {
            get { return _DataBits; }
            set
            {
                _DataBits = value;
                // Only 7 and 8 are accepted. The field is set before the check, so a rejected
                // value still remains in _DataBits.
                switch (value)
                {
                    case 8:
                        _Settings.AppendLine(eSeekScannerCommands.SET_RS232_DATA_BITS8);
                        break;

                    case 7:
                        _Settings.AppendLine(eSeekScannerCommands.SET_RS232_DATA_BITS7);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        /// <summary>
        /// Gets or sets the character delay.
        /// </summary>
        public Int16 CharacterDelay
        {
            get { return _CharacterDelay; }
            set
            {
                _CharacterDelay = value;
                // Formatted as four digits with zeros in front; for example, 10 becomes
                // "<RSDELY=0010>". Values over 9999 print more digits.
                _Settings.AppendLine(string.Format(eSeekScannerCommands.SET_RS232_CHARACTER_DELAY_MS_FORMAT, value));
            }
        }

        /// <summary>
        /// Gets the command text.
        /// </summary>
        public String CommandText
        {
            // Each command ends with the platform's new line, as written by AppendLine.
            get { return _Settings.ToString(); }
        }

        /// <summary>
        /// Gets or sets is add code parameters.
        /// </summary>
        public Boolean IsAddCodeIdentifier
        {
            get { return _IsAddCodeIdentifier; }
            set
            {
                _IsAddCodeIdentifier = value;

                _Settings.AppendLine(value ? eSeekScannerCommands.SET_ADD_CODE_IDENTIFIER_ON : eSeekScannerCommands.SET_ADD_CODE_IDENTIFIER_OFF);
            }
        }

        /// <summary>
        /// Gets or sets is add cr to suffix.
        /// </summary>
        public Boolean IsAddCrToSuffix
        {
            get { return _IsAddCrToSuffix; }
            set
            {
                _IsAddCrToSuffix = value;

                _Settings.AppendLine(value ? eSeekScannerCommands.SET_ADD_CR_TO_SUFFIX_ON : eSeekScannerCommands.SET_ADD_CR_TO_SUFFIX_OFF);
            }
        }

        /// <summary>
        /// Gets or sets is Code128 enabled.
        /// </summary>
        public Boolean IsCode128Enabled
        {
            get { return _IsCode128Enabled; }
            set
            {
                _IsCode128Enabled = value;
                _Settings.AppendLine(value ? eSeekScannerCommands.SET_CODE128_ON : eSeekScannerCommands.SET_CODE128_OFF);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is code 39 enabled.
        /// </summary>
        public Boolean IsCode39Enabled
        {
            get { return _IsCode39Enabled; }
            set
            {
                _IsCode39Enabled = value;
                _Settings.AppendLine(value ? eSeekScannerCommands.SET_CODE39_ON : eSeekScannerCommands.SET_CODE39_OFF);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is longitudinal redundancy check character enabled.
        /// </summary>
        public Boolean IsLongitudinalRedundancyCheckCharacterEnabled
        {
            get { return _LongitudinalRedundancyCheckCharacterEnabled; }
            set
            {
                _LongitudinalRedundancyCheckCharacterEnabled = value;
                _Settings.AppendLine(value ? eSeekScannerCommands.SET_LONGITUDINAL_REDUNDANCY_CHECK_CHARACTER_ON : eSeekScannerCommands.SET_LONGITUDINAL_REDUNDANCY_CHECK_CHARACTER_OFF);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is mag data raw.
        /// </summary>
        public Boolean IsMagDataRaw
        {
            get { return _IsMagDataRaw; }
            set
            {
                _IsMagDataRaw = value;

                _Settings.AppendLine(value ? eSeekScannerCommands.SET_MAG_RAW_DATA_OUTPUT_ON : eSeekScannerCommands.SET_MAG_RAW_DATA_OUTPUT_OFF);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is no read message enabled.
        /// </summary>
        public Boolean IsNoReadMessageEnabled
        {
            get { return _IsNoReadMessageEnabled; }
            set
            {
                _IsNoReadMessageEnabled = value;

                _Settings.AppendLine(value ? eSeekScannerCommands.SET_NO_READ_MESSAGE_ON : eSeekScannerCommands.SET_NO_READ_MESSAGE_OFF);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is parameter beeps.
        /// </summary>
        public Boolean IsParameterBeeps
        {
            get { return _IsParameterBeeps; }
            set
            {
                _IsParameterBeeps = value;

                _Settings.AppendLine(value ? eSeekScannerCommands.SET_PARAMETER_BEEPS_ON : eSeekScannerCommands.SET_PARAMETER_BEEPS_OFF);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is pdf417 enabled.
        /// </summary>
        public Boolean IsPdf417Enabled
        {
            get { return _IsPdf417Enabled; }
            set
            {
                _IsPdf417Enabled = value;
                _Settings.AppendLine(value ? eSeekScannerCommands.SET_PDF417_ON : eSeekScannerCommands.SET_PDF417_OFF);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is power savings mode.
        /// </summary>
        public Boolean IsPowerSavingsMode
        {
            get { return _IsPowerSavingsMode; }
            set
            {
                _IsPowerSavingsMode = value;

                _Settings.AppendLine(value ? eSeekScannerCommands.SET_POWER_SAVING_MODE_ON : eSeekScannerCommands.SET_POWER_SAVING_MODE_OFF);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is power up beeps.
        /// </summary>
        public Boolean IsPowerUpBeeps
        {
            get { return _IsPowerUpBeeps; }
            set
            {
                _IsPowerUpBeeps = value;

                _Settings.AppendLine(value ? eSeekScannerCommands.SET_POWER_UP_BEEPS_ON : eSeekScannerCommands.SET_POWER_UP_BEEPS_OFF);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is show code 39 start stop char.
        /// </summary>
        public Boolean IsShowCode39StartStopChar
        {
            get { return _IsShowCode39StartStopChar; }
            set
            {
                _IsShowCode39StartStopChar = value;

                _Settings.AppendLine(value ? eSeekScannerCommands.SET_CODE39_START_STOP_CHAR_SHOW : eSeekScannerCommands.SET_CODE39_START_STOP_CHAR_HIDE);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is IsMagTrack1Enabled enabled.
        /// </summary>
        public Boolean ReadTrack1
        {
            get { return _ReadTrack1; }
            set
            {
                _ReadTrack1 = value;
                _Settings.AppendLine(value ? eSeekScannerCommands.SET_MAG_TRACK1_ON : eSeekScannerCommands.SET_MAG_TRACK1_OFF);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is IsMagTrack2Enabled enabled.
        /// </summary>
        public Boolean ReadTrack2
        {
            get { return _ReadTrack2; }
            set
            {
                _ReadTrack2 = value;
                _Settings.AppendLine(value ? eSeekScannerCommands.SET_MAG_TRACK2_ON : eSeekScannerCommands.SET_MAG_TRACK2_OFF);
            }
        }

        /// <summary>
        /// Gets or sets baud rate.
        /// </summary>
        public Int32 BaudRate
        {
            get { return _BaudRate; }
            set
            {
                _BaudRate = value;
                // Formatted with the current culture and no padding; for example, 9600 becomes
                // "<RSBAUD=9600>".
                _Settings.AppendLine(string.Format(eSeekScannerCommands.SET_RS232_HARDWARE_BAUD_RATE_FORMAT, value));
            }
        }

        #region Parity

        private Boolean _ReadTrack3;
        private System.IO.Ports.Parity _Parity;

        /// <summary>
        /// Gets or sets parity.
        /// </summary>
        public System.IO.Ports.Parity Parity
        {
            get { return _Parity; }
            set
            {
                _Parity = value;
                switch (value)
                {
                    case System.IO.Ports.Parity.None:
                        _Settings.AppendLine(eSeekScannerCommands.SET_RS232_PARITY_NONE);
                        break;

                    case System.IO.Ports.Parity.Odd:
                        _Settings.AppendLine(eSeekScannerCommands.SET_RS232_PARITY_ODD);
                        break;

                    case System.IO.Ports.Parity.Even:
                        _Settings.AppendLine(eSeekScannerCommands.SET_RS232_PARITY_EVEN);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        #endregion Parity

        private System.IO.Ports.StopBits _StopBits;

        /// <summary>
        /// Gets or sets the stop bits.
        /// </summary>
        public System.IO.Ports.StopBits StopBits
        {
            get { return _StopBits; }
            set
            {
                _StopBits = value;
                switch (value)
                {
                    case System.IO.Ports.StopBits.One:
                        _Settings.AppendLine(eSeekScannerCommands.SET_RS232_STOP_BITS_1);
                        break;

                    case System.IO.Ports.StopBits.Two:
                        _Settings.AppendLine(eSeekScannerCommands.SET_RS232_STOP_BITS_2);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        private Boolean _IsAddCodeIdentifier;

        private Boolean _IsAddCrToSuffix;

        private Boolean _IsCode128Enabled;

        private Boolean _IsCode39Enabled;

        private Boolean _LongitudinalRedundancyCheckCharacterEnabled;

        private Boolean _IsMagDataRaw;

        private Boolean _IsNoReadMessageEnabled;

        private Boolean _IsParameterBeeps;

        private Boolean _IsPdf417Enabled;

        private Boolean _IsPowerSavingsMode;

        private Boolean _IsPowerUpBeeps;

        private Boolean _IsShowCode39StartStopChar;

        private Boolean _ReadTrack1;

        private Boolean _ReadTrack2;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="eSeekCommandBuilder"/> class.
        /// </summary>
        public eSeekCommandBuilder()
        {
            // Must be created first, because the setters called at the end of this constructor
            // append to it.
            _Settings = new StringBuilder();

            // These fields are set directly, so no commands are sent for them and the scanner
            // keeps whatever it currently has unless a property is assigned later.
            _IsAddCodeIdentifier = false;
            _IsAddCrToSuffix = true;
            _IsCode128Enabled = true;
            _IsCode39Enabled = true;
            _LongitudinalRedundancyCheckCharacterEnabled = true;
            _IsMagDataRaw = false;
            _IsNoReadMessageEnabled = false;
            _IsParameterBeeps = false;
            _IsPdf417Enabled = false;
            _IsPowerSavingsMode = false;
            _IsPowerUpBeeps = false;
            _IsShowCode39StartStopChar = false;
            _ReadTrack1 = true;
            _ReadTrack2 = true;
            _ReadTrack3 = false;

            // Only these five go through their setters, so CommandText starts with baud, delay,
            // data bits, parity and stop bits, in that order.
            BaudRate = eSeekScannerCommands.DEFAULT_BAUD_RATE;
            CharacterDelay = 10;
            DataBits = eSeekScannerCommands.DEFAULT_DATA_BITS;
            Parity = System.IO.Ports.Parity.None;
            StopBits = System.IO.Ports.StopBits.One;
        }

        #endregion Constructors
    }
}
