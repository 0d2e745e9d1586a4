/*
 * Describes the image-snap command through a table of single-letter modifiers, each with a default
 * and an accepted range, and exposes every modifier's current value as a typed property. The base
 * ImagingCommand reads the table through CommandModifierDictionary. Adding a modifier therefore
 * means adding a letter constant, a table entry and a getter whose cast matches the entry's type.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging {
    internal class ImageSnapCommand : ImagingCommand {
        #region CONSTANTS

        private const string BEEPER = "B";
        /// <summary>
        /// IMGSNP
        /// </summary>
        public const string COMMAND = "IMGSNP";
        private const string DELTA_FOR_ACCEPTANCE = "D";
        private const string EXPOSURE = "E";
        private const string GAIN = "G";
        private const string LED_STATE = "L";
        private const string POINT_PERCENTAGE = "%";
        private const string STYLE = "P";
        private const string UPDATE_TRIES = "U";
        private const string WAIT_FOR_TRIGGER = "T";
        private const string WHITE_VALUE = "W";

        #endregion

        #region Properties

        /// <summary>
        /// Each getter looks up its letter and casts Value to the type its table entry was created
        /// with, for example byte for the delta entry.
        /// </summary>
        public byte AcceptanceDelta {
            get { return (byte)CommandModifierDictionary[DELTA_FOR_ACCEPTANCE].Value; }
        }

        public bool BeepOnCaptureEnabled {
            get { return (bool)CommandModifierDictionary[BEEPER].Value; }
        }

        protected override IDictionary<string, HoneywellCommandModifier> CommandModifierDictionary {
            get { return _CommandModifierDictionary; }
        }
        /// <summary>
        /// Keys ignore case, so "e" and "E" name the same modifier. The ranges as written are:
        /// exposure 1 to 7874 (default 7874), white value and acceptance delta 0 to 255 (defaults
        /// 125 and 25), update tries 0 to 10 (default 6), and point percentage 0 to 99 (default
        /// 50). Style and gain accept only defined enum values.
        /// </summary>
        private IDictionary<string, HoneywellCommandModifier> _CommandModifierDictionary = new Dictionary<string, HoneywellCommandModifier>(StringComparer.OrdinalIgnoreCase) {
            { STYLE,						new HoneywellEnumCommandModifier<SnapStyle>(SnapStyle.Photo)},
            { BEEPER,						new HoneywellBooleanCommandModifier()},
            { WAIT_FOR_TRIGGER,				new HoneywellBooleanCommandModifier()},
            { LED_STATE,					new HoneywellBooleanCommandModifier()},
            { EXPOSURE,						new HoneywellCommandModifier<ushort>(7874, x => x > 0 && x < 7875, x => (ushort)x)},
            { GAIN,							new HoneywellEnumCommandModifier<Gain>(Gain.None)},
            { WHITE_VALUE,					new HoneywellCommandModifier<byte>(125, x => x > -1 && x < 256, x => (byte)x)},
            { DELTA_FOR_ACCEPTANCE,			new HoneywellCommandModifier<byte>(25, x => x > -1 && x < 256, x => (byte)x)},
            { UPDATE_TRIES,					new HoneywellCommandModifier<byte>(6, x => x > -1 && x < 11, x => (byte)x)},
            { POINT_PERCENTAGE,				new HoneywellCommandModifier<byte>(50, x => x > -1 && x < 100, x => (byte)x)}
        };

        /// <summary>
        /// The value is never above 7874, because the exposure check rejects 7875 and up.
        /// </summary>
        public ushort Exposure {
            get { return (ushort)CommandModifierDictionary[EXPOSURE].Value; }
        }

        public Gain Gain {
            get { return (Gain)CommandModifierDictionary[GAIN].Value; }
        }

        public bool LedsEnabled {
            get { return (bool)CommandModifierDictionary[LED_STATE].Value; }
        }

        public byte PointPercentage {
            get { return (byte)CommandModifierDictionary[POINT_PERCENTAGE].Value; }
        }

        public SnapStyle Style {
            get { return (SnapStyle)CommandModifierDictionary[STYLE].Value; }
        }

        public byte UpdateTries {
            get { return (byte)CommandModifierDictionary[UPDATE_TRIES].Value; }
        }

        public bool WaitForTrigger {
            get { return (bool)CommandModifierDictionary[WAIT_FOR_TRIGGER].Value; }
        }

        public byte WhiteValue {
            get { return (byte)CommandModifierDictionary[WHITE_VALUE].Value; }
        }


        #endregion
    }
}
