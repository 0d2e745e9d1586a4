/*
 * Reads and writes a MetroThemeCollection as compact XML through IFormatter. Deserialize walks a
 * fixed nesting: a collection of themes; inside each theme an optional Common block of properties
 * and object themes; inside each object theme, statuses; inside each status, display states; and
 * inside each display state, empty property elements. Serialize writes the same nesting back.
 * Element names come from each type's XmlTypeAttribute. Each reader passes back a
 * ParsedValueContext holding either a result or an error. Each reader also expects the XML reader
 * to sit on its own start tag and leaves it just past its end tag, so the calls follow document
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    internal class ThemeCollectionFormatter : IFormatter
    {
        public const string ATTRIBUTE_ADJUSTMENT = "adj";
        public const string ATTRIBUTE_BASED_ON = "base";
        public const string ATTRIBUTE_COPY = "copy";
        public const string ATTRIBUTE_DEFAULT = "def";
        public const string ATTRIBUTE_ENVIRONMENT = "environment";
        public const string ATTRIBUTE_KEY = "key";
        public const string ATTRIBUTE_PLATFORM = "platform";
        public const string ATTRIBUTE_SUPPORT = "support";
        public const string ATTRIBUTE_VALUE = "value";

        private SerializationBinder _Binder;
        private StreamingContext _Context;
        private ISurrogateSelector _SurrogateSelector;

        SerializationBinder IFormatter.Binder
        {
            get { return _Binder; }
            set { _Binder = value; }
        }
        StreamingContext IFormatter.Context
        {
            get { return _Context; }
            set { _Context = value; }
        }
        ISurrogateSelector IFormatter.SurrogateSelector
        {
            get { return _SurrogateSelector; }
            set { _SurrogateSelector = value; }
        }

        /// <summary>
        /// Any error stored in the context is rethrown. Null is returned when the root parses but
        /// is rejected by its platform or environment attribute.
        /// </summary>
        public object Deserialize(Stream serializationStream)
        {
            if (serializationStream == null) throw new ArgumentNullException("serializationStream");
            MetroThemeCollection result;
            // Comments and whitespace are dropped so the NodeType tests only ever meet elements
            // and end tags. CloseInput false leaves the caller's stream open.
            var settings = new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true, CloseInput = false };
            using (XmlReader reader = XmlReader.Create(serializationStream, settings))
            {
                ParsedValueContext<MetroThemeCollection> context;
                if (TryReadThemeColletion(reader, out context)) result = context.Result;
                else
                {
                    if (context.Error != null) throw context.Error;
                    else result = null;
                }
            }
            return result;
        }
        /// <summary>
        /// Accepts only a MetroThemeCollection. It writes no XML declaration, indentation or
        /// newlines, and the caller's stream stays open.
        /// </summary>
        public void Serialize(Stream serializationStream, object graph)
        {
            if (serializationStream == null) throw new ArgumentNullException("serializationStream");
            if (graph == null) throw new ArgumentNullException("graph");
            if (!(graph is MetroThemeCollection))
                throw new ArgumentException(string.Format("Value must be of type '{0}'", typeof(MetroThemeCollection).Name), "graph");
            MetroThemeCollection value = (MetroThemeCollection)graph;
            var settings = new XmlWriterSettings { CloseOutput = false, OmitXmlDeclaration = true, Indent = false, NewLineHandling = NewLineHandling.None };
            using (XmlWriter writer = XmlWriter.Create(serializationStream, settings)) WriteThemeCollection(writer, value);
        }

        /// <summary>
        /// Caches XmlType names per type, so each type is inspected by reflection once per
        /// formatter instance.
        /// </summary>
        private Dictionary<Type, string> _ElementNames = new Dictionary<Type, string>();
        private string GetElementName<T>() { return GetElementName(typeof(T)); }
        /// <summary>
        /// Throws InvalidOperationException when neither the type nor its base types carry an
        /// XmlTypeAttribute.
        /// </summary>
        private string GetElementName(Type key)
        {
            string result;
            if (!_ElementNames.TryGetValue(key, out result))
            {
                XmlTypeAttribute attribute = key.GetCustomAttributes(typeof(XmlTypeAttribute), true).Cast<XmlTypeAttribute>().FirstOrDefault();
                if (attribute == null) throw new InvalidOperationException();
                _ElementNames[key] = result = attribute.TypeName;
            }
            return result;
        }
        /// <summary>
        /// Reads Common the way a display state is read, as a string-keyed dictionary of
        /// properties, but under Common's own element name. Its key is then forced to "Common",
        /// overriding any key attribute already applied.
        /// </summary>
        private bool TryReadCommon(XmlReader reader, MetroTheme parent, out ParsedValueContext<MetroCommon> result)
        {
            bool accepted = TryReadValue<MetroCommon, string, MetroProperty>(reader, parent, new TryGetValueDelegate<XmlReader, MetroObject, ParsedValueContext<MetroProperty>>(TryReadProperty), out result);
            if (accepted)
                result.Result.KeyRaw = "Common";
            return accepted;
        }
        /// <summary>
        /// Each level reuses TryReadValue with its own key type: object themes are keyed by
        /// MetroInteractionStatus, statuses by MetroControlState, and display states and Common by
        /// string.
        /// </summary>
        private bool TryReadDisplayState(XmlReader reader, MetroObject parent, out ParsedValueContext<MetroDisplayState> result)
        {
            return TryReadValue<MetroDisplayState, string, MetroProperty>(reader, parent, new TryGetValueDelegate<XmlReader, MetroObject, ParsedValueContext<MetroProperty>>(TryReadProperty), out result);
        }
        private bool TryReadObjectStatus(XmlReader reader, MetroObject parent, out ParsedValueContext<MetroObjectStatus> result)
        {
            return TryReadValue<MetroObjectStatus, MetroControlState, MetroDisplayState>(reader, parent, new TryGetValueDelegate<XmlReader, MetroObject, ParsedValueContext<MetroDisplayState>>(TryReadDisplayState), out result);
        }
        private bool TryReadObjectTheme(XmlReader reader, MetroObject parent, out ParsedValueContext<MetroObjectTheme> result)
        {
            return TryReadValue<MetroObjectTheme, MetroInteractionStatus, MetroObjectStatus>(reader, parent, new TryGetValueDelegate<XmlReader, MetroObject, ParsedValueContext<MetroObjectStatus>>(TryReadObjectStatus), out result);
        }
        /// <summary>
        /// A property carries its data only in attributes, so a non-empty property element is an
        /// error. A property whose platform or environment attribute names a different platform or
        /// environment returns false with no error, and the caller simply drops it.
        /// </summary>
        private bool TryReadProperty(XmlReader reader, MetroObject parent, out ParsedValueContext<MetroProperty> result)
        {
            result = new ParsedValueContext<MetroProperty>();
            if (reader == null) result.Error = new ArgumentNullException("reader");
            else
            {
                ParsedValueContext<MetroProperty> context;
                bool isEmptyElement;
                IEnumerable<KeyValuePair<string, string>> attributes;
                if (TryReadStartElement(reader, GetElementName<MetroProperty>(), out isEmptyElement, parent, out attributes, out context))
                {
                    if (isEmptyElement)
                    {
                        result.Result = context.Result;
                        SetAttributeValues(result.Result, attributes);
                    }
                    else result.Error = new XmlException("Element is not empty");
                }
                else if (context.Error != null) result.Error = context.Error;
            }
            // An empty platform or environment means the entry applies everywhere; the comparison
            // ignores case.
            return result.Result != null && result.Error == null &&
                (string.IsNullOrEmpty(result.Result.Platform) || string.Equals(result.Result.Platform, MetroThemeCollection.CurrentPlatform, StringComparison.OrdinalIgnoreCase)) &&
                (string.IsNullOrEmpty(result.Result.Environment) || string.Equals(result.Result.Environment, MetroThemeCollection.CurrentEnvironment, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Reads a theme by hand instead of through TryReadValue because its children are of two
        /// kinds. Unlike properties and dictionaries, a theme's own platform and environment
        /// attributes are stored but are not used to reject it.
        /// </summary>
        private bool TryReadTheme(XmlReader reader, MetroObject parent, out ParsedValueContext<MetroTheme> result)
        {
            result = new ParsedValueContext<MetroTheme>();
            if (reader == null) result.Error = new ArgumentNullException("reader");
            else
            {
                bool isEmptyElement;
                string elementName = GetElementName<MetroTheme>();
                ParsedValueContext<MetroTheme> context;
                IEnumerable<KeyValuePair<string, string>> attributes;
                if (TryReadStartElement(reader, elementName, out isEmptyElement, parent, out attributes, out context))
                {
                    result.Result = context.Result;
                    // This runs before the try block, so an unknown attribute on the theme element
                    // throws out of the method instead of being stored as an error.
                    SetAttributeValues(result.Result, attributes);
                    try
                    {
                        IEqualityComparer<string> comparer = GetComparer<string>();
                        // Keys compare case-insensitively. Two object themes whose keys repeat, or
                        // differ only in case, make Add throw, and the catch below turns that into
                        // an error for the whole theme.
                        IDictionary<string, MetroObjectTheme> dictionary = new Dictionary<string, MetroObjectTheme>(comparer);
                        if (!isEmptyElement)
                        {
                            string objectThemeName = GetElementName<MetroObjectTheme>();
                            string commonName = GetElementName<MetroCommon>();
                            ParsedValueContext<MetroObjectTheme> objectThemeContext;
                            // The loop ends at the first non-element node, which is expected to be
                            // this theme's end tag. Elements other than object themes or Common
                            // are reported as an error.
                            while (result.Error == null && reader.NodeType == XmlNodeType.Element)
                            {
                                if (reader.Name == objectThemeName)
                                {
                                    if (TryReadObjectTheme(reader, result.Result, out objectThemeContext))
                                    {
                                        MetroObjectTheme item = objectThemeContext.Result;
                                        dictionary.Add(item.KeyRaw, item);
                                    }
                                    else if (objectThemeContext.Error != null) result.Error = objectThemeContext.Error;
                                }
                                else if (reader.Name == commonName)
                                {
                                    ParsedValueContext<MetroCommon> commonContext;
                                    // A second Common element replaces the first instead of
                                    // failing.
                                    if (TryReadCommon(reader, result.Result, out commonContext)) result.Result.Common = commonContext.Result;
                                    else if (commonContext.Error != null) result.Error = commonContext.Error;
                                }
                                else result.Error = new XmlException(string.Format("Invalid element '{0}', expecting '{1}' or '{2}'", reader.Name, objectThemeName, commonName));
                            }
                            Exception error;
                            if (result.Error == null && !TryEnsureEndElement(reader, elementName, out error)) result.Error = error;
                        }
                        // Always assigned, even when empty; TryReadValue leaves ExplicitDictionary
                        // unset when it accepts nothing.
                        result.Result.ExplicitDictionary = dictionary.AsReadOnly();
                    }
                    catch (Exception error)
                    {
                        if (result.Result != null) result.Result.Dispose();
                        result.Error = error;
                    }
                }
                else if (context.Error != null) result.Error = context.Error;
            }
            return result.Result != null && result.Error == null;
        }
        /// <summary>
        /// The root has no parent. After a successful read its key is replaced by a new GUID in "n"
        /// format (32 hex digits, no hyphens), so each deserialized collection gets a distinct key.
        /// </summary>
        private bool TryReadThemeColletion(XmlReader reader, out ParsedValueContext<MetroThemeCollection> result)
        {
            result = new ParsedValueContext<MetroThemeCollection>();
            if (reader == null) result.Error = new ArgumentNullException("reader");
            else
            {
                ParsedValueContext<MetroThemeCollection> collectionContext;
                if (TryReadValue<MetroThemeCollection, string, MetroTheme>(reader, null, new TryGetValueDelegate<XmlReader, MetroObject, ParsedValueContext<MetroTheme>>(TryReadTheme), out collectionContext))
                {
                    collectionContext.Result.KeyRaw = Guid.NewGuid().ToString("n");
                    result.Result = collectionContext.Result;
                }
                else if (collectionContext.Error != null) result.Error = collectionContext.Error;
            }
            return result.Result != null && result.Error == null;
        }
        /// <summary>
        /// Generic reader for every dictionary-shaped element. At the root the reader has not moved
        /// yet, so leading None and XML declaration nodes are skipped first. It then creates
        /// TObject, applies its attributes, and stores each accepted child under the key taken from
        /// that child's Key.
        /// </summary>
        private bool TryReadValue<TObject, TKey, TValue>(XmlReader reader, MetroObject parent, TryGetValueDelegate<XmlReader, MetroObject, ParsedValueContext<TValue>> tryReadChildValue, out ParsedValueContext<TObject> result)
            where TObject : MetroDictionaryBase<TKey, TValue>, new()
            where TValue : MetroObject
        {
            Exception error;
            result = new ParsedValueContext<TObject>();
            if (reader == null) result.Error = new ArgumentNullException("reader");
            else if (tryReadChildValue == null) result.Error = new ArgumentNullException("tryReadChildValue");
            else
            {
                while (reader.NodeType == XmlNodeType.None || reader.NodeType == XmlNodeType.XmlDeclaration) reader.Read();
                string elementName = GetElementName<TObject>();
                bool isEmptyElement;
                IEnumerable<KeyValuePair<string, string>> attributes;
                ParsedValueContext<TObject> objectContext;
                if (TryReadStartElement(reader, elementName, out isEmptyElement, parent, out attributes, out objectContext))
                {
                    result.Result = objectContext.Result;
                    SetAttributeValues(result.Result, attributes);
                    IEqualityComparer<TKey> comparer = GetComparer<TKey>();
                    var dictionary = new Dictionary<TKey, TValue>(comparer);
                    if (!isEmptyElement)
                    {
                        string childElementName = GetElementName<TValue>();
                        ParsedValueContext<TValue> childContext;
                        // Every child must use the child element name. IsStartElement throws on
                        // any other name, and this method does not catch that exception. The loop
                        // stops at the first non-element node, which must be this element's end
                        // tag.
                        while (result.Error == null && IsStartElement(reader, childElementName))
                        {
                            // A child rejected by platform or environment returns false with no
                            // error. The reader has already moved past it, so the loop goes on to
                            // the next sibling. A duplicate key under the case-insensitive
                            // comparer makes Add throw, and that is not caught here.
                            if (tryReadChildValue(reader, result.Result, out childContext))
                            {
                                TKey key = GetKeyFromValue<TKey, TValue>(childContext.Result);
                                dictionary.Add(key, childContext.Result);
                            }
                            else if (childContext.Error != null) result.Error = childContext.Error;
                        }
                        // Left unset when no child was accepted, including for an empty element.
                        if (dictionary.Count > 0) result.Result.ExplicitDictionary = dictionary.AsReadOnly();
                        if (result.Error == null && !TryEnsureEndElement(reader, elementName, out error)) result.Error = error;
                    }
                }
                else if (objectContext.Error != null) result.Error = objectContext.Error;
            }
            // Whole dictionaries use the same platform and environment filter as properties. A
            // rejected object theme or status therefore drops its entire subtree, although its
            // nodes have already been consumed.
            return result.Result != null && result.Error == null &&
                (string.IsNullOrEmpty(result.Result.Platform) || string.Equals(result.Result.Platform, MetroThemeCollection.CurrentPlatform, StringComparison.OrdinalIgnoreCase)) &&
                (string.IsNullOrEmpty(result.Result.Environment) || string.Equals(result.Result.Environment, MetroThemeCollection.CurrentEnvironment, StringComparison.OrdinalIgnoreCase));
        }

        private void WriteCommon(XmlWriter writer, MetroDictionaryBase<string, MetroProperty> value) { WriteValue(writer, value, new Action<XmlWriter, MetroProperty>(WriteProperty)); }
        private void WriteDisplayState(XmlWriter writer, MetroDisplayState value) { WriteValue(writer, value, new Action<XmlWriter, MetroProperty>(WriteProperty)); }
        private void WriteObjectStatus(XmlWriter writer, MetroObjectStatus value) { WriteValue(writer, value, new Action<XmlWriter, MetroDisplayState>(WriteDisplayState)); }
        private void WriteObjectTheme(XmlWriter writer, MetroObjectTheme value) { WriteValue(writer, value, new Action<XmlWriter, MetroObjectStatus>(WriteObjectStatus)); }
        private void WriteProperty(XmlWriter writer, MetroProperty value)
        {
            WriteStartElement(writer, value);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Names the start tag after the value's runtime type and writes only the non-empty raw
        /// attributes, in a fixed order; the caller closes the element. Platform and environment
        /// are never written.
        /// </summary>
        private void WriteStartElement(XmlWriter writer, MetroObject value)
        {
            string elementName = GetElementName(value.GetType());
            writer.WriteStartElement(elementName);
            if (!string.IsNullOrEmpty(value.KeyRaw)) writer.WriteAttributeString(ATTRIBUTE_KEY, value.KeyRaw);
            if (!string.IsNullOrEmpty(value.DefaultValueRaw)) writer.WriteAttributeString(ATTRIBUTE_DEFAULT, value.DefaultValueRaw);
            if (!string.IsNullOrEmpty(value.CopyRaw)) writer.WriteAttributeString(ATTRIBUTE_COPY, value.CopyRaw);
            if (!string.IsNullOrEmpty(value.BasedOnRaw)) writer.WriteAttributeString(ATTRIBUTE_BASED_ON, value.BasedOnRaw);
            if (!string.IsNullOrEmpty(value.ValueRaw)) writer.WriteAttributeString(ATTRIBUTE_VALUE, value.ValueRaw);
            if (!string.IsNullOrEmpty(value.AdjustmentRaw)) writer.WriteAttributeString(ATTRIBUTE_ADJUSTMENT, value.AdjustmentRaw);
            if (!string.IsNullOrEmpty(value.SupportRaw)) writer.WriteAttributeString(ATTRIBUTE_SUPPORT, value.SupportRaw);
        }
        private void WriteTheme(XmlWriter writer, MetroTheme value)
        {
            // A theme with no base, copy, default or entries is omitted entirely.
            if (!string.IsNullOrEmpty(value.BasedOnRaw) || !string.IsNullOrEmpty(value.CopyRaw) || !string.IsNullOrEmpty(value.DefaultValueRaw) ||
                (value.ExplicitDictionary != null && value.ExplicitDictionary.Count > 0) || (value.Common != null && value.Common.Count > 0))
            {
                WriteStartElement(writer, value);
                // Common is written before the object themes; the reader accepts them in any
                // order.
                if (value.Common != null) WriteCommon(writer, value.Common);
                foreach (MetroObjectTheme item in value.Values) WriteObjectTheme(writer, item);
                writer.WriteEndElement();
            }
        }
        private void WriteThemeCollection(XmlWriter writer, MetroThemeCollection value) { WriteValue(writer, value, new Action<XmlWriter, MetroTheme>(WriteTheme)); }
        /// <summary>
        /// Unlike WriteTheme, this always emits the element, even with no children or attributes.
        /// </summary>
        private void WriteValue<TKey, TValue>(XmlWriter writer, MetroDictionaryBase<TKey, TValue> value, Action<XmlWriter, TValue> writeChildValue)
                where TValue : MetroObject, new()
        {
            WriteStartElement(writer, value);
            foreach (TValue childValue in value.Values) writeChildValue(writer, childValue);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Collects attributes with lowercased local names, so any prefix is dropped and "KEY"
        /// matches "key". The reader is left on the last attribute; the Read in TryReadStartElement
        /// moves on from there.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> GetAttributes(XmlReader reader)
        {
            var result = new List<KeyValuePair<string, string>>();
            while (reader.MoveToNextAttribute()) result.Add(new KeyValuePair<string, string>(reader.LocalName.ToLowerInvariant(), reader.Value));
            return result;
        }
        /// <summary>
        /// Strings compare ordinally ignoring case, so keys "Button" and "button" collide; other
        /// key types use their default equality.
        /// </summary>
        internal static IEqualityComparer<T> GetComparer<T>() { return (typeof(T) == typeof(string)) ? (IEqualityComparer<T>)StringComparer.OrdinalIgnoreCase : EqualityComparer<T>.Default; }
        /// <summary>
        /// The key is the value's Key cast to TKey; an InvalidCastException follows if its runtime
        /// type is different. The parameter name reported is the constant "value", which matches
        /// this parameter.
        /// </summary>
        private static TKey GetKeyFromValue<TKey, TValue>([NotNull] TValue value)
            where TValue : MetroObject
        {
            if (value == null) throw new ArgumentNullException(ATTRIBUTE_VALUE);
            return (TKey)value.Key;
        }
        /// <summary>
        /// Returns true on the expected start tag and false on any non-element such as an end tag.
        /// An element with another name throws XmlException, so a stray element ends the read by
        /// exception.
        /// </summary>
        private static bool IsStartElement(XmlReader reader, string elementName)
        {
            bool result;
            if (reader.NodeType == XmlNodeType.Element)
            {
                if (reader.Name != elementName) throw new XmlException(string.Format("Invalid element '{0}', expecting '{1}'", reader.Name, elementName));
                result = true;
            }
            else result = false;
            return result;
        }
        /// <summary>
        /// Null attributes, as left by a failed start element, are ignored. Names are matched in
        /// lowercase, and any name outside the nine constants throws InvalidOperationException.
        /// </summary>
        private static void SetAttributeValues(MetroObject value, IEnumerable<KeyValuePair<string, string>> attributes)
        {
            if (attributes != null)
            {
                foreach (KeyValuePair<string, string> item in attributes)
                {
                    switch (item.Key.ToLowerInvariant())
                    {
                        case ATTRIBUTE_ADJUSTMENT: value.AdjustmentRaw = item.Value; break;
                        case ATTRIBUTE_BASED_ON: value.BasedOnRaw = item.Value; break;
                        case ATTRIBUTE_COPY: value.CopyRaw = item.Value; break;
                        case ATTRIBUTE_DEFAULT: value.DefaultValueRaw = item.Value; break;
                        case ATTRIBUTE_KEY: value.KeyRaw = item.Value; break;
                        case ATTRIBUTE_SUPPORT: value.SupportRaw = item.Value; break;
                        case ATTRIBUTE_VALUE: value.ValueRaw = item.Value; break;
                        case ATTRIBUTE_PLATFORM: value.Platform = item.Value; break;
                        case ATTRIBUTE_ENVIRONMENT: value.Environment = item.Value; break;
                        default: throw new InvalidOperationException(string.Format("Invalid attribute '{0}'", item.Key));
                    }
                }
            }
        }
        /// <summary>
        /// On success the end tag is consumed, so the reader sits on the next sibling; on failure
        /// the reader stays where it was.
        /// </summary>
        private static bool TryEnsureEndElement(XmlReader reader, string elementName, out Exception error)
        {
            if (reader.NodeType != XmlNodeType.EndElement) error = new XmlException("Invalid node type");
            else if (reader.Name != elementName) error = new XmlException(string.Format("Invalid element '{0}', expecting '{1}'", reader.Name, elementName));
            else
            {
                reader.Read();
                error = null;
            }
            return error == null;
        }
        /// <summary>
        /// isEmpty starts true so that failure paths report no content to read. On success the
        /// method creates the value and links it to its parent before attributes are applied.
        /// </summary>
        private static bool TryReadStartElement<T>(XmlReader reader, string elementName, out bool isEmpty, MetroObject parent, out IEnumerable<KeyValuePair<string, string>> attributes, out ParsedValueContext<T> result)
            where T : MetroObject, new()
        {
            result = new ParsedValueContext<T>();
            attributes = null;
            isEmpty = true;
            if (reader.NodeType != XmlNodeType.Element) result.Error = new XmlException("Invalid node type");
            else if (reader.Name != elementName) result.Error = new XmlException(string.Format("Invalid element '{0}', expecting '{1}'", reader.Name, elementName));
            else
            {
                isEmpty = reader.IsEmptyElement;
                T value = new T();
                if (parent != null) value.SetParent(parent);
                attributes = GetAttributes(reader);
                result.Result = value;
                // For a self-closing element this Read lands on the next sibling, so callers never
                // look for an end tag. If Read returns false, for example after a self-closing
                // root with nothing after it, an error is recorded while Result stays set, and
                // callers pass the error on.
                if (!reader.Read()) result.Error = new XmlException("Unexpected end of value");
            }
            return result.Result != null && result.Error == null;
        }
    }
}
