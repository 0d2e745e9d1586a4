/*
 * Adds a lazily built extension collection and a captured synchronization context to a layout
 * control. Reading Extensions runs a not-disposed check on the control and creates the collection
 * on first use, bound to this control as its owner. Disposing the control with disposing set hands
 * the collection to the extension manager before the base layout control is disposed.
 */
using Vellalor.digiTICKET.Controls.Layout;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;
using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible
{
	public class ExtensibleLayoutControl
		: LayoutControl,
			ISynchronizable,
			System.ServiceModel.IExtensibleObject<ExtensibleLayoutControl>
	{
		#region Constructors

		public ExtensibleLayoutControl()
		{
			// Captures the context of the thread that constructs the control; this is null if that
			// thread has none installed.
			Context = System.Threading.SynchronizationContext.Current;
		}

		#endregion

		#region Properties

		public System.ServiceModel.IExtensionCollection<ExtensibleLayoutControl> Extensions
		{
			get
			{
				EnsureExtensions();

				return _Extensions;
			}
		}

		#endregion
		#region ISynchronizable Members

		public System.Threading.SynchronizationContext Context
		{
			get;
			private set;
		}

		#endregion

		#region Methods

		#region EnsureExtensions

		private void EnsureExtensions()
		{
			ControlExtends.EnsureNotDisposed(this);

			if (_Extensions == null)
			{
				_Extensions = new System.ServiceModel.ExtensionCollection<ExtensibleLayoutControl>(this);
			}
		}

		#endregion

		#region Dispose

		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				// Only on explicit disposal; the field is passed by reference, so the manager may
				// replace or clear it.
				ExtensionManager.DisposeExtensions(ref _Extensions);
			}

			base.Dispose(disposing);
		}

		#endregion

		#endregion

		#region Fields

		/// <summary>
		/// Null until Extensions is first read.
		/// </summary>
		private System.ServiceModel.IExtensionCollection<ExtensibleLayoutControl> _Extensions;

		#endregion
	}
}
