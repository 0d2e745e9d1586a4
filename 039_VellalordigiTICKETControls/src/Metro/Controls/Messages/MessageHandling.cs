/*
 * Declares the delegates and small interfaces used to handle window messages, along with the
 * custom message identifiers.
 */
#region Using Directives

using System.Collections.Generic;
using System.Windows.Forms;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages {
  /// <summary>
  /// Matches the signature of IMessageFilter.PreFilterMessage, where returning true stops the
  /// message from being dispatched. Passing by ref lets a handler change the message.
  /// </summary>
  internal delegate bool PreFilterMessageDelegate(ref Message m);

  internal delegate void WndProcDelegate(ref Message m);

  internal interface IEnableableMessageHandler {

    #region Properties

    bool Enabled {
      get;
    }
    #endregion

  }

  internal interface IMessageNotifier {

    #region Methods

    void Notify(ref Message m);

    #endregion

  }

  internal interface IStaticMessageHandler {

    #region Properties

    IReadOnlyList<int> MessageIds {
      get;
    }
    #endregion

  }

  /// <summary>
  ///   Enumerates custom <see cref="Message" /> identifiers.
  /// </summary>
  internal enum MetroMessage {
    /// <summary>
    /// Starts two above 1024, the WM_USER base for private window messages, so the members run from
    /// 1026 to 1030 and stay clear of system message numbers.
    /// </summary>
    BORDER_THICKNESS_CHANGED = 1024 + 2,
    BORDER_COLOR_CHANGED,
    PADDING_CHANGED,
    SELECTED_BORDER_THICKNESS_CHANGED,
    SELECTED_BORDER_COLOR_CHANGED
  }
}
