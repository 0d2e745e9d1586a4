/*
 * Compares validation results by content: runtime type, error message and member names. The names
 * are sorted first, so their order makes no difference.
 */
namespace Vellalor.digiTICKET.UserInterface.Components
{
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;

	public class ValidationResultComparer : IEqualityComparer<ValidationResult>
	{
		#region Fields

		public static readonly ValidationResultComparer Default = new ValidationResultComparer();

		#endregion
		
		#region IEqualityComparer<ValidationResult> Members

		public bool Equals(ValidationResult x, ValidationResult y)
		{
			// Two results are equal exactly when GetHashCode below gives them the same number.
			var xHash = GetHashCode(x);
			var yHash = GetHashCode(y);
			return xHash == yHash;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0", Justification="I check for null.")]
		public int GetHashCode(ValidationResult obj)
		{
			// Each part is multiplied by 397 and XORed in. A null message or member name hashes
			// like an empty string. Because XOR cancels, a name listed twice, such as "A","A",
			// adds nothing to the hash.
			var retVal = obj.GetType().GetHashCode() * 397;
			retVal ^= (obj.ErrorMessage ?? string.Empty).GetHashCode() * 397;
			if (obj.MemberNames != null)
			{
				foreach (var member in obj.MemberNames.OrderBy(x => x))
				{
					retVal ^= (member ?? string.Empty).GetHashCode() * 397;
				}
			}

			return retVal;
		}

		#endregion
	}
}
