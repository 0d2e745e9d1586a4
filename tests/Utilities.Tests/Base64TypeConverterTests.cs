/*
 * Checks that Base64TypeConverter's try-style calls report bad text only through their return
 * value and out parameter. A temporary ErrorOccurred handler counts reported errors whose
 * importance is not Ignore, and marks every error handled.
 */
using System;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Xunit;

namespace Utilities.Tests
{
    public class Base64TypeConverterTests
    {
        // Text that is not Base64 makes the try-style calls report failure, with no error box.
        [Fact]
        public void TextThatIsNotBase64FailsToParse()
        {
            int shown = 0;
            // Setting Handled keeps an unexpected report from going any further, while the counter
            // records it so the assertion below can fail on it.
            EventHandler<ExceptionHandlerEventArgs> handler = (sender, e) => { if (e.Importance != ErrorImportance.Ignore) shown++; e.Handled = true; };
            // ErrorOccurred is static, so the handler is removed in finally to keep it from seeing
            // errors raised by other tests.
            ExceptionHandler.ErrorOccurred += handler;
            try
            {
                Assert.False(Base64TypeConverter.TryParse("not base64!", out byte[] parsed));
                Assert.Null(parsed);
                Assert.False(new Base64TypeConverter().TryConvertTo(null, null, "not base64!", out byte[] converted));
                Assert.Null(converted);
                Assert.Equal(0, shown);
                // A valid string must still parse. This shows the failures above came from the
                // input and not from a broken converter.
                Assert.True(Base64TypeConverter.TryParse("AQI=", out parsed));
                Assert.Equal(new byte[] { 1, 2 }, parsed);
            }
            finally { ExceptionHandler.ErrorOccurred -= handler; }
        }
    }
}
