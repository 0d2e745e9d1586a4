/*
 * Adapts values that already implement IDecodedObject and returns them unchanged, with no
 * conversion.
 */
using System;

using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.MobileToMobile
{
	internal class MobileToMobileDecodedObjectProvider : IDecodedObjectProvider, IAssociatedItemProvider<IDecodedObject>
	{
		/// <summary>
		/// The non-generic form forwards to the typed overload, so any other value, including null,
		/// yields null and false.
		/// </summary>
		bool IAssociatedItemProvider.TryGetItem(Object value, out Object result)
		{
			IDecodedObject resultItem;
			result = TryGetItem(value, out resultItem) ? resultItem : null;
			return result != null;
		}

		public Boolean TryGetItem(Object value, out IDecodedObject result)
		{
			result = value as IDecodedObject;
			return result != null;
		}
	}
}
