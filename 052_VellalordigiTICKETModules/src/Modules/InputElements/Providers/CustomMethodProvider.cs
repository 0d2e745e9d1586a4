/*
 * Recognises values written as a name enclosed in percent signs and extracts the name between
 * them. The instance TryGetValue and the static TryParse apply the same test and extraction.
 * IsCustomMethod runs only the test.
 */
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements.Providers
{
	internal class CustomMethodProvider : AssociatedItemProviderBase<string, string>
	{
		#region Protected Members

		protected override bool TryGetValue( string value, out string result )
		{
			result = null;
			// Requires at least three characters with '%' at both ends; "%Now%" yields "Now" and
			// "%a%" yields "a", while "%%", "%a" and null return false with a null result.
			if ( !( string.IsNullOrEmpty( value ) ) && value.Length > 2 && value[ 0 ] == '%' && value[ value.Length - 1 ] == '%' )
			{
				result = value.Substring( 1, value.Length - 2 );
			}
			return !( result == null );
		}

		#endregion

		#region Public Members

		public static bool IsCustomMethod( string value )
		{
			return !( string.IsNullOrEmpty( value ) ) && value.Length > 2 && value[ 0 ] == '%' && value[ value.Length - 1 ] == '%';
		}

		public static bool TryParse( string value, out string result )
		{
			result = null;
			if ( !( string.IsNullOrEmpty( value ) ) && value.Length > 2 && value[ 0 ] == '%' && value[ value.Length - 1 ] == '%' )
			{
				result = value.Substring( 1, value.Length - 2 );
			}
			return !( result == null );
		}

		#endregion
	}
}
