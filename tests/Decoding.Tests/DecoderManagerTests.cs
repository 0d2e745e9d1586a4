/*
 * Exercises the decoders against sample scans: VINs, plates, AAMVA and state registration records,
 * printer configuration barcodes, decals, names, street addresses and dates. Most tests go through
 * Scans.Decode, which runs DecoderManager over the scan's bytes and returns the first decoded
 * object of the asked type, or null. Other tests build a decoder or parser directly, the way its
 * own decoder sets it up, and check one step of the chain.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Decoding.Configuration.Printer;
using Vellalor.digiTICKET.Decoding.Decal;
using Vellalor.digiTICKET.Decoding.Decoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Decoding.Tag;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Decoding.VehicleRegistration.States;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Utilities;
using Xunit;

namespace Decoding.Tests
{
    public class DecoderManagerTests
    {
        /// <summary>
        /// A VIN with a valid check digit, which several scans below embed.
        /// </summary>
        private const string Vin = "1G1ZT53826F109149";

        [Fact]
        public void VinWithValidCheckDigitDecodesYearAndMaker()
        {
            var vin = Scans.Decode<IDecodedVin>(Vin);
            Assert.Equal(2006, vin.ModelYear);
            Assert.Equal("Chevrolet", vin.Manufacturer);
            // Only the ninth character, the check digit, differs from Vin (5 for 2), so nothing
            // decodes and Decode returns null.
            Assert.Null(Scans.Decode<IDecodedVin>("1G1ZT53856F109149"));
        }

        [Fact]
        public void PlateDecodesAsTag()
        {
            Assert.Equal("ABC 1234", Scans.Decode<IDecodedTag>("ABC 1234").Value);
        }

        [Fact]
        public void AamvaRegistrationDecodesItsFields()
        {
            // An AAMVA registration: each field is a three-letter code on its own line. As the
            // asserts read it, VAD carries the VIN, RAM the plate and NAB the owner's last name.
            var reg = Scans.Decode<IDecodedVehicleRegistration>("@\n\x1E\rAAMVA6360000101VR00410099\nVAD" + Vin + "\nVAL2006\nVAKCHEV\nRAMABC1234\nNABDOE\nNACJOHN\n");
            Assert.Equal(Vin, reg.VIN.Vin);
            Assert.Equal("ABC1234", reg.PlateNumber);
            Assert.Equal("DOE", reg.Owner.Name.LastName);
        }

        [Fact]
        public void MontanaRecordDecodesItsFields()
        {
            // Pipe-separated coded fields. Many are present with no value, and ZMB carries the
            // plate MT12345.
            var reg = Scans.Decode<IDecodedVehicleRegistration>("VAD" + Vin + "|ZMBMT12345|NAA|NAE|NAR|NAUMT|NAV|ZML|ZMM|ZMT|ZMO|ZMP|VAKCHEV|VAL2006|VAM|VAOSD|ZMR|ZMS");
            Assert.Equal("MT12345", reg.PlateNumber);
            Assert.Equal(State.MT, reg.RegState);
        }

        [Fact]
        public void VirginiaRecordDecodesItsFields()
        {
            // Fixed widths: VIN 22, make 20, year 4, model 12, fuel 4, record 10, plate 10, then 45 more.
            string record = Vin.PadRight(22) + "CHEVROLET".PadRight(20) + "2006" + "MALIBU".PadRight(12) + "G".PadRight(4) + "0000012345" + "VAT1234".PadRight(10) + new string(' ', 45);
            System.Collections.Generic.IEnumerable<IDecodedObject> result;
            // Called directly through IDecoder rather than through Scans. The record is 22 + 20 +
            // 4 + 12 + 4 + 10 + 10 + 45 = 127 ASCII characters.
            Assert.True(((IDecoder)new VirginiaRegistrationDecoder()).TryDecode(Encoding.ASCII.GetBytes(record), Encoding.ASCII, out result));
            var reg = result.OfType<IDecodedVehicleRegistration>().Single();
            Assert.Equal("VAT1234", reg.PlateNumber);
            Assert.Equal(Vin, reg.VIN.Vin);
        }

        [Fact]
        public void PrinterConfigurationBarcodeDecodesItsFields()
        {
            // After the "PcFg;" prefix come semicolon-separated fields. The colons are dropped
            // from the address, and the pin and channel follow.
            var config = Scans.Decode<IDecodedPrinterConfiguration>("PcFg;00:11:22:33:44:55;1234;1");
            Assert.Equal("001122334455", config.MacAddress);
            Assert.Equal("1234", config.Pin);
            Assert.Equal(1, config.Channel);
        }

        [Fact]
        public void PrinterConfigurationBarcodeWithOnlyTheAddressDecodes()
        {
            // The pin and channel may be left off; the address alone still decodes.
            Assert.Equal("001122334455", Scans.Decode<IDecodedPrinterConfiguration>("PcFg;00:11:22:33:44:55").MacAddress);
        }

        [Fact]
        public void DecalParserTakesRequiredNumberAndRefusesBlankOrOtherLength()
        {
            // Set up as the PritaNix decal decoder (026) sets it up.
            var parser = new FixedLengthParser<DecalField>();
            // One field, nine characters long from position 0, which must be present.
            parser.Add(DecalField.DecalNumber, 0, 9, ElementType.Required);
            System.Collections.Generic.IReadOnlyDictionary<DecalField, IParsedValue> record;
            IDecodedDecal decal;
            // Exactly nine characters fill the field, and the provider turns the record into a
            // decal.
            Assert.True(parser.TryGetItem("B12345678", out record));
            Assert.True(new DecodedDecalProvider().TryGetItem(record, out decal));
            Assert.Equal("B12345678", decal.DecalNumber);
            // Nine blanks leave the required field empty, so the record is refused.
            Assert.False(parser.TryGetItem("         ", out record));
            // Five characters do not match the nine-character layout, so the record is refused.
            Assert.False(parser.TryGetItem("B1234", out record));
        }

        [Fact]
        public void OrderedRecordKeepsItsLastField()
        {
            // Set up as the Montana registration decoder sets up its parser, here with the plate last.
            var parser = new RegExOrderedParser(null, @"\|", "")
            {
                new RegistrationElementMap("VAD", RegistrationField.VIN),
                new RegistrationElementMap("ZMB", RegistrationField.PlateNumber)
            };
            ParsedRecord record;
            // The last field has no trailing pipe, yet the asserts below show its value is still
            // kept.
            Assert.True(parser.TryParse("VAD" + Vin + "|ZMBMT12345", out record));
            Assert.Equal(Vin, record[RegistrationField.VIN].ValueAsString());
            Assert.Equal("MT12345", record[RegistrationField.PlateNumber].ValueAsString());
        }

        [Fact]
        public void DriverLicenceWithoutLicenceIsRefusedAndKeptAsBadScan()
        {
            // Counted before the scan, so the assert after it shows a new bad-scan file was
            // written.
            int before = AppConfig.DataDirectory.GetFiles("BadScan-*.dat").Length;
            // A DL subfile whose fields hold no licence data, so no operator decodes.
            Assert.Null(Scans.Decode<IDecodedOperator>("@\n\x1E\rANSI 636014040002DL00410278ZC03190008DLDAQD1234562\nDCSPUBLIC\nDACJOHN\nDBB01151980\n"));
            Assert.True(AppConfig.DataDirectory.GetFiles("BadScan-*.dat").Length > before);
        }

        [Fact]
        public void NameParsesIntoItsParts()
        {
            IDecodedName name;
            // Four words: the first name, the middle initial Q, the last name and the suffix.
            Assert.True(DecodedName.TryParse("JOHN Q PUBLIC JR", out name));
            Assert.Equal("JOHN", name.FirstName);
            Assert.Equal("PUBLIC", name.LastName);
            Assert.Equal("JR", name.Suffix);
        }

        [Fact]
        public void NameOfATitleAndOneWordParses()
        {
            IDecodedName name;
            // With only the title MR before it, the single word becomes the last name.
            Assert.True(DecodedName.TryParse("MR SMITH", out name));
            Assert.Equal("SMITH", name.LastName);
        }

        [Fact]
        public void StreetParsesIntoItsParts()
        {
            IDecodedAddress address;
            // The suffix STREET comes back abbreviated as ST.
            Assert.True(DecodedAddress.TryParseStreet("123 N MAIN STREET", out address));
            Assert.Equal("123", address.StreetNumber);
            Assert.Equal("N", address.Direction);
            Assert.Equal("MAIN", address.StreetName);
            Assert.Equal("ST", address.Suffix);
        }

        [Fact]
        public void StreetKeepsAUnitNumberTooLongToBeValidWithAWarning()
        {
            IDecodedAddress address;
            // The six-digit unit stays in SecondaryUnit. A warning for it goes into
            // ComponentWarnings, which is reached only through the DecodedAddress cast.
            Assert.True(DecodedAddress.TryParseStreet("123 MAIN ST APT 123456", out address));
            Assert.Equal("APT 123456", address.SecondaryUnit);
            Assert.True(((DecodedAddress)address).ComponentWarnings.ContainsKey(AddressComponent.SecondaryUnit));
        }

        [Fact]
        public void StreetWithAFractionalHouseNumberParses()
        {
            IDecodedAddress address;
            // The fraction 1/2 joins the house number rather than starting the street name.
            Assert.True(DecodedAddress.TryParseStreet("123 1/2 N MAIN STREET", out address));
            Assert.Equal("123 1/2", address.StreetNumber);
            Assert.Equal("MAIN", address.StreetName);
        }

        [Fact]
        public void DateWithSeparatorsIsAssembledFromItsDigitGroups()
        {
            // The first date is month, day and year. The second, "2019 03", is year then month,
            // with the day coming out as 1.
            Assert.Equal(new DateTime(2019, 3, 15), DateDigitGroup.Parse("03/15/2019"));
            Assert.Equal(new DateTime(2019, 3, 1), DateDigitGroup.Parse("2019 03"));
        }

        [Fact]
        public void AamvaRegistrationKeepsTheOwnersState()
        {
            // The owner's address lines; NAU holds MT, which becomes the address's State.
            var reg = Scans.Decode<IDecodedVehicleRegistration>("@\n\x1E\rAAMVA6360000101VR00410099\nVAD" + Vin + "\nNABDOE\nNACJOHN\nNAR123 MAIN ST\nNATHELENA\nNAUMT\nNAV59601\n");
            Assert.Equal(State.MT, reg.Owner.Address.State);
        }

        [Fact]
        public void NewfoundlandAndLabradorIsACanadianProvince()
        {
            State state;
            // NL is converted through the Canadian province converter.
            Assert.True(CanadianProvinceStateConverter.TryConvert("NL", out state));
            Assert.Equal(State.NL, state);
        }
    }
}
