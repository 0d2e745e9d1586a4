/*
 * Picks an input element's background color from three flags, checked in the order alert, scanned,
 * required, and falls back to the system window color. The three colors are read from the current
 * configuration as ARGB values on every access and passed through
 * ThemeAwareBackgroundColor.FromColor.
 */
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Providers;
using System.Drawing;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements.PropertyValueProviders {
	class BackColorProvider : IAssociatedItemProvider<bool, bool, bool, Color> {
		public bool TryGetItem(bool isAlert, bool isScanned, bool isRequired,
							   out Color result) {
			// Order sets precedence: a field that is both alert and required gets the alert color.
			if (isAlert) {
				result = ThemeAwareBackgroundColor.FromColor(AlertBackgroundColor);
			} else if (isScanned) {
				result = ThemeAwareBackgroundColor.FromColor(ScannedBackgroundColor);
			} else if (isRequired) {
				result = ThemeAwareBackgroundColor.FromColor(RequiredBackgroundColor);
			} else {
				// With no flag set, the plain window color is used without the theme adjustment.
				result = SystemColors.Window;
			}

			// Every flag combination yields a color, so this never reports failure.
			return true;
		}


		public static Color AlertBackgroundColor {
			get { return Color.FromArgb(Configuration.Current.Mobile.Ticket.DataEntry.InputColors.Alert); }
		}


		public static IAssociatedItemProvider<bool, bool, bool, Color> Default {
			get { return _Default; }
		}
		private static IAssociatedItemProvider<bool, bool, bool, Color> _Default = new BackColorProvider();


		public static Color RequiredBackgroundColor {
			get { return Color.FromArgb(Configuration.Current.Mobile.Ticket.DataEntry.InputColors.Required); }
		}


		public static Color ScannedBackgroundColor {
			get { return Color.FromArgb(Configuration.Current.Mobile.Ticket.DataEntry.InputColors.Scanned); }
		}
	}
}
