/*
 * Turns a .NET custom date and time format, limited to the letters d f F h H m M s t y plus ':',
 * '/' and space, into a Windows Forms input mask. Entries are checked by parsing them exactly
 * against the original format. The constructor rejects other characters, AppliedMask converts the
 * format on first read and caches it, and validation reports one message naming the format in
 * upper case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils
{
    internal class DateTimeMaskHandler : MaskHandlerBase
    {        
        #region Private Fields ...................................................................

        /// <summary>
        /// Cache for AppliedMask. Null means not yet converted, while an empty string is a
        /// converted result for masks with name parts.
        /// </summary>
        private string _AppliedMask;
        private static readonly char[] _DateTimeCustomFormatCharacters;
        private static readonly Dictionary<string, string> _DateTimeCustomFormatReplacementDictionary;

        #endregion 
        #region Public Properties ................................................................

        public override string AppliedMask
        {
            get
            {
                if(_AppliedMask == null)
                {
                    _AppliedMask = ConvertMask(Mask);
                }
                return _AppliedMask;
            }
        }

        #endregion
        #region Constructor(s) ...................................................................

        public DateTimeMaskHandler(string mask) : base(mask)
        {
            // Any other character fails the check and throws, for example the '.' in 'dd.MM.yyyy'.
            if (!IsDateTimeMask(mask))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "Invalid datetime format mask '{0}'", new object[] { mask }));
            }
        }

        #endregion
        #region Private Methods ..................................................................
        
        /// <summary>
        /// Returns true when there are errors. An entry is valid only if it is non-empty, the
        /// associated control reports the mask completed, and DateTime.TryParseExact accepts it
        /// with the current culture, where '/' and ':' stand for that culture's separators. For
        /// mask 'dd/MM/yyyy', a failure yields Please specify a valid 'DD/MM/YYYY'.
        /// </summary>
        protected override bool TryGetValidationErrors(string value, out IEnumerable<ValidationResult> result)
        {
            DateTime dateTimeValue;
            result = !string.IsNullOrEmpty(value) && AssociatedObject.MaskCompleted &&
                DateTime.TryParseExact(value, Mask, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out dateTimeValue)
                    ? null
                    : new[]
                    { 
                        new ValidationResult(string.Format(CultureInfo.InvariantCulture, 
                            "Please specify a valid '{0}'", new object[]{ Mask.ToUpperInvariant() }))
                    };
            return result != null;
        }

        /// <summary>
        /// Converts left to right, taking the longest known token at each position. For example,
        /// 'dd/MM/yyyy' becomes '00/00/0000' and 'H:mm' becomes '90:00', where 0 is a required
        /// digit, 9 an optional digit and L a letter. Every allowed character is a one-character
        /// key, so a mask that passed IsDateTimeMask always yields a part.
        /// </summary>
        private static string ConvertMask(string mask)
        {
            string actualMask = string.Empty;
            for (int index = 0; index < mask.Length; )
            {
                int maskCount;
                string actualMaskPart;
                if (!TryGetMaskPart(mask, index, out maskCount, out actualMaskPart))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Invalid datetime format mask '{0}'", new object[] { mask }));
                }
                // A name part leaves the whole entry unmasked; only the exact parse checks it.
                if (actualMaskPart == null)
                {
                    return string.Empty;
                }
                
                index += maskCount;
                actualMask += actualMaskPart;
            }
            return actualMask;
        }

        /// <summary>
        /// Grows the candidate substring one character at a time while it is still a key. The
        /// post-increment compares the old length, so Substring never runs past the end. For 'dd/'
        /// at 0, 'd' and 'dd' match but 'dd/' does not, giving count 2 and part '00'.
        /// </summary>
        private static bool TryGetMaskPart(string mask, int startIndex, out int maskCount, out string actualMaskPart)
        {
            maskCount = 0;
            actualMaskPart = null;

            if (!string.IsNullOrEmpty(mask) && startIndex > -1 && startIndex < mask.Length)
            {
                int length = 0;
                string possibleActualMaskPart;

                while (startIndex + length++ < mask.Length && 
                    _DateTimeCustomFormatReplacementDictionary.TryGetValue(mask.Substring(startIndex, length), out possibleActualMaskPart))
                {
                    maskCount = length;
                    actualMaskPart = possibleActualMaskPart;
                }

                // A run of one letter longer than any known token (e.g. "MMM") is a name that no
                // digit mask fits, so no mask part is given for it.
                if (maskCount > 0 && startIndex + maskCount < mask.Length &&
                    char.IsLetter(mask[startIndex]) && mask[startIndex + maskCount] == mask[startIndex])
                {
                    actualMaskPart = null;
                }
            }
            // True whenever a token matched, even if the part was cleared for a name. ConvertMask
            // reads that null part as a name.
            return maskCount > 0;
        }

        public static bool IsDateTimeMask(string mask)
        {
            // An empty mask passes, and ConvertMask turns it into an empty mask.
            return mask.All(x => _DateTimeCustomFormatCharacters.Contains(x));
        }
        #endregion

        
        static DateTimeMaskHandler()
        {
            _DateTimeCustomFormatCharacters = new[]
            {
                'd', 'f', 'F', 'h', 'H', 'm', 'M', 's', 't', 'y', ':', '/', ' '
            };

            // Single-letter tokens accept one or two digits, so 'd' maps to '90'. The length of a
            // year token sets how many leading digits are optional, with 'y' giving '9990'. 't'
            // and 'tt' take letters, and separators map to themselves.
            _DateTimeCustomFormatReplacementDictionary = new Dictionary<string, string>()
            {
                { "d", "90" },
                { "dd", "00" },

                { "f", "0" },
                { "ff", "00" },
                { "fff", "000" },
                { "ffff", "0000" },
                { "fffff", "00000" },
                { "ffffff", "000000" },
                { "fffffff", "0000000" },

                { "F", "0" },
                { "FF", "00" },
                { "FFF", "000" },
                { "FFFF", "0000" },
                { "FFFFF", "00000" },
                { "FFFFFF", "000000" },
                { "FFFFFFF", "0000000" },

                { "h", "90" },
                { "hh", "00" },

                { "H", "90" },
                { "HH", "00" },

                { "m", "90" },
                { "mm", "00" },

                { "M", "90" },
                { "MM", "00" },

                { "s", "90" },
                { "ss", "00" },

                { "t", "L" },
                { "tt", "LL" },

                { "y", "9990" },
                { "yy", "9900" },
                { "yyy", "9000" },
                { "yyyy", "0000" },
                { "yyyyy", "00000" },

                { ":", ":" },
                { "/", "/" },
                { " ", " " }
            };
        }
    }
}
