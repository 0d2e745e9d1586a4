/*
 * Uses the runtime type name of the given object as its associated item. Succeeds for every
 * non-null value and throws for null.
 */
using System;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Support
{
	internal class HardwareDeviceItemProvider : IAssociatedItemProvider
	{
		#region IAssociatedItemProvider Members

		public bool TryGetItem(Object value, out Object result)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			result = value.GetType().Name;
			return true;
		}

		#endregion
	}
}
