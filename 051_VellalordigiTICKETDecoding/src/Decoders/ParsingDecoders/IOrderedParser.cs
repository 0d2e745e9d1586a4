/*
 * A marker interface that adds nothing to IParser; RegExOrderedParser implements it.
 */
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders
{
    interface IOrderedParser : IParser
    {
    }
}
