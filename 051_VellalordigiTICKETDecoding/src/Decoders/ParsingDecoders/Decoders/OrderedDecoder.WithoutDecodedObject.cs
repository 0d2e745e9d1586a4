using System;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders
{
  /// <summary>
  /// Represents a set of Decoders that use an <see cref="IOrderedParser"/>.
  /// </summary>
  /// <typeparam name="TDecoder">The generic <see cref="Type"/> of <see cref="OrderedDecoder{TDecoder}"/>.</typeparam>
  public abstract class OrderedDecoder<TDecoder> : ParsingDecoder<TDecoder>
    where TDecoder : class, IDecoder
  {
    #region Methods

    /// <summary>
    /// Gets a new instance of the <see cref="IOrderedParser"/> used by this <see cref="IDecoder"/>.
    /// </summary>
    /// <returns>A new instance of a <see cref="IOrderedParser"/>.</returns>
    internal abstract IOrderedParser GetOrderedParser();

    /// <summary>
    /// Gets a new instance of the <see cref="IParser"/> used by this <see cref="IDecoder"/>.
    /// </summary>
    /// <returns>A new instance of a <see cref="IParser"/>.</returns>
    internal override IParser GetParser()
    {
      // Each call builds a new ordered parser, so the base class gets a fresh instance rather than
      // a shared one whenever it asks for a parser.
      return GetOrderedParser();
    }

    #endregion
  }
}
