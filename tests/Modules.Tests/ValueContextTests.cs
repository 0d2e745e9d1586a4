/*
 * Checks that ValueContext applies each enabled mapping of one scanned field separately. Two
 * EyeColor mappings each replace their own value, and "bro" matching "BRO" shows that case is
 * ignored. The mappings go into the current configuration and are removed in finally, so other
 * tests in the collection never see them.
 */
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.ConfigurationSettings;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Xunit;

namespace Modules.Tests
{
    /// <summary>In the session's collection: it reads the session's configuration, and puts it back.</summary>
    [Collection("session")]
    public class ValueContextTests
    {
        [Fact]
        public void TwoEnabledMappingsOfOneScannedFieldEachReplaceTheirValue()
        {
            var mappings = Configuration.Current.ClientShared.DLScanning.ValueMappings;
            // Distinct keys let both mappings for the same field stand side by side.
            mappings.Add("EyesBlue", new ValueMappingSettings { DLField = "EyeColor", FromValue = "BLU", ToValue = "Blue", IsEnabled = true });
            mappings.Add("EyesBrown", new ValueMappingSettings { DLField = "EyeColor", FromValue = "BRO", ToValue = "Brown", IsEnabled = true });
            try
            {
                var context = new ValueContext();
                string result;

                Assert.True(context.TryGetReplacementValue("EyeColor", "bro", out result));
                Assert.Equal("Brown", result);
                Assert.True(context.TryGetReplacementValue("EyeColor", "BLU", out result));
                Assert.Equal("Blue", result);
            }
            finally
            {
                mappings.Remove("EyesBlue");
                mappings.Remove("EyesBrown");
            }
        }
    }
}
