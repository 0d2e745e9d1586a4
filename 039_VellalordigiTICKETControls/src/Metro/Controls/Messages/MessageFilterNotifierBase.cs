/*
 * Gives subclasses both the WinForms message-filter and the notifier entry points. Each skips all
 * work in design mode and records the message's window handle before calling the subclass's
 * abstract PreFilterMessage or Notify.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages {
  /// <summary>
  /// Represents a message notifier and message filter for WndProc messages.
  /// </summary>
  /// <seealso cref="MessageHandlerBase" />
  /// <seealso cref="IMessageNotifier" />
  /// <seealso cref="IMessageFilter" />
  internal abstract class MessageFilterNotifierBase : MessageHandlerBase, IMessageNotifier, IMessageFilter {
    #region Fields

    /// <summary>
    /// Window handle of the last message passed in; it backs Handle and stays zero until the first
    /// message arrives.
    /// </summary>
    private IntPtr _Handle;

    #endregion

    #region Properties

    protected override IntPtr Handle { get { return _Handle; } }
    #endregion

    #region Constructors

    protected MessageFilterNotifierBase([NotNull] IEnumerable<int> messageIds)
      : base(messageIds) {
    }

    #endregion

    #region Methods

    protected abstract void Notify(ref Message m);

    bool IMessageFilter.PreFilterMessage(ref Message m) {
      var result = false;
      // In design mode false is returned, so the message is never filtered out.
      if(!IsDesignMode) {
        _Handle = m.HWnd;
        result = PreFilterMessage(ref m);
      }

      return result;
    }

    void IMessageNotifier.Notify(ref Message m) {
      if(!IsDesignMode) {
        _Handle = m.HWnd;
        Notify(ref m);
      }
    }

    protected abstract bool PreFilterMessage(ref Message m);
    #endregion
  }
}
