namespace Vellalor.digiTICKET.Controls.Extensible
{
	using System.ServiceModel;
	using System.Threading;
	using Utilities.Extensibility;
	using Utilities.Synchronization;

	/// <summary>
	/// Provides an extensible SignatureCaptureControl
	/// </summary>
	public class ExtensibleSignatureCaptureControl : SignatureCaptureControl, ISynchronizable, IExtensibleObject<ExtensibleSignatureCaptureControl>
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the class ExtensibleSignatureCaptureControl object
		/// <para>Will use the current synchronization context</para>
		/// </summary>
		public ExtensibleSignatureCaptureControl()
			: base()
		{
			// Captures the context of the creating thread, so the control should be created on the
			// UI thread.
			Context = SynchronizationContext.Current;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the extension collection of the
		/// ExtensibleSignatureCaptureControl
		/// </summary>
		public IExtensionCollection<ExtensibleSignatureCaptureControl> Extensions
		{
			get
			{
				EnsureExtensions();

				return _Extensions;
			}
		}

		/// <summary>
		/// Gets or sets the synchronization context
		/// </summary>
		public SynchronizationContext Context { get; private set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Ensures that the extensions collection is initialized
		/// </summary>
		private void EnsureExtensions()
		{
			// Throws once disposed; the extension collection is created lazily on first access.
			this.EnsureNotDisposed();

			if (_Extensions == null)
				_Extensions = new ExtensionCollection<ExtensibleSignatureCaptureControl>(this);
		}

		#endregion Methods

		#region Fields

		private IExtensionCollection<ExtensibleSignatureCaptureControl> _Extensions;

		#endregion Fields

		protected override void Dispose(bool disposing)
		{
			// Extensions are released only on explicit disposal, before the base control is
			// disposed.
			if (disposing)
				ExtensionManager.DisposeExtensions(ref _Extensions);

			base.Dispose(disposing);
		}
	}
}
