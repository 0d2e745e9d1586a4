using System.Globalization;
using System.Windows.Forms;
using Vellalor.digiTICKET.AutoUpdater.Utils;

namespace Vellalor.digiTICKET.AutoUpdater
{
  /// <summary>
  /// Shows messages to the user.
  /// </summary>
  internal static class MessageHandler
  {
    /// <summary>
    /// Shows an error; the text is in the given culture and is translated to the user's.
    /// </summary>
    public static void ShowCritical(string text, string caption, CultureInfo culture)
    {
      MessageBox.Show(Translator.Translate(text, culture, CultureInfo.CurrentUICulture), caption, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }

    public static void ShowWarning(string text, string caption)
    {
      MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
    }
  }
}
