/*
 * Gives imported items the helpers needed to read and show them: a decoded-object provider, a
 * binary formatter and a property-attributes provider. Each is made on its first get and the same
 * instance is returned after that, the same pattern the importer uses for its own copies.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.MobileToMobile
{
	internal class MobileToMobileContext : IImportedItemContext
	{
		private IAssociatedItemProvider<IDecodedObject> _DecodedObjectProvider;
		private IFormatter                              _ObjectFormatter;
		private IAssociatedItemProvider<IPropertyIdentifier, Object, AttributeCollection> _PropertyAttributesProvider;

		public IAssociatedItemProvider<IDecodedObject> DecodedObjectProvider
		{
			get
			{
				EnsureDecodedObjectProvider();
				return _DecodedObjectProvider;
			}
		}

		public IFormatter ObjectFormatter
		{
			get
			{
				EnsureObjectFormatter();
				return _ObjectFormatter;
			}
		}

		public IAssociatedItemProvider<IPropertyIdentifier, Object, AttributeCollection> PropertyAttributesProvider
		{
			get
			{
				EnsurePropertyAttributesProvider();
				return _PropertyAttributesProvider;
			}
		}

		private void EnsureDecodedObjectProvider()
		{
			if (_DecodedObjectProvider == null)
			{
				_DecodedObjectProvider = new MobileToMobileDecodedObjectProvider();
			}
		}

		private void EnsureObjectFormatter()
		{
			if (_ObjectFormatter == null)
			{
				// Reusing the importer's nested binder means that objects read through this
				// context are held to the same allowed types as *.M2M files, and any other type
				// throws a SerializationException.
				_ObjectFormatter = new BinaryFormatter { Binder = new Controllers.MobileToMobileImporter.DecodedObjectsBinder() };
			}
		}

		private void EnsurePropertyAttributesProvider()
		{
			if (_PropertyAttributesProvider == null)
			{
				_PropertyAttributesProvider = new DecodedObjectPropertyAttributesProvider();
			}
		}
	}
}
