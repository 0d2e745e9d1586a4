/*
 * Limits typed characters to those whose one-character string matches AllowCharacterExpression,
 * and lets every character through while no expression is set.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    internal class RegexCharacterFilterBehavior<TComponent> : CharacterFilterBehaviorBase<TComponent> where TComponent : Control
    {
        public Regex AllowCharacterExpression { get; set; }

        protected override bool IsCharacterAllowed(char value)
        {
            // The character is tested as a one-character string, so a pattern such as [0-9] works
            // as a test on that single character.
            return this.AllowCharacterExpression == null || this.AllowCharacterExpression.IsMatch(value.ToString());
        }
    }
}
