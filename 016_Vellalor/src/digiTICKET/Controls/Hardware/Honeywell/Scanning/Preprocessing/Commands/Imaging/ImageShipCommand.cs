/*
 * Defines the IMGSHP imaging command as a table of modifiers keyed by short letter codes. Each
 * entry holds a default value. Numeric entries also carry a range predicate and a converter to
 * their stored type. Enum entries start at a default member. Every typed property reads its
 * entry's Value and casts it to the type that entry was built with. A changed entry type therefore
 * needs a matching change to its property's cast.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging {
    internal class ImageShipCommand : ImagingCommand {
        #region CONSTANTS

        /// <summary>
        /// Each code below is a key in the modifier table; several codes are two letters, for
        /// example IX, IY, IF and IR.
        /// </summary>
        private const string BLUR = "V";
        private const string BOTTOM_CROPPING = "B";
        /// <summary>
        /// IMGSHP
        /// </summary>
        public const string COMMAND = "IMGSHP";
        private const string COMPENSATION = "C";
        private const string DOCUMENT_FILTER = "U";
        private const string EDGE_SHARPEN = "E";
        private const string FORMAT = "F";
        private const string GAMMA_CORRECTION = "K";
        private const string HISTOGRAM_SHIP = "W";
        private const string HISTOGRAM_STRETCH = "H";
        private const string INFINITY_FILTER = "A";
        private const string INVERT_X_AXIS = "IX";
        private const string INVERT_Y_AXIS = "IY";
        private const string JPEG_QUALITY = "J";
        private const string LEFT_CROPPING = "L";
        private const string MARGINS = "M";
        private const string NOISE_REDUCTION = "IF";
        private const string PIXEL_DEPTH = "D";
        private const string PIXEL_SHIP = "S";
        private const string PROTOCOL = "P";
        private const string RIGHT_CROPPING = "R";
        private const string ROTATE = "IR";
        private const string TOP_CROPPING = "T";

        #endregion

        #region Properties
        /// <summary>
        /// Blur is a Boolean entry, so the Boolean cast matches it.
        /// </summary>
        public Boolean Blur {
            get { return (Boolean)this.CommandModifierDictionary[BLUR].Value; }
        }


        /// <summary>
        /// Returns the table for this instance; every property below reads through this member.
        /// </summary>
        protected override IDictionary<string, HoneywellCommandModifier> CommandModifierDictionary {
            get { return _CommandModifierDictionary; }
        }
        /// <summary>
        /// The table is built once per instance, so values set on one command do not carry into
        /// another. Keys compare case-insensitively, so "ix" finds the IX entry. Example:
        /// JPEG_QUALITY defaults to 50 and its predicate accepts 0 to 100, so 101 fails it.
        /// </summary>
        private IDictionary<string, HoneywellCommandModifier> _CommandModifierDictionary = new Dictionary<string, HoneywellCommandModifier>(StringComparer.OrdinalIgnoreCase) {
            { INFINITY_FILTER,				new HoneywellBooleanCommandModifier()},
            { COMPENSATION,					new HoneywellBooleanCommandModifier()},
            { PIXEL_DEPTH,					new HoneywellCommandModifier<Byte>(8, x=> x == 1 || x == 8, x => (byte)x)},
            { EDGE_SHARPEN,					new HoneywellCommandModifier<Byte>(0, x => x > -1 && x < 25, x => (byte)x)},
            { FORMAT,						new HoneywellEnumCommandModifier<Format>(Format.Jpeg)},
            { INVERT_X_AXIS,				new HoneywellBooleanCommandModifier()},
            { INVERT_Y_AXIS,				new HoneywellBooleanCommandModifier()},
            { NOISE_REDUCTION,				new HoneywellBooleanCommandModifier()},
            { ROTATE,						new HoneywellEnumCommandModifier<Rotate>(Rotate.None)},
            { JPEG_QUALITY,					new HoneywellCommandModifier<Byte>(50, x => x > -1 && x < 101, x => (byte)x)},
            { GAMMA_CORRECTION,				new HoneywellCommandModifier<UInt16>(50, x => x > -1 && x < 1001, x => (UInt16)x)},
            { LEFT_CROPPING,				new HoneywellCommandModifier<UInt16>(0, x => x > -1 && x < 641, x => (UInt16)x)},
            { RIGHT_CROPPING,				new HoneywellCommandModifier<UInt16>(640, x => x > -1 && x < 1024, x => (UInt16)x)},
            { TOP_CROPPING,					new HoneywellCommandModifier<UInt16>(0, x => x > -1 && x < 481, x => (UInt16)x)},
            { BOTTOM_CROPPING,				new HoneywellCommandModifier<UInt16>(480, x => x > -1 && x < 481, x => (UInt16)x)},
            { MARGINS,						new HoneywellCommandModifier<UInt16>(480, x => x > -1 && x < 239, x => (UInt16)x)},
            { PROTOCOL,						new HoneywellEnumCommandModifier<Protocol>(Protocol.Raw)},
            { PIXEL_SHIP,					new HoneywellEnumCommandModifier<PixelShip>(PixelShip.Every1)},
            { DOCUMENT_FILTER,				new HoneywellCommandModifier<Byte>(0, x => x > -1 && x < 256, x => (byte)x)},
            { BLUR,							new HoneywellBooleanCommandModifier()},
            { HISTOGRAM_SHIP,				new HoneywellBooleanCommandModifier()},
            { HISTOGRAM_STRETCH,			new HoneywellBooleanCommandModifier()}
        };

        /// <summary>
        /// Built as left, top, right, bottom; with defaults 0, 0, 640 and 480 the rectangle is 640
        /// wide and 480 high. Left accepts 0 to 640, right 0 to 1023, and top and bottom 0 to 480.
        /// </summary>
        public Rectangle CropBounds {
            get { return Rectangle.FromLTRB((UInt16)this.CommandModifierDictionary[LEFT_CROPPING].Value, (UInt16)this.CommandModifierDictionary[TOP_CROPPING].Value, (UInt16)this.CommandModifierDictionary[RIGHT_CROPPING].Value, (UInt16)this.CommandModifierDictionary[BOTTOM_CROPPING].Value); }
        }

        /// <summary>
        /// The predicate accepts 0 to 255, every Byte value; the default is 0.
        /// </summary>
        public Byte DocumentFilter {
            get { return (Byte)this.CommandModifierDictionary[DOCUMENT_FILTER].Value; }
        }

        public Boolean CompensationEnabled {
            get { return (Boolean)this.CommandModifierDictionary[COMPENSATION].Value; }
        }

        /// <summary>
        /// Accepts 0 to 24; the default is 0.
        /// </summary>
        public Byte EdgeSharpen {
            get { return (Byte)this.CommandModifierDictionary[EDGE_SHARPEN].Value; }
        }

        /// <summary>
        /// Defaults to Format.Jpeg.
        /// </summary>
        public Format Format {
            get { return (Format)this.CommandModifierDictionary[FORMAT].Value; }
        }

        public Boolean HistogramStretchEnabled {
            get { return (Boolean)this.CommandModifierDictionary[HISTOGRAM_STRETCH].Value; }
        }

        public Boolean InfinityFilterEnabled {
            get { return (Boolean)this.CommandModifierDictionary[INFINITY_FILTER].Value; }
        }

        public Boolean InvertX {
            get { return (Boolean)this.CommandModifierDictionary[INVERT_X_AXIS].Value; }
        }

        public Boolean InvertY {
            get { return (Boolean)this.CommandModifierDictionary[INVERT_Y_AXIS].Value; }
        }

        /// <summary>
        /// The predicate allows 0 to 100.
        /// </summary>
        public Byte JpegQuality {
            get { return (Byte)this.CommandModifierDictionary[JPEG_QUALITY].Value; }
        }

        /// <summary>
        /// Accepts 0 to 1000; the default is 50.
        /// </summary>
        public UInt16 GammaCorrection {
            get { return (UInt16)this.CommandModifierDictionary[GAMMA_CORRECTION].Value; }
        }

        /// <summary>
        /// Only 1 or 8 pass the predicate; the default is 8.
        /// </summary>
        public Byte PixelDepth {
            get { return (Byte)this.CommandModifierDictionary[PIXEL_DEPTH].Value; }
        }

        /// <summary>
        /// Defaults to PixelShip.Every1.
        /// </summary>
        public PixelShip PixelShip {
            get { return (PixelShip)this.CommandModifierDictionary[PIXEL_SHIP].Value; }
        }

        /// <summary>
        /// Defaults to Protocol.Raw.
        /// </summary>
        public Protocol Protocol {
            get { return (Protocol)this.CommandModifierDictionary[PROTOCOL].Value; }
        }

        /// <summary>
        /// Defaults to Rotate.None.
        /// </summary>
        public Rotate Rotate {
            get { return (Rotate)this.CommandModifierDictionary[ROTATE].Value; }
        }

        public Boolean SaltAndPepperNoiseReductionEnabled {
            get { return (Boolean)this.CommandModifierDictionary[NOISE_REDUCTION].Value; }
        }

        /// <summary>
        /// This reads the "W" entry; HistogramStretchEnabled reads the "H" entry.
        /// </summary>
        public Boolean ShipHistogram {
            get { return (Boolean)this.CommandModifierDictionary[HISTOGRAM_SHIP].Value; }
        }

        #endregion
    }
}
