using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Vellalor.digiTICKET.Decoding;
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
            var manager = _Fixture.Session.Extensions.OfType<ModuleDataProviderManager>().Single();
            // The importer watches this folder for .txt files.
            File.WriteAllText(Path.Combine(TextImporter.Folder.FullName, "one.txt"), "ABC");
            // Waits up to 50 × 100 ms, about 5 seconds, for the imported item to reach the active
            // session.
            for (var i = 0; i < 50 && (manager.ActiveSession == null || manager.ActiveSession.Count == 0); i++) Thread.Sleep(100);
            // The raw bytes come through unchanged, since the importer does no decoding.
            Assert.Equal("ABC", System.Text.Encoding.ASCII.GetString(((IImportedDataItem)manager.ActiveSession.Single()).RawValue));
        }
    }

    /// <summary>The session's data provider runs this importer: each *.txt file of its folder comes in as raw data.</summary>
    public sealed class TextImporter : FileBasedModuleDataImporter
    {
        public static readonly DirectoryInfo Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ModulesTestsImport"));
        /// <summary>
        /// Imported data is always kept, so its raw value stays readable.
        /// </summary>
        public override ImportedDataRetention DataRetentionPolicy => ImportedDataRetention.Always;
        public override IDecodedObjectProvider DecodedObjectProvider => new NoDecoding();
        public override IReadOnlyDictionary<Type, object> ImportTypeIcons => new Dictionary<Type, object>();
        public override string Name => "Text";
        /// <summary>
        /// Items are serialized with BinaryFormatter, which is why Line must be marked
        /// Serializable.
        /// </summary>
        public override IFormatter ObjectFormatter => new BinaryFormatter();
        public override IPropertyAttributesProvider PropertyAttributesProvider => null;
        protected override DirectoryInfo ExportDirectory => Folder.CreateSubdirectory("done");
        protected override IReadOnlyList<DirectoryInfo> ImportDirectories => new[] { Folder };
        protected override string ImportFileExtension => "txt";
        /// <summary>
        /// Processed files go to the same done subfolder as exports.
        /// </summary>
        protected override DirectoryInfo ProcessedDirectory => ExportDirectory;

        protected override bool TryImportFile(FileInfo file, out IEnumerable<IDecodedObjectWithRawData> result)
        {
            // One item per file: an empty Line carrying the file's bytes as its raw data.
            result = new[] { new DecodedObjectWithRawData(new Line(), File.ReadAllBytes(file.FullName)) };
            return true;
        }

        [Serializable]
        private sealed class Line : IDecodedObject
        {
        }

        private sealed class NoDecoding : AssociatedItemProviderBase<IDecodedObject>, IDecodedObjectProvider
        {
            /// <summary>
            /// Decoding always fails, so items keep only their raw data.
            /// </summary>
            protected override bool TryGetValue(object value, out IDecodedObject result)
            {
                result = null;
                return false;
            }
        }
    }
}
