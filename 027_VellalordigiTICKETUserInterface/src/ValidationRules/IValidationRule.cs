/*
 * Validation rule with a settable error message and a formatter taking a name. It offers a boolean
 * IsValid check and a Validate call. The generic form adds typed, contravariant overloads of both.
 */
namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
	using Vellalor.digiTICKET.Utilities.Xml;


	public interface IValidationRule : IXmlConvertible
	{
		#region Properties

		string ErrorMessage
		{
			get;
			set;
		}

		#endregion

		#region Methods

		string FormatErrorMessage(string name);

		bool IsValid(object value);

		void Validate(object value, string name);

		#endregion
	}

	public interface IValidationRule<in T> : IValidationRule
	{
		#region Methods

		bool IsValid(T value);

		void Validate(T value, string name);

		#endregion
	}
}
