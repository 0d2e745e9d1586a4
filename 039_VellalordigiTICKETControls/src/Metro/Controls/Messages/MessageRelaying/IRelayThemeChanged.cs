/*
 * Lets a host pass a theme change on to a component it relays events to.
 */
#region Using Directives


#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying {
  internal interface IRelayThemeChanged {

    #region Methods

    void OnRelayThemeChanged();

    #endregion

  }

}
