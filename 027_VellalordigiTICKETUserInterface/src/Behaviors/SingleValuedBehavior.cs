/*
 * Base for XML-configured behaviors that carry one string setting. Value is written as a single
 * "Value" element and read back from an element of that name. Reading any other element name
 * throws.
 */
using System.ServiceModel;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Behaviors {
    public abstract class SingleValuedBehavior<TOwner> : XmlBehavior<TOwner>
            where TOwner : IExtensibleObject<TOwner> {
        #region XML Tags

        private const string VALUE = "Value";

        #endregion

        /// <summary>
        /// Only subclasses and XML reading can set Value; the key-press filters read it as their
        /// allowed characters or pattern.
        /// </summary>
        public string Value { get; protected set; }

        #region IXmlConvertible Members

        protected override void WriteXml(XmlWriter writer) {
            writer.AddItem(VALUE, Value);
        }

        protected override void SetValueFromXml(XmlReader reader) {
            switch (reader.Name) {
                case VALUE:
                    // A matching element sets Value and returns before the throw below.
                    Value = reader.ReadElementContentAsString();
                    return;
            }

            throw reader.CreateUnexpectedElementException();
        }

        #endregion
    }
}
