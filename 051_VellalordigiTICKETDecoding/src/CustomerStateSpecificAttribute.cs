using System;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities.Attributes;

#if netMobile
using Vellalor.digiTICKET.Utilities.Barcodeable;
#endif

namespace Vellalor.digiTICKET.Decoding
{
	/// <summary>
	/// Marks the decorated class as valid for the specified customer states.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Assembly | AttributeTargets.Class,
		AllowMultiple = true,
		Inherited = false)]
	public class CustomerStateSpecificAttribute : IsValidAttribute
	{
		public CustomerStateSpecificAttribute(params State[] states)
		{
			_CustomerStates = states;
			if (states == null) { throw new ArgumentNullException("states"); }
		}
		private State[] _CustomerStates;
		private bool _IsValid;
		private bool _IsValidKnown;

		/// <summary>
		/// Returns <c>true</c> if the decorated object is valid
		/// given the current conditions, otherwise, <c>false</c>.
		/// </summary>
		public override bool IsValid
		{
			get
			{
				if (!_IsValidKnown)
				{
					_IsValid = Array.IndexOf(
						_CustomerStates,
						StateConverter.Convert(
							Vellalor.digiTICKET.Configuration.Current.Customer.State)) > -1;
					_IsValidKnown = true;
				}
				return _IsValid;
			}
		}
	}
}
