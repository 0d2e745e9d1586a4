/*
 * Remembers in local settings, under one key per printer name, whether that printer has a magnetic
 * card reader. GetHasMagStripeReader reads the stored value first and asks the printer through the
 * delegate only when no usable value is stored. It saves any non-null answer so later calls skip
 * the printer. Errors while reading settings go to ExceptionHandler and count as no stored value.
 */
using System;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Configuration;

namespace Vellalor.digiTICKET.Controls.Hardware.Printer
{
	public static class RememberedPrinterHelper
	{
		private const string HAS_MAGNETIC_CARD_READER_FORMAT = "HasMagneticCardReader_{0}";
		
		/// <summary>
		/// An empty name passes the null checks and skips the settings lookup, but if the delegate
		/// then returns a value, the save step throws ArgumentException from the key builder.
		/// </summary>
		public static bool? GetHasMagStripeReader(string printerName, Func<bool?> getHasMagStripeReaderFromPrinterDelegate)
		{
			if (printerName == null)
			{
				throw new ArgumentNullException("printerName");
			}
			if (getHasMagStripeReaderFromPrinterDelegate == null)
			{
				throw new ArgumentNullException("getHasMagStripeReaderFromPrinterDelegate");
			}

			bool? result;
			bool value;
			if (TryGetHasMagStripeReaderFromSettings(printerName, out value))
			{
				result = value;
			}
			else
			{
				result = getHasMagStripeReaderFromPrinterDelegate();
				// A null answer is not saved, so the printer is asked again on the next call.
				if (result != null)
				{
					SetHasMagStripeReader(printerName, result.Value);
				}
			}
			return result;
		}

        private static string GetHasMagCardReaderKey(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                throw new ArgumentException("Empty printer name", "printerName");
            }

            // For example, "Printer1" gives the key "HasMagneticCardReader_Printer1".
            return string.Format(HAS_MAGNETIC_CARD_READER_FORMAT, printerName);
        }

		private static bool? GetHasMagCardReaderFromSettings(string printerName)
		{
            bool? result = default(bool?);

			string text = LocalSettings.Get(GetHasMagCardReaderKey(printerName));
            bool setting;
            // bool.TryParse reads back the "True" or "False" text that SetHasMagStripeReader
            // writes; any other text counts as no stored value.
            if (text != null && TryParse(text, out setting))
            {
                result = setting;
            }

            return result;
	    }

		private static bool TryParse(string value, out bool result)
		{
			return bool.TryParse(value, out result);
		}

		private static bool TryGetHasMagStripeReaderFromSettings(string printerName, out bool value)
		{
			bool success = false;
			value = false;
			try
			{
				if (!string.IsNullOrEmpty(printerName))
				{
					bool? hasMagStripeReader = GetHasMagCardReaderFromSettings(printerName);
					if (hasMagStripeReader != null)
					{
						success = true;
						value = hasMagStripeReader.Value;	
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
			return success;
		}

		private static void SetHasMagStripeReader(string printerName, bool value)
		{
			LocalSettings.Set(GetHasMagCardReaderKey(printerName), value.ToString());
		}
	}
}
