/*
 * Typed view over DecoderGroup. Add, Contains and Remove cast each item to IDecoder and forward to
 * the base collection, while generic enumeration yields only the stored items that are TDecoder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Decoding
{
  /// <summary>
  /// Represents a group of decoders.
  /// </summary>
  internal class DecoderGroup<TDecoder> : DecoderGroup, ICollection<TDecoder>
    where TDecoder : IDecoder
  {
    #region Constructors (Public)

    public DecoderGroup()
    {
      // Intentionally left blank.
    }

    /// <summary>
    /// A null collection fails in Cast before the base constructor runs.
    /// </summary>
    public DecoderGroup(IEnumerable<TDecoder> collection)
      : base(collection.Cast<IDecoder>())
    {
    }

    #endregion

    #region Methods (Public)

    public void Add(TDecoder item)
    {
      ((ICollection<IDecoder>)this).Add((IDecoder)item);
    }

    public bool Contains(TDecoder item)
    {
      return ((ICollection<IDecoder>)this).Contains((IDecoder)item);
    }

    public void CopyTo(TDecoder[] array, int arrayIndex)
    {
      Array.Copy(((IEnumerable<TDecoder>)this).ToArray(), 0, array, arrayIndex, Count);
    }

    public bool Remove(TDecoder item)
    {
      return ((ICollection<IDecoder>)this).Remove((IDecoder)item);
    }

    #endregion

    #region Methods (Private)

    IEnumerator IEnumerable.GetEnumerator()
    {
      // Non-generic enumeration resolves to the inherited enumerator, so it is not filtered by
      // TDecoder.
      return GetEnumerator();
    }

    IEnumerator<TDecoder> IEnumerable<TDecoder>.GetEnumerator()
    {
      // OfType skips any stored decoder that is not a TDecoder.
      return this.OfType<TDecoder>().GetEnumerator();
    }

    #endregion
  }
}
