// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Decoding.Decoders
{
    // ReSharper disable UnusedMemberInSuper.Global
    internal abstract class ElementMap
    {
        #region Private Data

        /// <summary>
        /// Backing fields for the public properties, which add no checks of their own.
        /// </summary>
        private string _EncodedName;
        private string _DecodedName;
        private ElementType _ElementType;
        private bool _TrimValue;

        #endregion

        #region Properties

        public string EncodedName { get { return _EncodedName; } set { _EncodedName = value; } }
        public string DecodedName { get { return _DecodedName; } set { _DecodedName = value; } }
        public ElementType ElementType { get { return _ElementType; } set { _ElementType = value; } }
        public bool TrimValue { get { return _TrimValue; } set { _TrimValue = value; } }

        #endregion

        #region Private Methods

        /// <summary>
        /// Every constructor ends here: TrimValue is set first, then the names and type, and each
        /// value can still be changed later through its property.
        /// </summary>
        protected ElementMap(string encodedName, string decodedName, ElementType elementType, bool trimValue)
        {
            TrimValue = trimValue;
            EncodedName = encodedName;
            DecodedName = decodedName;
            ElementType = elementType;
        }

        /// <summary>
        /// Turns trimming on when the caller gives no choice.
        /// </summary>
        protected ElementMap(string encodedName, string decodedName, ElementType elementType) : this(encodedName, decodedName, elementType, true)
        {
        }

        /// <summary>
        /// Names alone give a Text map with trimming on.
        /// </summary>
        protected ElementMap(string encodedName, string decodedName) : this(encodedName, decodedName, ElementType.Text)
        {
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            // A null or empty DecodedName leaves the encoded name alone, e.g. "ABC" stays "ABC",
            // while "ABC" with "Name" gives "ABC : Name".
            return EncodedName + (!string.IsNullOrEmpty(DecodedName) ? " : " + DecodedName : string.Empty);
        }

        #endregion
    }

    // ReSharper restore UnusedMemberInSuper.Global
}
