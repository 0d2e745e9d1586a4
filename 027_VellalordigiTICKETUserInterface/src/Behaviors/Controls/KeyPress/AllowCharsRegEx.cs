/*
 * Tests each typed character against a regular expression built from Value, turning the character
 * into a one-character string first. The Regex is built on the first key test and reused after
 * that, so Value must already hold the pattern by then.
 */
using System;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.UserInterface.Behaviors.Controls.KeyPress {
    public class AllowCharsRegEx<TControl> : AllowChars<TControl> where TControl : Control, IExtensibleObject<TControl> {
        private Regex _AllowRegEx;

        #region Properties

        private Regex AllowRegEx {
            get {
                if (_AllowRegEx == null) {
                    // This is built from whatever Value holds at the first test.
                    _AllowRegEx = new Regex(Value);
                }

                return _AllowRegEx;
            }
        }

        #endregion

        #region Methods

        protected override Boolean IsCharacterAllowed(Char value) {
            // IsMatch succeeds when the pattern matches anywhere in the string; for example,
            // "[a-c]" accepts 'b' and rejects 'd'.
            return AllowRegEx.IsMatch(value.ToString());
        }

        #endregion
    }
}
