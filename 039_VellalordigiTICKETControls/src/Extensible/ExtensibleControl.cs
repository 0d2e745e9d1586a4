/*
 * Two control types, a tab control and a plain Control, that can carry extensions. Each captures
 * the SynchronizationContext that is current on the constructing thread. Each creates its
 * extension collection lazily on the first read of Extensions and disposes that collection before
 * the base control is disposed.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
  public class ExtensibleTabControl : TabControlCF, ISynchronizable, IExtensibleObject<ExtensibleTabControl>
  {
    private IExtensionCollection<ExtensibleTabControl> _Extensions;
		private TabAppearance _Appearance;
	  private SynchronizationContext _Context;

		/// <summary>
		/// Hides the base Appearance; the value is kept only in this field.
		/// </summary>
		public new TabAppearance Appearance
		{
			get { return this._Appearance; }
			set { this._Appearance = value; }
		}

	  public ExtensibleTabControl()
    {
      // Context points at the UI thread's context only when the control is constructed on that
      // thread. On a thread without a context, it is null.
      Context = SynchronizationContext.Current;
    }

    public IExtensionCollection<ExtensibleTabControl> Extensions
    {
      get
      {
        EnsureExtensions();
        return _Extensions;
      }
    }

    public SynchronizationContext Context
    {
      get { return this._Context; }
      private set { this._Context = value; }
    }

    private void EnsureExtensions()
    {
      this.EnsureNotDisposed();

      if( _Extensions == null )
        _Extensions = new ExtensionCollection<ExtensibleTabControl>( this );
    }

    protected override void Dispose( Boolean disposing )
    {
      // Extensions are torn down only on explicit disposal, not on the finalizer path.
      if( disposing )
        ExtensionManager.DisposeExtensions( ref _Extensions );
      base.Dispose( disposing );
    }
  }

  internal class ExtensibleControl : Control, ISynchronizable, IExtensibleObject<ExtensibleControl>
  {
    private IExtensionCollection<ExtensibleControl> _Extensions;
		private SynchronizationContext _Context;

	  public ExtensibleControl()
    {
      Context = SynchronizationContext.Current;
    }

    public IExtensionCollection<ExtensibleControl> Extensions
    {
      get
      {
        EnsureExtensions();
        return _Extensions;
      }
    }

		public SynchronizationContext Context
		{
			get { return this._Context; }
			private set { this._Context = value; }
		}

	  private void EnsureExtensions()
    {
      this.EnsureNotDisposed();

      if( _Extensions == null )
        _Extensions = new ExtensionCollection<ExtensibleControl>( this );
    }

    protected override void Dispose( Boolean disposing )
    {
      if( disposing )
        ExtensionManager.DisposeExtensions( ref _Extensions );
      base.Dispose( disposing );
    }
  }
}
