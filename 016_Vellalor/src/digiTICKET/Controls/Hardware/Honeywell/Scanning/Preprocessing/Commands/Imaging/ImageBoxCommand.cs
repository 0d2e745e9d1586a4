/*
 * Holds the options of an IMGBOX imaging command. Each option is a modifier keyed by a one-letter
 * name, and names are matched without regard to case. Each modifier starts at its default and
 * changes only through the base class's TrySetModifier while the command text is parsed. The
 * public properties then read the current values, casting each to the type its modifier was built
 * with.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging
{
    internal class ImageBoxCommand : ImagingCommand
    {
        public const string COMMAND = "IMGBOX";

        private const string BARCODE_ASPECT_RATIO = "S";
        private const string BARCODE_HORIZONTAL_OFFSET = "X";
        private const string BARCODE_VERTICAL_OFFSET = "Y";
        private const string FORMAT = "F";
        private const string GAMMA_CORRECTION = "K";
        private const string INPUT_HEIGHT = "H";
        private const string INPUT_RESOLUTION = "R";
        private const string INPUT_WIDTH = "W";
        private const string OUTPUT_HEIGHT = "B";
        private const string OUTPUT_WIDTH = "A";
        private const string PIXEL_DEPTH = "D";

        /// <summary>
        /// Each entry's default and check decide what is accepted: width 0 to 640, height 0 to 480,
        /// depth 1 or 8, and gamma 0 to 254. The remaining numeric options accept any number and
        /// convert it with a plain cast.
        /// </summary>
        private IDictionary<string, HoneywellCommandModifier> _CommandModifierDictionary = new Dictionary<string, HoneywellCommandModifier>(StringComparer.OrdinalIgnoreCase)
        {
            { OUTPUT_WIDTH, new HoneywellCommandModifier<ushort>(640, x => (x > -1 && x < 641), x => (ushort)x) },
            { OUTPUT_HEIGHT, new HoneywellCommandModifier<ushort>(480, x => (x > -1 && x < 481), x => (ushort)x) },
            { PIXEL_DEPTH, new HoneywellCommandModifier<byte>(8, x => (x == 1 || x == 8), x => (byte)x) },
            { FORMAT, new HoneywellEnumCommandModifier<Format>(Format.Jpeg) },
            { INPUT_HEIGHT, new HoneywellCommandModifier<ushort>(0, x => true, x => (ushort)x) },
            { INPUT_WIDTH, new HoneywellCommandModifier<ushort>(0, x => true, x => (ushort)x) },
            { GAMMA_CORRECTION, new HoneywellCommandModifier<byte>(50, x => (x > -1 && x < 255), x => (byte)x) },
            { INPUT_RESOLUTION, new HoneywellCommandModifier<ushort>(0, x => true, x => (ushort)x) },
            { BARCODE_ASPECT_RATIO, new HoneywellCommandModifier<ushort>(0, x => true, x => (ushort)x) },
            { BARCODE_HORIZONTAL_OFFSET, new HoneywellCommandModifier<short>(0, x => true, x => (short)x) },
            { BARCODE_VERTICAL_OFFSET, new HoneywellCommandModifier<short>(0, x => true, x => (short)x) },
        };

        public ushort BarcodeAspectRatio
        {
            get { return (ushort)CommandModifierDictionary[BARCODE_ASPECT_RATIO].Value; }
        }

        public Point BarcodeOffset
        {
            get
            {
                // The casts must match the short type the two offset modifiers were built with;
                // unboxing to any other type throws.
                return new Point((short)CommandModifierDictionary[BARCODE_HORIZONTAL_OFFSET].Value,
                    (short)CommandModifierDictionary[BARCODE_VERTICAL_OFFSET].Value);
            }
        }

        protected override IDictionary<string, HoneywellCommandModifier> CommandModifierDictionary
        {
            get { return _CommandModifierDictionary; }
        }

        public Format Format
        {
            get { return (Format)CommandModifierDictionary[FORMAT].Value; }
        }

        public byte GammaCorrection
        {
            get { return (byte)CommandModifierDictionary[GAMMA_CORRECTION].Value; }
        }

        /// <summary>
        /// A raw number with two or more digits is scaled to below one. For example, 200 has three
        /// digits, giving 200 / 10^3 = 0.2, while a single digit such as 5 is returned as 5.
        /// </summary>
        public float HorizontalResolution
        {
            get
            {
                var resolution = (ushort)CommandModifierDictionary[INPUT_RESOLUTION].Value;

                var decimalPlaces = resolution.ToString().Length;
                return (decimalPlaces > 1) ? (resolution / (float)Math.Pow(10, decimalPlaces)) : resolution;
            }
        }

        public Size InputSize
        {
            // Defaults to 0 by 0 unless W and H were set, whereas OutputSize defaults to 640 by
            // 480.
            get { return new Size((ushort)CommandModifierDictionary[INPUT_WIDTH].Value, (ushort)CommandModifierDictionary[INPUT_HEIGHT].Value); }
        }

        public Size OutputSize
        {
            get { return new Size((ushort)CommandModifierDictionary[OUTPUT_WIDTH].Value, (ushort)CommandModifierDictionary[OUTPUT_HEIGHT].Value); }
        }

        public byte PixelDepth
        {
            get { return (byte)CommandModifierDictionary[PIXEL_DEPTH].Value; }
        }
    }
}
