/*
 * Holds the settings for an XML element-setting activity: the element to change, its new value,
 * and an Append flag. Each setting is read from an XML child element of the same name. The
 * definition declares "InputData" as its only repository source and adds "OutputData" to the base
 * class's targets.
 */
namespace Vellalor.Activity.Common.Activities.Xml
{
    using System;
    using System.Linq;
    using System.Xml;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Xml;

    public class XmlElementSetterDef : ActivityDef
    {
        internal const String ELEMENT_TO_CHANGE = "ElementToChange";
        internal const String ELEMENT_VALUE = "ElementValue";
        internal const String APPEND = "Append";

        public String ElementToChange { get; set; }
        public String ElementValue { get; set; }
        public bool Append { get; set; }

        /// <summary>
        /// Replaces the base source names instead of adding to them, so "InputData" is the only
        /// source.
        /// </summary>
        protected override string[] RepositorySourceNames
        {
            get
            {
                return new string[] 
                { 
                    "InputData",                     
                };
            }
        }

        protected override string[] RepositoryTargetNames
        {
            get
            {
                // Keeps every target name from the base class and appends "OutputData" after them.
                return base.RepositoryTargetNames.Concat(new string[] 
                { 
                    "OutputData",
                }
                ).ToArray();
            }
        }

        /// <summary>
        /// Names are compared case-sensitively, and unmatched elements go to the base class. Append
        /// uses ReadElementContentAsBoolean, which accepts "true", "false", "1" or "0" and throws
        /// on any other text.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case ELEMENT_TO_CHANGE:
                    this.ElementToChange = reader.ReadElementContentAsString();
                    break;
                case ELEMENT_VALUE:
                    this.ElementValue = reader.ReadElementContentAsString();
                    break;
                case APPEND:
                    this.Append = reader.ReadElementContentAsBoolean();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }
    }
}
