/*
 * Redeclares AutoSizeMode for Metro user controls so the property grid shows it, with GrowOnly as
 * the default and a value that can be localized per culture.
 */
#region Using Directives

using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
  internal interface IMetroUserControl : IMetroContainerControl {

    #region Properties

    [Browsable(true), DefaultValue(
      AutoSizeMode.GrowOnly), LocalizableAttribute(true)]
    new AutoSizeMode AutoSizeMode {
      get;
      set;
    }
    #endregion

  }

}
