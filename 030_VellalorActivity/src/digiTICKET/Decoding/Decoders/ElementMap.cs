/*
 * Abstract description of one decoded element: the name it has in encoded input, the name it gets
 * after decoding, its element type and whether its value is trimmed. The shorter constructors
 * chain to the full one, defaulting to trimming and, with two arguments, to ElementType.Text. All
 * four properties stay publicly settable after construction.
 */
namespace Vellalor.Activity.digiTICKET.Decoding.Decoders
{
    internal abstract class ElementMap
    {
        #region Constructors and Destructors (3) 

        protected ElementMap(string encodedName, string decodedName, ElementType elementType, bool trimValue)
            : base()
        {
            TrimValue = trimValue;
            EncodedName = encodedName;
            DecodedName = decodedName;
            ElementType = elementType;
        }

        protected ElementMap(string encodedName, string decodedName, ElementType elementType)
            : this(encodedName, decodedName, elementType, true)
        {
        }

        protected ElementMap(string encodedName, string decodedName)
            : this(encodedName, decodedName, ElementType.Text, true)
        {
        }

        #endregion Constructors and Destructors

        #region Properties (4) 

        public string DecodedName
        {
            get;
            set;
        }

        public ElementType ElementType
        {
            get;
            set;
        }

        public string EncodedName
        {
            get;
            set;
        }

        public bool TrimValue
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods (1) 

        // Public Methods (1) 

        public override string ToString()
        {
            // Produces "encoded : decoded", such as "AB : Name", or only the encoded name when the
            // decoded name is null or empty. A null EncodedName concatenates as empty text.
            return EncodedName + (!string.IsNullOrEmpty(DecodedName)
                ? " : " + DecodedName
                : string.Empty);
        }

        #endregion Methods
    }
}
