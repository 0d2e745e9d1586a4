using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.Licensing;
using MelmeVel.DLIDLib.Military;
using MelmeVel.DLIDLib.UnitNormalization;
using Xunit;

namespace Decoding.Tests
{
    public class IdParserTests
    {
        [Fact]
        public void IdParserRefusesToParseWithoutLicence()
        {
            Assert.Throws<LicensingException>(() => Parser.Parse("@\n\x1E\rANSI 636014040002DL00410278ZC03190008DLDAQD1234562\n"));
        }

        [Theory]
        [InlineData("150 LB", 68)]
        [InlineData("68 KG", 68)]
        public void WeightReadsPoundsAndKilograms(string text, int kg)
        {
            Assert.Equal(kg, new Weight(text).Kg);
        }

        [Fact]
        public void WeightNeedsAUnitSuffix()
        {
            Assert.Throws<System.ArgumentException>(() => new Weight("150 ST"));
        }

        [Fact]
        public void CacDatesCountBase32DaysFromYear1000()
        {
            Assert.Equal(42, MilitaryID_CAC.ParseBase32Number("1A"));
            Assert.Equal(new System.DateTime(1000, 2, 2), MilitaryID_CAC.ParseDateFromDays("10"));
        }
    }
}
