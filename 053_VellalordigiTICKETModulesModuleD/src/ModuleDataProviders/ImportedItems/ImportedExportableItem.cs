/*
 * Gives an imported item a decoded form that is either passed in up front or looked up on first
 * use. The explicit interface property calls EnsureDecodedValue, which asks the importer's
 * decoded-object provider for the object matching the item's Value and caches it in _DecodedValue,
 * so later reads skip the lookup. Importer and Value come from the base class and are set through
 * the constructors.
 */
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems
{
    internal class ImportedExportableItem : ImportedDataItem, IImportedExportableItem
    {
        #region Fields (1)

        /// <summary>
        /// Null until the four-argument constructor supplies it or EnsureDecodedValue fills it in;
        /// once set, nothing here replaces it.
        /// </summary>
        private IDecodedObject _DecodedValue;

        #endregion Fields

        #region Constructors (3)

        public ImportedExportableItem()
        { }

        public ImportedExportableItem([NotNull]IModuleDataImporter importer, [NotNull]object value, [NotNull]byte[] rawValue)
            : base(importer, value, rawValue)
        { }

        /// <summary>
        /// Passing the decoded value here means the provider lookup never runs for this item.
        /// </summary>
        public ImportedExportableItem([NotNull]IModuleDataImporter importer, [NotNull]object value, [NotNull]byte[] rawValue, [NotNull]IDecodedObject decodedValue)
            : base(importer, value, rawValue)
        {
            if (decodedValue == null)
                throw new ArgumentNullException("decodedValue");

            _DecodedValue = decodedValue;
        }

        #endregion Constructors

        #region Properties (1)

        IDecodedObject IImportedExportableItem.DecodedValue
        {
            get
            {
                EnsureDecodedValue();
                return _DecodedValue;
            }
        }

        #endregion Properties

        #region Methods (1)

        private void EnsureDecodedValue()
        {
            // While Value is null nothing is cached, so the getter returns null and tries the
            // lookup again on each later read.
            if (_DecodedValue == null)
            {
                object value = Value;
                if (value != null)
                {
                    if (Importer == null)
                        throw new InvalidOperationException("Importer not set");

                    IDecodedObject value2;
                    IAssociatedItemProvider<IDecodedObject> importerDecodedObjectsProvider = Importer.DecodedObjectProvider;
                    if (importerDecodedObjectsProvider == null)
                        throw new InvalidOperationException("Decoded object provider not set");

                    // A failed lookup throws rather than yielding null, so a non-null Value gives
                    // either a decoded object or an exception.
                    if (!importerDecodedObjectsProvider.TryGetItem(value, out value2))
                        throw new InvalidOperationException(String.Format("Unable to get decoded object for '{0}'.", value));

                    _DecodedValue = value2;
                }
            }
        }

        #endregion Methods
    }
}
