/*
 * Adds to the text contract a watermark string along with the font and fore color used to draw it.
 */
#region Using Directives

using System.Drawing;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
  internal interface IMetroWatermark : IMetroText {

    #region Properties

    string Watermark {
      get;
      set;
    }

    Font WatermarkFont {
      get;
      set;
    }

    Color WatermarkForeColor {
      get;
      set;
    }

    #endregion

  }

}
