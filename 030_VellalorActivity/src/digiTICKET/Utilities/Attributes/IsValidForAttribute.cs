/*
 * Lets a class carry one or more predicates that decide whether it applies to a given owner, and
 * evaluates them by reflection. GetIsValidFor returns true when the extension type has none, and
 * otherwise returns true when any predicate accepts the owner.
 */
using System;
using System.Linq;
using System.ServiceModel;

namespace Vellalor.Activity.digiTICKET.Utilities.Attributes
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public class IsValidForAttribute : Attribute
	{
		private Func<object, bool> _IsValidForDelegate;

		public IsValidForAttribute(Func<object, bool> isValidForDelegate)
		{
			_IsValidForDelegate = isValidForDelegate;
		}	

		public bool IsValidFor(object value)
		{
			return _IsValidForDelegate(value);
		}

		/// <summary>
		/// The owner must implement IExtensibleObject&lt;T&gt;, but each predicate receives it as a
		/// plain object.
		/// </summary>
		public static bool GetIsValidFor<T>(Type extensionType, T owner)
			where T : IExtensibleObject<T>
		{
			var retval = true;
			var items = ExtensionMethods.GetCustomAttributes<IsValidForAttribute>(extensionType, false);
			if (items.Length > 0)
			{
				retval = items.Any(x => x.IsValidFor(owner));
			}
			return retval;
		}
	}
}
