namespace Vellalor.digiTICKET.Controls.Extensible
{
	using System;
	using System.ServiceModel;
	using System.Threading;
	using System.Windows.Forms;
	using Utilities;
	using Utilities.Extensibility;
	using Utilities.Synchronization;

	/// <summary>
	/// Provides an extensible Main context menu
	/// </summary>
	public class ExtensibleContextMenu : ContextMenuCF, ISynchronizable, IExtensibleObject<ExtensibleContextMenu>
	{
		#region Fields

		private IExtensionCollection<ExtensibleContextMenu> _Extensions;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Creates a new instance of the ExtensibleContextMenu
		/// </summary>
		/// <param name="menuItems">An array of MenuItems to add to the dialog box when it is displayed.</param>
		public ExtensibleContextMenu(MenuItem[] menuItems)
			: base(menuItems)
		{
			// Captures the context of the creating thread, so the menu should be created on the UI
			// thread.
			Context = SynchronizationContext.Current;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets an extension collection
		/// </summary>
		public IExtensionCollection<ExtensibleContextMenu> Extensions
		{
			get
			{
				// The extension collection is created lazily on first access and throws once the
				// menu is disposed.
				EnsureExtensions();

				return _Extensions;
			}
		}

		/// <summary>
		/// Gets or sets the synchronization context
		/// </summary>
		public SynchronizationContext Context { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the object is disposed.
		/// </summary>
		protected Boolean IsDisposed { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Ensures that the extension exists
		/// </summary>
		private void EnsureExtensions()
		{
			EnsureNotDisposed();

			if (_Extensions == null)
				_Extensions = new ExtensionCollection<ExtensibleContextMenu>(this);
		}

		/// <summary>
		/// Ensures that the instance is not disposed
		/// </summary>
		protected void EnsureNotDisposed()
		{
			if (IsDisposed)
				throw new ObjectDisposedException(GetType().FriendlyName());
		}

		/// <summary>
		/// Releases the unmanaged resources used by the Component and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(Boolean disposing)
		{
			// Extensions are released only on explicit disposal, not from the finalizer path.
			if (disposing)
				ExtensionManager.DisposeExtensions(ref _Extensions);

			base.Dispose(disposing);

			// Set after base disposal, so further access to Extensions throws
			// ObjectDisposedException.
			IsDisposed = true;
		}

		#endregion Methods
	}
}
