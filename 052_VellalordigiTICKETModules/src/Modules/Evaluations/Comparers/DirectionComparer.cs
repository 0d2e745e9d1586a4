/*
 * Supplies a string comparer built on OrderedValuesComparer from a fixed list of direction codes,
 * plus one shared instance exposed through Default.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Comparers
{
    public class DirectionComparer : Vellalor.digiTICKET.Utilities.Comparers.OrderedValuesComparer<String>
    {
        public DirectionComparer()
            : base(new List<String>
                {
                    "N",
                    "S",
                    "E",
                    "W",
                    "NE",
                    "NW",
                    "SE",
                    "SW",
                    "NA",
                    String.Empty
                })
        {
        }

        public static DirectionComparer Default
        {
            get { return _Default; }
        }

        #region static

        /// <summary>
        /// Created once when the type is initialized, so every read of Default returns this same
        /// instance.
        /// </summary>
        private static DirectionComparer _Default = new DirectionComparer();

        #endregion
    }
}
