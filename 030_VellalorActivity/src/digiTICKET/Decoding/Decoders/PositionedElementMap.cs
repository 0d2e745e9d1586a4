/*
 * An element map located by position instead of by encoded name. The base EncodedName is set to
 * null, and the element is described by Index and Length. The one-argument constructor leaves
 * Index and Length at 0 and takes the base defaults of text type and trimming.
 */
using System;
using System.Globalization;

namespace Vellalor.digiTICKET.Decoding.Decoders
{
    internal abstract class PositionedElementMap : ElementMap
    {
        #region Constructors and Destructors

        protected PositionedElementMap(string decodedName, int index, int length, ElementType elementType)
            : base(null, decodedName, elementType)
        {
            Index = index;
            Length = length;
        }

        protected PositionedElementMap(string decodedName)
            : base(null, decodedName)
        { }

        #endregion Constructors and Destructors

        #region Properties (2)

        public int Index { get; set; }

        public int Length { get; set; }

        #endregion Properties

        #region Methods

        public override string ToString()
        {
            // Formats the decoded name followed by the position, so index 10 and length 5 give
            // "Name(10,5)", using the invariant culture.
            return DecodedName + String.Format(CultureInfo.InvariantCulture, "({0},{1})", Index, Length);
        }

        #endregion Methods
    }
}
