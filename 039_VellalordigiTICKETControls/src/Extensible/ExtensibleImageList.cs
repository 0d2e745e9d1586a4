/*
 * A Component that wraps a private ImageList so that an image list can carry extensions. Handle,
 * Images and ImageSize pass straight through to the wrapped list. Unlike the control wrappers, it
 * records no SynchronizationContext, and its Extensions getter makes no disposal check. Disposal
 * releases the extensions first and then the inner ImageList. The explicit conversion hands out
 * the inner list for code that needs a real ImageList.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible
{
  public class ExtensibleImageList : Component, IExtensibleObject<ExtensibleImageList>
  {
    IExtensionCollection<ExtensibleImageList> _Extensions;
    /// <summary>
    /// Owned by this wrapper: it is created in the constructor and disposed and cleared in Dispose.
    /// </summary>
    ImageList _ImageList;

    /// <summary>
    /// Gets the HANDLE to the Win32 image list.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IntPtr Handle => _ImageList.Handle;

    /// <summary>
    /// Gets the image collection for the image list.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(null)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ImageList.ImageCollection Images => _ImageList.Images;

    /// <summary>
    /// Gets or sets the image size for the image list.
    /// </summary>
    [Category("Behavior")]
    [Localizable(true)]
    public Size ImageSize
    {
      get => _ImageList.ImageSize;
      set => _ImageList.ImageSize = value;
    }

    public ExtensibleImageList()
    {
      _ImageList = new ImageList();
    }

    #region IExtensibleObject<ExtensibleImageList> Members

    public IExtensionCollection<ExtensibleImageList> Extensions
    {
      get
      {
        // Created on first access and reused after that.
        if (_Extensions == null)
          _Extensions = new ExtensionCollection<ExtensibleImageList>(this);
        return _Extensions;
      }
    }

    #endregion

    public override string ToString()
    {
      return _ImageList.ToString();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        ExtensionManager.DisposeExtensions(ref _Extensions);
        // The null check and the reset to null mean a second Dispose leaves the inner list alone.
        if (_ImageList != null)
        {
          _ImageList.Dispose();
          _ImageList = null;
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Yields null for a null wrapper, and also after disposal because _ImageList is cleared then.
    /// The returned list is still owned by this wrapper.
    /// </summary>
    public static explicit operator ImageList(ExtensibleImageList value) => value?._ImageList;
  }
}
