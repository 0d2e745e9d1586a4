/*
 * Reports an assembly or class as valid when at least one of the listed provider types, once
 * created, says it is valid. The check runs through OnDemand when IsValid is read, not in the
 * constructor.
 */
using System;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Attributes
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public class IsValidProviderAttribute : IsValidAttribute
	{
		private Type[] _IsValidInterfaces;
		private OnDemand<bool> _IsValid;

		public override bool IsValid { get { return _IsValid.Value; } }

		public IsValidProviderAttribute(params Type[] isValidInterfaces)
		{
			if(isValidInterfaces == null)
				throw new ArgumentNullException("isValidInterfaces");
			_IsValidInterfaces = isValidInterfaces;
			// Any stops at the first valid provider, so later types are never created. An empty
			// type list gives false.
			_IsValid = new OnDemand<bool>(() => _IsValidInterfaces.Any(x => x.CreateInstance<IIsValidProvider>().IsValid));
		}
	}
}
