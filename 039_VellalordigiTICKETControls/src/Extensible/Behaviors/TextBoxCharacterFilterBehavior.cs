/*
 * Extension methods that attach a DelegateCharacterFilterBehavior<TextBox> to a TextBox. The
 * caller's Func<char, bool> decides, one character at a time, whether that character is allowed.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
	public static class TextBoxCharacterFilterBehavior
	{
		#region Methods (3)

        public static void AddCharacterFilterBehavior
        (this TextBox source, Func<Char, Boolean> allowedCharactersDelegate)
		{
			if (source == null)
				throw new ArgumentNullException("source");

            source.Add(new
                           DelegateCharacterFilterBehavior<TextBox>
                           (allowedCharactersDelegate));
		}

		/// <summary>
		/// Looks up DelegateCharacterFilterBehavior&lt;TextBox&gt;, the same type that
		/// AddCharacterFilterBehavior attaches. RemoveCharacterCasingBehavior below removes that
		/// same type.
		/// </summary>
		public static bool ContainsCharacterCasingBehavior(this TextBox source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

            return source.Contains<DelegateCharacterFilterBehavior<TextBox>>
                   ();
		}

		public static bool RemoveCharacterCasingBehavior(this TextBox source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

            return source.Remove<DelegateCharacterFilterBehavior<TextBox>>
                   ();
		}

		#endregion
	}
}
