namespace Vellalor.digiTICKET.Utilities {
	public abstract class Disposable : System.IDisposable {
		private bool _SuppressFinalize = false;

		protected bool IsDisposed { get; private set; } = false;
		protected bool IsDisposing { get; private set; } = false;

		#region IDisposable Members
		///<summary>Clean the resources of this object.</summary>
		public void Dispose() {
			if (IsDisposed || IsDisposing) {
				return;
			}
			// The flag is raised before any phase runs so that EnsureNotDisposed rejects
			// re-entrant calls made from the disposal hooks.
			IsDisposing = true;
			try {
				DisposeImpl(disposing: true);
				// Suppression runs only after DisposeImpl returns normally; if disposal throws,
				// the finalizer will still run later and call Dispose(false).
				System.GC.SuppressFinalize(this);
			} finally {
				IsDisposing = false;
				IsDisposed = true;
			}
		}
		/// <summary>Clean the resources of this object, allowing it to be used as a Finalizer for types that have unmanaged resources.</summary>
		~Disposable() {
			IsDisposing = true;
			try {
				DebugX.WriteLine(@"******DISPOSE NOT CALLED for {0}", GetType().Name);
				// Reached only when Dispose() was not called first; disposing is false, so
				// overrides must not touch other managed objects here.
				DisposeImpl(disposing: false);
			} finally {
				IsDisposing = false;
				IsDisposed = true;
			}
		}
		#endregion

		/// <summary>The sequencing of the disposal of the object, which includes preparation, disposal and clean-up phases, in that order.</summary>
		/// <remarks>This method is separate from <b><see cref="Dispose()"/></b> in order to support the disposal by type with out calling the garbage collector's suppression on instances.</remarks>
		/// <param name="disposing">If <b><c><see langword="true"/></c></b> clean the managed objects in use by this instance.</param>
		private void DisposeImpl(bool disposing) {
			OnDisposeBegin(disposing);
			try {
				Dispose(disposing);
			} finally {
				// The end hook runs even when Dispose(bool) throws, so begin and end always come
				// in pairs.
				OnDisposeEnd(disposing);
			}
		}

		protected virtual void OnDisposeBegin(bool disposing) {
		}

		protected virtual void OnDisposeEnd(bool disposing) {
		}

		///<summary>Resource disposal of this object.</summary>
		///<param name="disposing">If <b><c><see langword="true"/></c></b> clean the managed objects in use by this instance.</param>
		protected virtual void Dispose(bool disposing) {
		}

		/// <summary>
		/// Call at the start of public members; it rejects both finished and in-progress disposal.
		/// </summary>
		protected void EnsureNotDisposed() {
			if (IsDisposed) {
				throw new System.ObjectDisposedException(GetType().FriendlyName());
			}
			if (IsDisposing) {
				throw new System.InvalidOperationException(string.Format("Object '{0}' is in the process of being disposed", GetType().FriendlyName()));
			}
		}

		///<summary>Utility method aimed to simplify clean up and disposal operations when the IDisposable reference type is unknown.<para>It also utilizes C#6's null-conditional operator.</para></summary>
		public static bool TryDispose(object value) {
			var disposable = value as System.IDisposable;
			// Values that do not implement IDisposable are ignored; the return value tells the
			// caller whether Dispose was called.
			disposable?.Dispose();
			return disposable != null;
		}
	}
}
