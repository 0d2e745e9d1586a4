/*
 * Gives decoders one-time lazy setup and a common decoding entry point. A call through
 * IDecoder.TryDecode first runs Initialize if setup has not finished, then hands off to the
 * protected TryDecode. The generic subclass narrows decoding to a single typed object. It screens
 * out empty input, calls the public typed TryDecode and wraps a success as a one-item sequence.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Vellalor.Activity.digiTICKET.Decoding.Enumerations;
using Vellalor.Activity.digiTICKET.Utilities.Attributes;
using Vellalor.Activity.digiTICKET.Utilities.Extensibility.Providers;
using Threading = System.Threading;

namespace Vellalor.Activity.digiTICKET.Decoding
{
    /// <summary>
    /// A base decoder implementation.
    /// </summary>
    [Reusable]
    public abstract class Decoder<TDecoder> : SelfProvider<TDecoder>, IDecoder where TDecoder : IDecoder
    {
        /// <summary>
        /// _InitState moves from none to calling to called and never back, so Initialize runs at
        /// most once per instance.
        /// </summary>
        private const int INIT_CALLED = 2;
        private const int INIT_CALLING = 1;
        private const int INIT_NONE = 0;
        private int _InitState;

        public abstract DecoderPriorities Priority { get; }

        public bool IsInitialized
        {
            get { return _InitState == INIT_CALLED; }
        }

        void IDecoder.Initialize()
        {
            // Only the caller whose compare-exchange moves the state from none to calling runs
            // Initialize; any other caller skips the block.
            if (Threading.Interlocked.CompareExchange(ref _InitState, INIT_CALLING, INIT_NONE) == INIT_NONE)
            {
                try
                {
                    Initialize();
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    // The state becomes called whether Initialize returns or throws, so a failing
                    // Initialize is not run again.
                    Threading.Interlocked.Exchange(ref _InitState, INIT_CALLED);
                }
            }
        }

        bool IDecoder.TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result)
        {
            // Decoding always passes through the one-time initialization gate before the derived
            // TryDecode is reached.
            if (!this.IsInitialized) { ((IDecoder)this).Initialize(); }
            return TryDecode(value, encoding, out result);
        }

        protected abstract bool TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result);

        protected virtual void Initialize()
        {
        }
    }

    /// <summary>
    /// A base decoder implementation.
    /// </summary>
    public abstract class Decoder<TDecoder, TDecodedObject> : Decoder<TDecoder>, IDecoder<TDecodedObject>
        where TDecoder : IDecoder where TDecodedObject : class, IDecodedObject
    {
        public abstract bool TryDecode(byte[] value, Encoding encoding, out TDecodedObject result);

        protected sealed override bool TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result)
        {
            TDecodedObject parsedObject;
            result = null;

            // A null or zero-length byte array, or a null encoding, returns false with a null
            // result and never reaches the typed TryDecode.
            if (value != null && value.Length > 0 && encoding != null)
            {
                if (TryDecode(value, encoding, out parsedObject))
                {
                    // A successful decode is wrapped in a one-element array, so callers of the
                    // untyped interface always see a sequence.
                    result = new IDecodedObject[] { parsedObject };
                }
            }

            return result != null;
        }
    }
}
