using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Diagnostics;

namespace Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    /// <summary>
    /// A class to represent and parse physical media with fixed positions and fixed length.
    /// </summary>
    /// <remarks>
    /// This class inherits from Collection because the key, in this case the FixedLengthElementMap.DecodedName,
    /// associated to a single collection element is specific to each implementation and should be chosen
    /// by the derived classes.
    /// This class is not intended to be used publicly and, therefore, we choose not to protect the Items property.
    /// </remarks>
    internal class FixedLengthParser : Collection<FixedLengthElementMap>, IOrderedParser
    {
        private int _TotalLength;
        /// <summary>
        /// Gets or sets the total lenght for this fixed parser.
        /// </summary>
        public int TotalLength
        {
            get
            {
                EnsureTotalLength();
                return _TotalLength;
            }
            set { _TotalLength = value; }
        }


        /// <summary>
        /// Initializes a new instance of the FixedLengthParser class.
        /// </summary>
        public FixedLengthParser()
        {
            // int.MinValue marks the total as not yet computed; a value set explicitly, including
            // zero, is kept and never recomputed.
            _TotalLength = int.MinValue;
        }


        /// <summary>
        /// Tries to decode the given
        /// text value and returns it as a decoded object parameter.
        /// </summary>
        /// <param name="value">The text value to decode</param>
        /// <param name="result">The output variable containing the decoded object</param>
        /// <returns>A Boolean value indicating the value was decoded</returns>
        public bool TryParse(string value, out ParsedRecord result)
        {
            result = null;
            try
            {
                // Input must be exactly TotalLength characters; shorter or longer text is rejected
                // before any field is cut.
                if (Supports(value))
                {
                    var currentParsedRecord = new ParsedRecord(this);
                    foreach (var currentMap in this)
                    {
                        // Maps without a decoded name still count toward the total length but are
                        // not captured, so they act as filler between fields.
                        if (currentMap.IsCapturing)
                        {
                            // Fields are cut at their own Index and Length, not by running offset,
                            // so overlapping or out-of-range maps are possible; an out-of-range
                            // cut throws, is logged, and gives a false result.
                            currentParsedRecord[currentMap.DecodedName].Value = value.Substring(currentMap.Index, currentMap.Length);
                        }
                    }
                    result = currentParsedRecord;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
            return (result != null);
        }

        /// <summary>
        /// The sum is taken lazily on first read, so maps added after TotalLength has been read do
        /// not change it.
        /// </summary>
        private void EnsureTotalLength()
        {
            // With maps of length 3, 5 and 2 the total is 10, and only 10-character text is
            // accepted.
            if (_TotalLength == int.MinValue)
                _TotalLength = this.Sum(x => x.Length);
        }

        private bool Supports(string value)
        {
            return (value.Length == TotalLength);
        }
    }
}
