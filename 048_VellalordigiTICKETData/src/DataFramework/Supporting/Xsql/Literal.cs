/*
 * Wraps a typed value and renders it as SQL text, with an optional alias. Value passes the stored
 * base value through SqlDisplayValueProvider.Default to get a string, then formats it as "{0}" or
 * "{0} AS {1}" depending on whether Alias is empty. ToString and equality both use that rendered
 * text. XML reading handles an Alias element itself and hands every other element to the base
 * class, while writing emits the alias before the base content.
 */
using System;
using System.Globalization;
using System.Xml;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    public class Literal : XmlTypedValue, IXsqlValue, IEquatable<Literal>
    {   
        /// <summary>
        /// Compares the rendered text, not the raw values, ignoring case. So a literal with alias
        /// "x" equals one with alias "X" when their values render the same.
        /// </summary>
        public bool Equals(Literal other)
        {
            return other != null
                && string.Equals(Value, other.Value, StringComparison.OrdinalIgnoreCase);
        }

        public object InternalValue
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public string Value
        {
            // Example: a value rendered as "5" with alias "Total" gives "5 AS Total". With a null
            // or empty alias the "{0}" format is used, so the result is just "5".
            get { return string.Format(CultureInfo.InvariantCulture, GetFormat(), SqlDisplayValueProvider.Default.GetItem<string>(base.Value), Alias); }
        }
        
        #region Constants 

        private const string ALIAS = "Alias";
        private const string VALUE_FORMAT = "{0}";
        private const string VALUE_ALIAS_FORMAT = "{0} AS {1}";

        #endregion
        
        #region Construction 
        
        public Literal()
        {
        }

        public Literal(object value)
            :this(value, null)
        {            
        }

        public Literal(object value, string alias)
            : base(value)
        {
            Alias = alias;
        }
        #endregion

        #region Fields 

        private string alias;

        #endregion

        #region Properties 

        /// <summary>
        /// The setter is private, so the alias is set only by the constructor or by reading XML.
        /// </summary>
        public string Alias { get => alias; private set => alias = value; }

        #endregion

        #region Methods 
            
        private string GetFormat()
        {
            return string.IsNullOrEmpty(Alias) ? VALUE_FORMAT : VALUE_ALIAS_FORMAT;
        }

        /// <summary>             
        /// Exposes a Serialization handler that initializes an instance of this class from XML
        /// </summary>
        /// <param name="reader">Reader from which to deserialize</param>
        protected override void SetValueFromXml([NotNull]XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            switch (reader.Name)
            {                
                case ALIAS:                                        
                    // Consumes the whole Alias element and leaves the reader past it.
                    Alias = reader.ReadElementContentAsString();
                    break;              
                default:
                    base.SetValueFromXml(reader);
                    break;
            }         
        }
   
        public override string ToString()
        {
            return Value;
        }

        /// <summary>             
        /// Exposes a Serialization handler that writes the instance of this class to XML
        /// </summary>
        /// <param name="writer">Writer to which to serialize</param>
        protected override void WriteXml([NotNull]XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (Value != null)
            {
                // The alias item is written ahead of the base value's content.
                writer.AddItem(ALIAS, Alias);
                base.WriteXml(writer);
            }            
        }
        #endregion
    }
}
