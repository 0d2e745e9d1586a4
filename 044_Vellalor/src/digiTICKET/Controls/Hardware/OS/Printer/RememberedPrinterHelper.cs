/*
 * Remembers, per printer, whether it has a magnetic stripe reader, stored in LocalSettings as
 * "True" or "False" under a key built from the printer name. GetHasMagStripeReader answers from
 * the setting when it holds a parsable value, and otherwise calls the supplied delegate. Any
 * non-null delegate result is saved so later calls skip the printer query. A null result is not
 * stored, so the printer is asked again next time.
 */
using System;
using System.Globalization;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Printer
{
    public static class RememberedPrinterHelper
    {
        #region ===== CONSTS =========================================================================
        private const string HAS_MAGNETIC_CARD_READER_FORMAT = "HasMagneticCardReader_{0}";
        #endregion ----------------------------------------------------------------------------------

        #region ===== METHODS ========================================================================
        /// <summary>
        /// An empty printerName passes the null check and skips the settings lookup. If the
        /// delegate then returns a value, building the key for storing fails with
        /// ArgumentException.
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
            bool? hasMagStripeReader;
            bool hasMagStripeReaderFromSettings;
            if (TryGetHasMagStripeReaderFromSettings(printerName, out hasMagStripeReaderFromSettings))
            {
                hasMagStripeReader = hasMagStripeReaderFromSettings;
            }
            else
            {
                hasMagStripeReader = getHasMagStripeReaderFromPrinterDelegate.Invoke();
                if (hasMagStripeReader.HasValue)
                {
                    SetHasMagStripeReader(printerName, hasMagStripeReader.Value);
                }
            }
            return hasMagStripeReader;
        }

        private static string GetHasMagCardReaderKey(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                throw new ArgumentException("Empty printer name", "printerName");
            }
            // For printer "Receipt1" the key is "HasMagneticCardReader_Receipt1".
            return string.Format(CultureInfo.InvariantCulture, HAS_MAGNETIC_CARD_READER_FORMAT, printerName);
        }

        private static bool? GetHasMagCardReaderFromSettings(string printerName)
        {
            bool? value = null;
            var value2 = LocalSettings.Default[GetHasMagCardReaderKey(printerName)];
            bool result;
            // bool.TryParse accepts True or False in any case, with surrounding white space; any
            // other stored text is treated as no setting.
            if (value2 != null && TryParse(value2, out result))
            {
                value = result;
            }
            return value;
        }

        private static bool TryParse(string value, out bool result)
        {
            return bool.TryParse(value, out result);
        }

        private static bool TryGetHasMagStripeReaderFromSettings(string printerName, out bool value)
        {
            var result = false;
            value = false;
            try
            {
                if (!string.IsNullOrEmpty(printerName))
                {
                    var hasMagCardReaderFromSettings = GetHasMagCardReaderFromSettings(printerName);
                    if (hasMagCardReaderFromSettings.HasValue)
                    {
                        result = true;
                        value = hasMagCardReaderFromSettings.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while reading settings is handled and treated as not found, so the
                // caller falls back to the printer query.
                ExceptionHandler.Handle(ex);
            }
            return result;
        }

        private static void SetHasMagStripeReader(string printerName, bool value)
        {
            // bool.ToString writes "True" or "False", which TryParse reads back.
            LocalSettings.Default[GetHasMagCardReaderKey(printerName)] = value.ToString();
        }
        #endregion ----------------------------------------------------------------------------------
    }
}
