using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  /// <summary>
  /// Filters the input allowed for a user editable control restricting
  /// to the characters contained in <see cref="Value"/>.
  /// </summary>
  /// <typeparam name="TComponent">The type of the target component.</typeparam>
  public class CharacterFilterBehavior<TComponent> : CharacterFilterBehaviorBase<TComponent>
    where TComponent : Control, IExtensibleObject<TComponent>
  {

		private String _Value;
		/// <summary>
		/// Get/Set the Value
		/// </summary>
		public String Value
		{
			get { return this._Value; }
			set{this._Value = value;}
		}
		/// <summary>
		/// Checks wheather the value is allowed.
		/// </summary>
		/// <param name="value">The character value to chech.</param>
		/// <returns>True, if the character is allowed; false, otherwise.</returns>
		protected override Boolean IsCharacterAllowed( Char value )
		{
			// Null means no filter, so every character is allowed; an empty string instead rejects
			// every character.
			if ( Value == null) return true;
 
			// Matching is exact and case-sensitive: with Value "ABC", 'a' is rejected.
			return Value.Contains( value );
		}
	
	}
}
