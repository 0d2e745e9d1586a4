/*
 * Reads a single Value element from XML and writes it back, and when the associated layout begins
 * initialization sets its DefaultValue to GetDefaultValue(Value). Because the default is applied
 * in OnBeginInit, it is in place before EndInit runs, and OnEndInit does nothing. Subclasses can
 * override GetDefaultValue to turn the stored text into a different default.
 */
using System.ServiceModel;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Behaviors
{
    public class CustomDefaultValue<TLayout> : InitializeBehavior<TLayout> where TLayout : IValuedLayout, IExtensibleObject<TLayout>
    {
        #region Constant(s) ......................................................................

        private const string VALUE = "Value";

        #endregion
        #region Public Properties ,,,,,,,,,,,,,,,,,,,,,,,,,,,

        public string Value { get; private set; }

        #endregion
        #region Constructor(s) ...................................................................
        
        #endregion
        #region Private Methods ..................................................................

        /// <summary>
        /// Hook for subclasses. The base returns the XML text unchanged, which is null when no
        /// Value element was read.
        /// </summary>
        protected virtual string GetDefaultValue(string value)
        {
            return value;
        }

        protected override void OnBeginInit(TLayout associatedObject)
        {
            associatedObject.DefaultValue = GetDefaultValue(Value);
        }

        protected override void OnEndInit(TLayout associatedObject)
        {            
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case VALUE:
                    Value = reader.ReadElementContentAsString();
                    break;

                default:
                    throw reader.CreateUnexpectedElementException();
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(VALUE, Value);
        }

        #endregion
    }

}
