/*
 * Restricts a key-press behavior to letters and digits by giving its inherited pattern a fixed
 * value, and refuses to write or read that value as XML.
 */
using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Controls.Properties;
using System.Windows.Forms;
using System.Xml;

namespace Vellalor.digiTICKET.UserInterface.Behaviors.Controls.KeyPress
{
    public class LettersAndDigitsOnly<TControl> : AllowCharsRegEx<TControl>
        where TControl : Control, IExtensibleObject<TControl>
    {
        public LettersAndDigitsOnly()
        {
            // Matches one lowercase letter, one uppercase letter or one decimal digit.
            Value = "\\p{Ll}|\\p{Lu}|\\d";
        }

        protected override void WriteXml(System.Xml.XmlWriter writer)
        {
            throw new NotSupportedException();
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            throw reader.CreateUnexpectedElementException();
        }
    }
}
