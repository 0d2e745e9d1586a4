/*
 * Fixes the regex filter to lowercase and uppercase letters by presetting Value in the
 * constructor. Nothing is written to XML, and reading any element throws, so configuration cannot
 * change the pattern.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Xml;
using System.Xml;

namespace Vellalor.digiTICKET.UserInterface.Behaviors.Controls.KeyPress {
    public class LettersOnly<TControl> : AllowCharsRegEx<TControl> where TControl : Control, IExtensibleObject<TControl> {
        /// <summary>
        /// The pattern covers the Unicode lowercase and uppercase letter categories; 'é' passes,
        /// while digits and titlecase letters do not.
        /// </summary>
        internal const String LETTER_PATTERN = @"\p{Ll}|\p{Lu}";

        public LettersOnly() {
            Value = LETTER_PATTERN;
        }

        #region IXmlConvertible Members

        protected override void WriteXml(XmlWriter writer) {
            // Do nothing
        }

        protected override void SetValueFromXml(XmlReader reader) {
            throw reader.CreateUnexpectedElementException();
        }

        #endregion
    }
}
