using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
	public class ExtensibleLabel : LabelCF, ISynchronizable, IExtensibleObject<ExtensibleLabel>
	{
		private IExtensionCollection<ExtensibleLabel> _Extensions;
		/// <summary>
		/// Captured in the constructor, so the control must be created on the thread whose context
		/// later work should be posted to.
		/// </summary>
		public SynchronizationContext Context { get; private set; }

		public IExtensionCollection<ExtensibleLabel> Extensions
		{
			get
			{
				// Throws once the label is disposed instead of creating a new collection on a dead
				// control.
				EnsureExtensions();
				return _Extensions;
			}
		}

		public ExtensibleLabel() : base()
		{
			this.Context = SynchronizationContext.Current;
		}

		private void EnsureExtensions()
		{
			this.EnsureNotDisposed();

			if (null == _Extensions)
			{
				_Extensions = new ExtensionCollection<ExtensibleLabel>(this);
			}
		}

		/// <summary>
		/// Releases the extensions attached to this label.
		/// </summary>
		/// <param name="disposing">A value indicating whether this object is being disposed. If this value is
		/// <see langword="true"/>, objects referenced by this instance may also be disposed; otherwise, only
		/// unmanaged resources held directly by this instance should be released.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Extensions are released before the base control goes away, and the field is
				// passed by reference so it can be cleared.
				ExtensionManager.DisposeExtensions(ref _Extensions);
			}

			base.Dispose(disposing);
		}
	}
}
