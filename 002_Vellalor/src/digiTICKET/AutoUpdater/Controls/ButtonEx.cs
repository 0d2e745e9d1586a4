using System.Windows.Forms;

namespace Vellalor.digiTICKET.AutoUpdater.Controls
{
  /// <summary>
  /// The dialogs' push button (on the desktop, the framework's button does all it needs).
  /// </summary>
  public class ButtonEx : Button
  {
  }
}
