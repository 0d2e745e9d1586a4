/*
 * Base for decoders that run a one-time Initialize lazily, before their first decode. A
 * three-value flag changed with Interlocked lets only the first caller start Initialize. An
 * exception from Initialize is passed to ExceptionHandler, and the decoder is still marked
 * initialized. Priority is exposed so decoders can be ordered.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.Decoding {
	[Reusable]
	public abstract class Decoder<TDecoder> : SelfProvider<TDecoder>, IDecoder
		where TDecoder : IDecoder {
		#region Constructors

		#endregion Constructors

		#region Properties

		public abstract DecoderPriorities Priority { get; }

		#endregion Properties

		#region Member Fields

		/// <summary>
		/// 0 means not started, 1 means Initialize is running, 2 means it has finished.
		/// </summary>
		private int _InitState;

		private const int INIT_NONE = 0;
		private const int INIT_CALLING = 1;
		private const int INIT_CALLED = 2;

		#endregion Member Fields

		#region IDecoder Members

		protected abstract bool TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result);

		public bool IsInitialized {
			get {
				return _InitState == INIT_CALLED;
			}
		}

		/// <summary>
		/// CompareExchange moves the flag from 0 to 1 only once. The finally sets it to 2 even
		/// after a throw, so a failed Initialize is never retried.
		/// </summary>
		void IDecoder.Initialize() {
			if (Interlocked.CompareExchange(ref _InitState, INIT_CALLING, INIT_NONE) == INIT_NONE)
				try {
					Initialize();
				} catch (System.Exception ex) {
					ExceptionHandler.Handle(ex);
				} finally {
					Interlocked.Exchange(ref _InitState, INIT_CALLED);
				}
		}

		/// <summary>
		/// Callers going through IDecoder get the lazy initialization, while subclasses implement
		/// only the protected TryDecode.
		/// </summary>
		bool IDecoder.TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result) {
			if (!IsInitialized) {
				((IDecoder)this).Initialize();
			}
			return TryDecode(value, encoding, out result);
		}

		#endregion IDecoder Members

		protected virtual void Initialize() {
		}
	}
}
