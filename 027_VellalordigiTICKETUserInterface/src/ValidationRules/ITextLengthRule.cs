/*
 * XML-convertible rule that tests a text length with IsValid and exposes an EvaluationText
 * annotated as never null.
 */
namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
	using Vellalor.digiTICKET.Utilities.Annotations;
	using Vellalor.digiTICKET.Utilities.Xml;

	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics.Contracts;

	public interface ITextLengthRule : IXmlConvertible
	{
		#region Properties

		[NotNull]
		string EvaluationText
		{
			get;
		}

		#endregion

		#region Methods

		bool IsValid(int length);

		#endregion
	}
}
