/*
 * Tests importing into the session's data provider. TextImporter watches a temporary folder and
 * hands each .txt file in as raw data, and the ModuleDataProviderManager's active session should
 * then hold it. A second test writes objects with a plain BinaryFormatter and reads them back with
 * the mobile-to-mobile importer's formatter. Single decoded objects with raw data and lists of
 * them must survive the round trip, while any other type is refused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Vellalor.Activity.Common.Activities.Parsing.DecodedObjects;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.MobileToMobile.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviderManagers.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Utilities.Providers;
using Xunit;

namespace Modules.Tests
{
    [Collection("session")]
    public class ImportTests
    {
        private readonly SessionFixture _Fixture;

        public ImportTests(SessionFixture fixture)
        {
            _Fixture = fixture;
        }

        [Fact]
        public void DataProviderTakesInTheFileAnImporterWatches()
        {
            // Single requires the session to hold exactly one such manager.
            var manager = _Fixture.Session.Extensions.OfType<ModuleDataProviderManager>().Single();
            File.WriteAllText(Path.Combine(TextImporter.Folder.FullName, "one.txt"), "ABC");
            // Polls up to 50 times at 100 ms, about 5 seconds, until the active session exists and
            // holds an item.
            for (var i = 0; i < 50 && (manager.ActiveSession == null || manager.ActiveSession.Count == 0); i++) Thread.Sleep(100);
            // Single requires exactly one imported item, whose raw bytes read back as ABC.
            Assert.Equal("ABC", System.Text.Encoding.ASCII.GetString(((IImportedDataItem)manager.ActiveSession.Single()).RawValue));
        }

        /// <summary>The mobile-to-mobile importer's formatter reads the decoded objects with raw data its *.M2M files hold, one or a list, and no other type.</summary>
        [Fact]
        public void MobileToMobileFormatterReadsOnlyTheDecodedObjectsOfItsFiles()
        {
            var formatter = new MobileToMobileImporter().ObjectFormatter;
            // An operator with a last name and a Texas address; the vehicle below uses it as its
            // owner.
            var owner = new DecodedOperator(new DecodedJurisdictionCodes { Codes = "C" }, null, null, null, new DateTime(2030, 1, 2), "D1", IdType.License, null, State.TX, 1, null, null, null, null, null,
                new DecodedName { LastName = "DOE" }, new DecodedAddress { City = "AUSTIN", State = State.TX }, new DecodedHeight { Inches = 70 }, new DecodedWeight { Lbs = 180 }, 40, new DateTime(1980, 1, 2), null, EyeColor.Brown, Gender.Male, HairColor.Black, "W");
            var vehicle = new DecodedRegisteredVehicle(owner, null, null, null, null, new DateTime(2020, 1, 2), null, null, null, State.TX, null, null, null, null, null,
                new DecodedVin(), "ABC123", null, "CHEV", null, 2007, null, null, null, null, 2, 6, null);
            var list = new List<DecodedObjectWithRawData> { new DecodedObjectWithRawData(owner, new byte[] { 1 }), new DecodedObjectWithRawData(vehicle, new byte[] { 2 }) };
            // A list of two wrapped objects; the cast shows it comes back as the same list type.
            var read = (List<DecodedObjectWithRawData>)RoundTrip(formatter, list);
            Assert.Equal("DOE", ((DecodedOperator)read[0].DecodedObject).Name.LastName);
            // Reached through the vehicle's owner, showing nested objects are restored too.
            Assert.Equal(State.TX, ((DecodedRegisteredVehicle)read[1].DecodedObject).Owner.Address.State);
            // A single wrapped object, outside any list, also reads back with its raw data.
            Assert.Equal(new byte[] { 2 }, ((DecodedObjectWithRawData)RoundTrip(formatter, list[1])).RawData);
            // A list holding a string is not one of the accepted types, so reading it throws.
            Assert.Throws<SerializationException>(() => RoundTrip(formatter, new ArrayList { "ABC" }));
        }

        /// <summary>
        /// Writes with a plain BinaryFormatter and reads back with the given formatter.
        /// </summary>
        private static object RoundTrip(IFormatter formatter, object value)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                // Rewound, or Deserialize would start at the end of what was just written.
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }
    }

    /// <summary>The session's data provider runs this importer: each *.txt file of its folder comes in as raw data.</summary>
    public sealed class TextImporter : FileBasedModuleDataImporter
    {
        /// <summary>
        /// Created once, when the class is first used; CreateDirectory returns the folder if it
        /// already exists.
        /// </summary>
        public static readonly DirectoryInfo Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ModulesTestsImport"));
        public override ImportedDataRetention DataRetentionPolicy => ImportedDataRetention.Always;
        public override IDecodedObjectProvider DecodedObjectProvider => new NoDecoding();
        public override IReadOnlyDictionary<Type, object> ImportTypeIcons => new Dictionary<Type, object>();
        public override string Name => "Text";
        public override IFormatter ObjectFormatter => new BinaryFormatter();
        public override IPropertyAttributesProvider PropertyAttributesProvider => null;
        /// <summary>
        /// Each access creates the done subfolder if it is missing. Processed files also go there,
        /// since ProcessedDirectory returns this same folder.
        /// </summary>
        protected override DirectoryInfo ExportDirectory => Folder.CreateSubdirectory("done");
        protected override IReadOnlyList<DirectoryInfo> ImportDirectories => new[] { Folder };
        protected override string ImportFileExtension => "txt";
        protected override DirectoryInfo ProcessedDirectory => ExportDirectory;

        /// <summary>
        /// Reads the whole file as raw data paired with a Line marker, and reports success for
        /// every file.
        /// </summary>
        protected override bool TryImportFile(FileInfo file, out IEnumerable<IDecodedObjectWithRawData> result)
        {
            result = new[] { new DecodedObjectWithRawData(new Line(), File.ReadAllBytes(file.FullName)) };
            return true;
        }

        /// <summary>
        /// Serializable so the BinaryFormatter returned as ObjectFormatter can write it.
        /// </summary>
        [Serializable]
        private sealed class Line : IDecodedObject
        {
        }

        /// <summary>
        /// Returns false for every value, so no imported item is decoded.
        /// </summary>
        private sealed class NoDecoding : AssociatedItemProviderBase<IDecodedObject>, IDecodedObjectProvider
        {
            protected override bool TryGetValue(object value, out IDecodedObject result)
            {
                result = null;
                return false;
            }
        }
    }
}
