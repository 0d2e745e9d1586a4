/*
 * Ordered collection of decoders, sorted with a shared DecoderComparer, that is itself an
 * IDecoder. Nested decoder collections are flattened into their leaf decoders when added or
 * inserted. TryDecode asks each decoder in collection order and stops at the first success.
 * Initialize runs once per group and initializes each member that is not yet initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections.Ordered;

namespace Vellalor.digiTICKET.Decoding
{
  internal class DecoderGroup : OrderedCollection<IDecoder>, IDecoder
  {
    #region Static Fields (Private)

    private static DecoderComparer _Comparer = new DecoderComparer();
    /// <summary>
    /// States for _InitState, changed only through Interlocked calls: none, running, done.
    /// </summary>
    private const int INIT_CALLED = 2;
    private const int INIT_CALLING = 1;
    private const int INIT_NONE = 0;

    #endregion

    #region Fields (Private)

    private int _InitState;

    #endregion

    #region Constructors (Public)

    public DecoderGroup()
      : base(_Comparer)
    {
      // Intentionally left blank.
    }

    public DecoderGroup(IEnumerable<IDecoder> collection)
      : base(collection, _Comparer)
    {
      // Intentionally left blank.
    }

    #endregion

    #region Properties (Public)

    public bool IsInitialized { get { return _InitState == INIT_CALLED; } }

    public DecoderPriorities Priority { get; set; }

    #endregion

    #region Methods (Public)

    void IDecoder.Initialize()
    {
      // Only the first caller moves the state from none to running and does the work. Concurrent
      // or later callers return at once, even while initialization is still running.
      if (Interlocked.CompareExchange(ref _InitState, INIT_CALLING, INIT_NONE) == INIT_NONE)
      {
        try
        {
          Initialize();
        }
        catch (Exception ex)
        {
          // Failures are passed to ExceptionHandler rather than rethrown.
          ExceptionHandler.Handle(ex);
        }
        finally
        {
          // Runs even on failure, so IsInitialized turns true after a failed attempt too.
          Interlocked.Exchange(ref _InitState, INIT_CALLED);
        }
      }
    }

    /// <summary>
    /// Decodes the given raw data into objects containing the decoded data.
    /// </summary>
    /// <param name="value">The raw data to be decoded.</param>
    /// <param name="encoding">The <see cref="Encoding"/> used to decode <paramref name="value"/>.</param>
    /// <param name="result">A <see cref="IEnumerable{T}"/> containing the decoded data.</param>
    /// <returns><c>true</c> if the data can be successfully decoded; otherwise <c>false</c>.</returns>
    public bool TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result)
    {
      result = null;

      foreach (IDecoder decoder in this)
      {
        if (decoder.TryDecode(value, encoding, out result))
          break;
        else
          result = null;
      }

      // A decoder that returns true with an empty result still stops the loop, and the group then
      // reports false.
      return result != null && result.Any();
    }

    #endregion

    #region Methods (Protected)

    protected override int AddItem(IDecoder item)
    {
      int result = -1;

      foreach(IDecoder decoder in GetActualDecoders(item))
      {
        result = base.AddItem(decoder);
      }

      // Index of the last leaf added, or -1 if the item flattened to no decoders.
      return result;
    }

    protected virtual void Initialize()
    {
      foreach (IDecoder decoder in this.Where(x => !x.IsInitialized))
      {
        Initialize(decoder);
      }
    }

    protected virtual void Initialize(IDecoder decoder)
    {
      decoder.Initialize();
    }

    protected override void InsertItem(int index, IDecoder item)
    {
      foreach (IDecoder decoder in GetActualDecoders(item))
      {
        // Each leaf is passed the same index in turn.
        base.InsertItem(index, decoder);
      }
    }

    #endregion

    #region Static Methods (Private)

    private static IEnumerable<IDecoder> GetActualDecoders([NotNull] IDecoder decoder)
    {
      // This is an iterator method, so the null check fires when enumeration starts, not at the
      // call.
      if (decoder == null)
        throw new ArgumentNullException("decoder");

      if (!(decoder is IEnumerable<IDecoder>))
        yield return decoder;
      else
      {
        // Recursion flattens groups of groups depth-first.
        foreach (IDecoder subDecoder in ((IEnumerable<IDecoder>)decoder).SelectMany(GetActualDecoders))
        {
          yield return subDecoder;
        }
      }
    }

    #endregion
  }
}
