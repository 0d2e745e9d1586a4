using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;


namespace Vellalor.digiTICKET
{
	/// <summary>
    /// Represents a set of configuration settings for a specific element in the
	/// configuration file.
    /// </summary>
    /// <remarks>
    /// Overrides of this class read the child elements of their associated element
    /// and set their own values from them.
    /// </remarks>
    /// <example>
    /// <para>The following code example extends the
    /// <see cref="ConfigSetting"/> class.</para>
    /// <code>
    ///     namespace CustomConfiguration
    ///     {
    ///        using System;
    ///        using System.Xml;
    ///         
    ///        public class ServerSetting : ConfigSetting
    ///         {
    ///            public string Name { get; set; }
    ///             public bool IsEnabled { get; set;}
    ///             protected override void SetValueFromXml(XmlReader reader)
    ///             {
    ///                 Name = reader.Name;
    ///                 IsEnabled = Boolean.Parse(reader.ReadString());
    ///             }
    ///         }
    ///     }
    /// </code>
    /// </example>
    public abstract class ConfigSetting
    {
        /// <summary>
        /// Gets the value of a public property of a <see cref="ConfigSetting"/> by its name.
        /// </summary>
        /// <param name="propertyName">The name of the property to get.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="propertyName"/> is null or an empty string ("").
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// No public property with the given name exists.
        /// </exception>
        public object this[string propertyName]
        {
            get
            {
                // An empty name is also reported as ArgumentNullException.
                if (string.IsNullOrEmpty(propertyName))
                {
                    throw new ArgumentNullException("propertyName");
                }

                // The lookup uses the runtime type, so properties declared on the subclass are
                // found. Names are case-sensitive.
                PropertyInfo property = GetType().GetProperty(propertyName);
                if (property == null)
                {
                    throw new InvalidOperationException();
                }

                // A null index list only fits non-indexed properties. An indexed property,
                // including this indexer, fails here.
                return property.GetValue(this, null);
            }
        }

        /// <summary>
        /// Reads XML content from the configuration file.
        /// </summary>
        /// <remarks>
        /// This method reads the child elements of the current element node in the
        /// configuration file, passing each to <see cref="SetValueFromXml"/>.
        /// </remarks>
        /// <param name="reader">The <see cref="XmlReader"/> to read from.</param>
        /// <exception cref="XmlException">
        /// <para>The input is not valid XML.</para>
        /// </exception>
        internal void ReadXml(XmlReader reader)
        {
            try
            {
                if (reader == null)
                {
                    throw new ArgumentNullException("reader");
                }

                if (!reader.IsEmptyElement)
                {
                    reader.Read(); // Advance from root node, the name of the element, to containing elements.

                    // Each call must move the reader past the child element it was given; a call
                    // that leaves it on the same element makes this loop run forever. The loop
                    // stops at the first node that is not an element, normally the end tag.
                    while (reader.NodeType == XmlNodeType.Element)
                    {
                        SetValueFromXml(reader);
                    }

                    // Consumes the end tag so the caller's reader sits just after this setting's
                    // element.
                    reader.Read();
                }
                else
                {
                    // An empty element such as <x/> has no end tag, so one Read moves past it.
                    reader.Read();
                }
            }
            catch (XmlException)
            {
                // Malformed XML is rethrown unchanged so the original exception and its position
                // details reach the caller.
                throw;
            }
            catch (Exception ex)
            {
                // Every other failure is wrapped, including the null-reader check above, so
                // callers never see the bare ArgumentNullException.
                throw ConfigurationExtends.CreateUnexpectedElementException(reader, ex);
            }
        }

        /// <summary>
        /// When overriden does the work of reading and setting a value in the derived
        /// class.
        /// </summary>
        /// <remarks>
        /// This method must be overriden in order to read and set the values of elements
        /// in the derived class.
        /// </remarks>
        /// <exception cref="XmlException">
        /// <para>The input is not valid XML.</para>
        /// </exception>
        protected abstract void SetValueFromXml(XmlReader reader);
    }
}
