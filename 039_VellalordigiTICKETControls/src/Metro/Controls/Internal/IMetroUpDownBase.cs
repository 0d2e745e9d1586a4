/*
 * Declares the settings shared by the Metro up-down controls on top of the container control
 * contract: arrow-key interception, read-only editing and which side the buttons sit on. Their
 * designer defaults are true, false and Right.
 */
#region Using Directives

using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

  internal interface IMetroUpDownBase : IMetroContainerControl {

    #region Properties

    [DefaultValue(true)]
    bool InterceptArrowKeys {
      get;
      set;
    }

    [DefaultValue(false)]
    bool ReadOnly {
      get;
      set;
    }

    [DefaultValue(LeftRightAlignment.Right), LocalizableAttribute(true)]
    LeftRightAlignment UpDownAlign {
      get;
      set;
    }

    #endregion

  }

}
