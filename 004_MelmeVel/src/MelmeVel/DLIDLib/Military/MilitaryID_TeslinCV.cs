using System;
using System.Linq;
using App;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.Military
{
    /// <summary>
    ///     A base class that represents The Civilian Volunteer ID
    /// </summary>
    public abstract class MilitaryID_TeslinCV : MilitaryID_Teslin
    {

        internal string cvPadding;
        internal string payGradeValue;
        internal string gccValue;
        internal string bloodTypeValue;
        internal string remainderText;

        /// <summary>
        /// The base constructor has already parsed the body by the time this type check runs. A
        /// wrong subfile type therefore still costs a full body read before it throws.
        /// </summary>
        internal MilitaryID_TeslinCV(DlSubfile header, string text) : base(header, text)
        {
            if (!header.SubfileType.StartsWith(DlSubfile.idTypeCV))
            {
                throw new InvalidFormatException(string.Format(SharedState.Culture, DlSubfile.idTypeError, header.SubfileType));
            }
        }

        /// <summary>
        ///     The pay grade of the cardholder.
        /// </summary>
        public string PayGrade
        {
            get
            {
                string result = payGradeValue;
                return result;
            }
        }

        /// <summary>
        ///     The cardholder GCC.
        /// </summary>
        public string GCC
        {
            get
            {
                string result = gccValue;
                return result;
            }
        }

        /// <summary>
        ///     The cardholder's blood type.
        /// </summary>
        public string BloodType
        {
            get
            {
                string result = bloodTypeValue;
                return result;
            }
        }

        /// <summary>
        ///     Parses the Civilian Volunteer ID format.
        /// </summary>
        /// <param name="text">Identification String read from a PDF417 barcode.</param>
        /// <returns>
        ///     <seealso cref="MilitaryID_TeslinCV3" />  - if the Identification String was of a type understood by
        ///     this library.
        ///     <seealso cref="InvalidFormatException" />  - if the Identification was <i>not</i> of a type understood
        ///     by this library.
        /// </returns>
        internal static MilitaryID_TeslinCV ParseCv(string text)
        {
            var length = text.Length;
            var result = default(MilitaryID_TeslinCV);
            // The check requires more than 9 characters and a leading CV identifier. Failing
            // either one raises the same "too short" message.
            if ((length > 9) && text.StartsWith(DlSubfile.idTypeCV))
            {
                // This hands the whole text to DlSubfile, not only the 9-character header that
                // Parse passes.
                DlSubfile header = new DlSubfile(text);
                switch (header.Revision)
                {
                    case var @case when @case == 3:
                        {
                            result = new MilitaryID_TeslinCV3(header, text);
                            break;
                        }
                    default:
                        {
                            throw new InvalidFormatException("Unknown Version: " + header.Revision.ToString());
                        }
                }
            }
            else
            {
                throw new InvalidFormatException("Text is too short.");
            }

            return result;
        }

        internal override void ReadBody(FieldParser parser)
        {
            // The CV body is a fixed 23-character block kept as it is. It is the same width as the
            // US flags-and-dates block, so the fields after it start at the same offset in both
            // families.
            this.cvPadding = parser.EatChars(23);
        }
    }
}
