/*
 * Declares a Metro control that hosts other controls, adding the active child, auto-scale and
 * auto-validate settings and the owning form to the Metro control and scrollable-control
 * contracts. Several listed base interfaces are already inherited through IMetroControl, and
 * listing them again has no effect in C#.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
  internal interface IMetroContainerControl :
    System.Windows.Forms.IWin32Window,
    Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying.IRelayThemeChanged,
    IMetroRendered, Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroPosition,
    System.ComponentModel.IComponent, System.IDisposable, IMetroComponent,
    IMetroControl, IMetroScrollableControl
  {
    #region Properties
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    Control ActiveControl { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    AutoScaleMode AutoScaleMode { get; set; }

    /// <summary>
    /// AmbientValue marks Inherit as the value that takes its setting from the parent.
    /// </summary>
    [AmbientValue(AutoValidate.Inherit)]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    AutoValidate AutoValidate { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    Form ParentForm { get; }

    #endregion
  }
}
