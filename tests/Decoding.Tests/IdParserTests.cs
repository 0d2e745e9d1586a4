/*
 * Checks pieces of the ID decoding library directly: parsing without a licence throws, weights
 * read in pounds or kilograms, EAD_MRZ check digits, and CAC base-32 day counts.
 */
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.Immigration;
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

        /// <summary>
        /// 150 lb is about 68.04 kg and 95 lb about 43.09 kg, so the expected values are whole
        /// kilograms.
        /// </summary>
        [Theory]
        [InlineData("150 LB", 68)]
        [InlineData("68 KG", 68)]
        public void WeightReadsPoundsAndKilograms(string text, int kg)
        {
            Assert.Equal(kg, new Weight(text).Kg);
        }

        [Fact]
        public void WeightReadsATwoDigitValueWithItsUnitAttached()
        {
            Assert.Equal(43, new Weight("95LB").Kg);
        }

        [Fact]
        public void WeightNeedsAUnitSuffix()
        {
            // ST is not an accepted unit, so the constructor throws.
            Assert.Throws<System.ArgumentException>(() => new Weight("150 ST"));
        }

        // A Type 1 MRZ whose line 1 optional field holds the card number; the composite digit 3
        // covers it as well as the line 2 optional data.
        private const string EadLine1 = "I<USASRC1234564IOE0123456789<<";
        private const string EadLine2 = "8001025M3012316USA<<<<<<<<<<<3";
        private const string EadLine3 = "DOE<<JOHN<<<<<<<<<<<<<<<<<<<<<";

        [Fact]
        public void EadMrzChecksumOfAValidCardWithItsCardNumberPasses()
        {
            Assert.False(new EAD_MRZ(EadLine1 + "\r" + EadLine2 + "\r" + EadLine3).ChecksumInvalid);
        }

        [Fact]
        public void EadMrzReportsAWrongCheckDigit()
        {
            Assert.True(new EAD_MRZ(EadLine1.Substring(0, 14) + "5" + EadLine1.Substring(15) + "\r" + EadLine2 + "\r" + EadLine3).ChecksumInvalid);
        }

        [Fact]
        public void CacDatesCountBase32DaysFromYear1000()
        {
            // Digits run 0 to 9, then A is 10, so "1A" is 1 × 32 + 10 = 42; "10" is 32 days, which
            // from 1 January 1000 passes January's 31 days to reach 2 February.
            Assert.Equal(42, MilitaryID_CAC.ParseBase32Number("1A"));
            Assert.Equal(new System.DateTime(1000, 2, 2), MilitaryID_CAC.ParseDateFromDays("10"));
        }
    }
}
