/*
 * Limits key presses on an extensible control to digits by giving the regex base class a fixed
 * digit pattern. Writing to XML and reading from XML are both refused, so this behavior can only
 * be set up in code.
 */
using System;
using System.Windows.Forms;
using System.ServiceModel;

using Vellalor.digiTICKET.Utilities.Behaviors;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Behaviors.Controls.KeyPress
{
    public class DigitsOnly<TControl> : AllowCharsRegEx<TControl>
        where TControl : Control, IExtensibleObject<TControl>
    {
        #region Constants

        internal const string DIGIT_PATTERN = @"\d";

        #endregion

        #region Constructors        

        public DigitsOnly()
        {
            this.Value = DIGIT_PATTERN;
        }

        #endregion

        #region XmlWritable

        protected override void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Every element is rejected, whatever its name, because the constructor fixes the
            // pattern and there is nothing to read into it.
            throw reader.CreateUnexpectedElementException();
        }
        
        #endregion
    }
}
