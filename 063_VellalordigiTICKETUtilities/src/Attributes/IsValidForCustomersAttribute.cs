using System;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Attributes
{
	/// <summary>
	/// Valid only when the app.config Customer setting is one of the given customers (ignoring case),
	/// so each customer's module, print job provider and so on is found only for that customer.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public class IsValidForCustomersAttribute : IsValidAttribute
	{
		private readonly string[] _Customers;

		public IsValidForCustomersAttribute(params string[] customers)
		{
			_Customers = customers ?? new string[0];
		}

		public override bool IsValid
		{
			get { return _Customers.Contains(AppConfig.CustomerName, StringComparer.OrdinalIgnoreCase); }
		}
	}
}
