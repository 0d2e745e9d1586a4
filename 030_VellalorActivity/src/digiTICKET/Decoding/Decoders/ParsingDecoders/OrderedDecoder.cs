/*
 * Provides two abstract decoder bases, one with and one without a decoded-object type parameter,
 * whose parser is an IOrderedParser. Each implements GetParser by returning GetOrderedParser's
 * result, so subclasses supply only the ordered parser and callers of GetParser receive it as an
 * IParser.
 */
using Vellalor.Activity.digiTICKET.Decoding.Person;

namespace Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders
{
    public abstract class OrderedDecoder<TDecoder> : ParsingDecoder<TDecoder>
        where TDecoder : class, IDecoder
    {
        #region Methods (2)

        // Internal Methods (2)

        internal abstract IOrderedParser GetOrderedParser();

        internal override IParser GetParser()
        {
            return GetOrderedParser();
        }

        #endregion Methods
    }

    public abstract class OrderedDecoder<TDecoder, TDecodedObject> : ParsingDecoder<TDecoder, TDecodedObject>
        where TDecoder : class, IDecoder
        where TDecodedObject : class, IDecodedObject
    {
        #region Methods (2)

        // Internal Methods (2)

        internal abstract IOrderedParser GetOrderedParser();

        internal override IParser GetParser()
        {
            return GetOrderedParser();
        }

        #endregion Methods
    }
}
