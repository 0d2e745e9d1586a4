/*
 * Routes XML serialization and deserialization for any object to one of two back ends:
 * XmlSerialization when it reports support for the runtime type, otherwise
 * TypeConverterSerialization. The Deserialize overloads first check, directly or through the
 * overload they call, whether their input holds anything; if not, they return null, default, an
 * empty sequence or leave the target untouched. Type names written to XML come from a shared,
 * lock-guarded name cache. Names read back are resolved through a table of types built on first
 * use from every cached assembly type that passes IsValidType. Timing counters shared by
 * IsValidType and that table's constructor feed debug output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Reflection;

namespace Vellalor.digiTICKET.Utilities.Xml
{
    public static partial class Serialization
    {
        /// <summary>
        /// Used as suppressEmpty by every overload that takes no flag, so changing it changes the
        /// default output of Serialize, SerializeAsText, SerializeCollection,
        /// SerializeCollectionAsText and SerializeEnumerableItems together.
        /// </summary>
        private const bool DEFAULT_SUPPRESS_EMPTY = true;

        /// <summary>
        /// Chosen by GetInvalidXmlElementException when a non-empty object name is given; {0} is
        /// the object name and {1} the element name.
        /// </summary>
        private const string INVALID_OBJECT_XML_ELEMENT_FORMAT = "{0}.SetValueFromXml() - Invalid Xml Element '{1}'";
        /// <summary>
        /// Used when no object name is given; it refers only to argument {1}, so the null object
        /// name passed alongside it is never printed.
        /// </summary>
        private const string INVALID_XML_ELEMENT_FORMAT        = "Invalid Xml Element '{1}'";

        /// <summary>
        /// Reflection writes this character before the argument count in the names of generic
        /// types, so a closed type such as Wrapper&lt;int&gt; has Name "Wrapper`1"; TryGetName
        /// checks for it to choose the encoded naming path.
        /// </summary>
        private const char GENERIC_ARGUMENT_COUNT_PREFIX = '`';

        /// <summary>
        /// Counts every IsValidType call in the process, valid or not; read only by the debug line
        /// in the NamedTypeDictionary constructor, next to the total time held in _Sw.
        /// </summary>
        private static int _Totalcount;
        /// <summary>
        /// Backing field for NamedTypes; stays null until the first call that needs the table, so
        /// the assembly-wide type scan is paid on first use rather than when Serialization is
        /// initialized.
        /// </summary>
        private static NamedTypeDictionary _NamedTypes;

        /// <summary>
        /// One instance shared by all threads and by NamedTypeDictionary.Add, so the element name
        /// used when writing a type and the key used to find it again come from the same cache.
        /// </summary>
        private static readonly SerializationNameProvider _NameProvider = new SerializationNameProvider();
        /// <summary>
        /// Accumulates time spent inside IsValidType across all calls; it is started and stopped
        /// but never reset, so the figure the NamedTypeDictionary constructor logs covers every
        /// call made so far.
        /// </summary>
        private static Stopwatch _Sw                                    = new Stopwatch();
        /// <summary>
        /// Times a single IsValidType call; it is reset at the end of each call so its reading can
        /// be compared against the 50 ms threshold for that call alone.
        /// </summary>
        private static Stopwatch _SwPer                                 = new Stopwatch();
        #region Helper Classes

        /// <summary>
        /// Maps IXmlConvertible types to the element names used in XML and caches each answer per
        /// type. Names are chosen in a fixed order: a type whose reflection name holds a generic
        /// argument count gets an encoded assembly-qualified name, other types use their first
        /// XmlAliasAttribute name, and the rest fall back to Type.Name.
        /// </summary>
        private class SerializationNameProvider
        {
            /// <summary>
            /// Keyed by Type with default equality, so Wrapper&lt;int&gt; and Wrapper&lt;string&gt;
            /// get separate entries. Entries are never removed, and every read and write of the
            /// dictionary happens under a lock on it.
            /// </summary>
            private IDictionary<Type, string> _CachedTypeNames;

            public SerializationNameProvider()
            {
                _CachedTypeNames = new Dictionary<Type, string>();
            }

            public string GetName(IXmlConvertible value)
            {
                // Checked here because value.GetType() below would otherwise fail with a
                // NullReferenceException instead of an ArgumentNullException.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Uses the runtime type, so a derived instance held through a base-class reference
                // is named after the derived type or its alias.
                var result = this.GetName(value.GetType());

                return result;
            }

            public string GetName(Type type)
            {
                if (type == null)
                {
                    throw new ArgumentNullException("type");
                }
                // These two checks repeat the conditions TryGetName applies so that a rejected
                // type gets a specific message; once both pass, the bare InvalidOperationException
                // below is reached only if the naming path itself yields null.
                if (!typeof(IXmlConvertible).IsAssignableFrom(type))
                {
                    throw new InvalidOperationException("Invalid type");
                }

                if (!type.IsInstanceType())
                {
                    throw new InvalidOperationException("Type is not creatable");
                }

                string result;

                if (!this.TryGetName(type, out result))
                {
                    throw new InvalidOperationException();
                }

                return result;
            }

            public bool TryGetName(Type value, out string result)
            {
                // Cleared first so that a false return leaves result null, including when value is
                // null or fails a check and the lock is never taken.
                result = null;
                // Unlike GetName, an unsuitable type gives false instead of an exception, which
                // lets Serialization.GetType probe any requested type without exception handling.
                if (value != null && typeof(IXmlConvertible).IsAssignableFrom(value) && value.IsInstanceType())
                {
                    // The reflection, attribute lookup and encoding below also run inside the
                    // lock, so for each type the name is computed once and later callers read it
                    // from the dictionary.
                    lock (_CachedTypeNames)
                    {
                        // On a hit, result already holds the cached name and nothing more is done.
                        if (_CachedTypeNames.TryGetValue(value, out result))
                        {
                        }
                        else
                        {
                            // HACK: types having '`' apparently causes errors, encoding to a compliant format works around the issue
                            var name = value.Name;
                            // Example: a closed type whose Name is "Wrapper`1" takes this branch
                            // and gets its simplified assembly-qualified name in encoded form;
                            // because this test comes first, any XmlAliasAttribute on a generic
                            // type is ignored.
                            if (name.Contains(GENERIC_ARGUMENT_COUNT_PREFIX))
                            {
                                // TryGetAssemblyQualifiedType decodes with the same
                                // ElementNameEncoding instance before handing the text to
                                // TypeHelper.GetType.
                                result = XmlElementNameEncoding.ElementNameEncoding.Encode(value.GetSimplifiedAssemblyQualifiedName());
                            }
                            else if (!Serialization.SerializationNameProvider.TryGetSerializationTypeNameAlias(value, out result))
                            {
                                // Neither generic nor aliased: the simple name is used, so two
                                // types with the same Name in different namespaces share one
                                // element name and NamedTypeDictionary keeps both under that key.
                                result = name;
                            }
                            // Names are cached per type for the lifetime of the process. The
                            // dictionary is locked, so concurrent first calls do not race on the write.
                            _CachedTypeNames[value] = result;
                        }
                    }
                }
                // True whenever a name was found in the cache or computed; a type that fails the
                // checks gives false with result null.
                return result != null;
            }

            /// <summary>
            /// Static and uncached: every call decodes the text and resolves the type again.
            /// </summary>
            public static bool TryGetAssemblyQualifiedType(string encodedAssemblyQualifiedName, out Type result)
            {
                result = null;
                // Only text containing the marker "_60_" is decoded; any other text, such as a
                // plain simple name or an alias, gives false without a type lookup.
                if (encodedAssemblyQualifiedName.Contains("_60_"))
                {
                    var text = XmlElementNameEncoding.ElementNameEncoding.Decode(encodedAssemblyQualifiedName);
                    // When TypeHelper.GetType returns null, result stays null and the method
                    // reports false.
                    result = TypeHelper.GetType(text);
                }
                return result != null;
            }

            private static bool TryGetSerializationTypeNameAlias(Type type, out string result)
            {

                // TryGetFirst takes the Name of the first XmlAliasAttribute found; with no such
                // attribute it returns false, and TryGetName then falls back to Type.Name.
                return
                    type.GetCustomAttributes<XmlAliasAttribute>()
                        .Select(x => x.Name)
                        .TryGetFirst(out result);
            }
        }

        private partial class NamedTypeDictionary
        {
            /// <summary>
            /// Caches answers per key of requested type, name and known types. It is created with
            /// CachedResultKeyComparer, which is what lets two separately built keys with the same
            /// content match.
            /// </summary>
            private IDictionary<CachedResultKey, Type> _CachedResults;
            /// <summary>
            /// Maps each element name produced by SerializationNameProvider to every indexed type
            /// carrying it; a list is needed because several types can share a simple name, such as
            /// two classes called Ticket in different namespaces.
            /// </summary>
            private IDictionary<string, IList<Type>> _NameToTypesDictionary;
            /// <summary>
            /// Lookup key whose fields are set once in the constructor. It implements IEquatable
            /// but does not override object.Equals or GetHashCode, so a dictionary using the
            /// default comparer would hash each key by identity and a new key with equal content
            /// would miss; the dedicated comparer provides content-based hashing.
            /// </summary>
            private class CachedResultKey : IEquatable<CachedResultKey>
            {
                /// <summary>
                /// The array is stored by reference as given, so it must not be changed after the
                /// key enters the dictionary; changing it would alter the key's equality and hash.
                /// </summary>
                public readonly Type[] KnownTypes;
                public readonly Type Type;
                public readonly string TypeName;

                public CachedResultKey(Type type, string typeName, Type[] knownTypes)
                {
                    this.Type = type;
                    this.TypeName = typeName;
                    this.KnownTypes = knownTypes;
                }

                public bool Equals(CachedResultKey other)
                {
                    // Type is compared with == and TypeName with ordinal, case-sensitive string
                    // equality, so "Ticket" and "ticket" make different keys.
                    return other != null && this.Type == other.Type && this.TypeName == other.TypeName && KnownTypesEquals(this.KnownTypes, other.KnownTypes);
                }

                /// <summary>
                /// Null and empty arrays count as the same, so a key built with null known types
                /// equals one built with new Type[0]. Otherwise both arrays must have the same
                /// length, which spares the SequentialEquals call when the counts differ, and
                /// SequentialEquals decides.
                /// </summary>
                private static bool KnownTypesEquals(Type[] knownTypes1, Type[] knownTypes2)
                {
                    bool result;

                    if (knownTypes1 == null || knownTypes1.Length == 0)
                    {
                        result = knownTypes2 == null || knownTypes2.Length == 0;
                    }
                    else if (knownTypes2 == null || knownTypes2.Length == 0)
                    {
                        result = false;
                    }
                    else if (knownTypes1.Length != knownTypes2.Length)
                    {
                        result = false;
                    }
                    else
                    {
                        result = knownTypes1.SequentialEquals(knownTypes2);
                    }

                    return result;

                }
            }

            /// <summary>
            /// Supplies content-based equality and hashing for _CachedResults. Its hash must stay
            /// consistent with CachedResultKey.Equals, so any field added to the key has to be
            /// added to both.
            /// </summary>
            private class CachedResultKeyComparer : IEqualityComparer<CachedResultKey>
            {
                #region IEqualityComparer<CachedResultKey> Members

                /// <summary>
                /// Two keys are equal when their type, name and known types are equal.
                /// </summary>
                public bool Equals(CachedResultKey x, CachedResultKey y)
                {
                    // Two null keys count as equal; a null x with a non-null y is unequal, and so
                    // is the reverse, because CachedResultKey.Equals rejects null.
                    return x == null ? y == null : x.Equals(y);
                }

                public int GetHashCode(CachedResultKey obj)
                {
                    if (obj == null)
                    {
                        // Dictionary rejects null keys before calling the comparer, so this throw
                        // fires only when the comparer is used directly.
                        throw new ArgumentNullException("obj");
                    }

                    // Mixes the three parts with XOR after multiplying the name and known-type
                    // hashes by 397. TypeName must be non-null here; GetAssignableType,
                    // Serialization.GetType and Serialization.TryGetType all reject null or empty
                    // names before calling into the table.
                    return obj.Type.GetHashCode() ^ (obj.TypeName.GetHashCode() * 397) ^ (GetHashCode(obj.KnownTypes) * 397);
                }

                /// <summary>
                /// Order-independent: each element adds its hash times 397 by XOR, so [A, B] and
                /// [B, A] hash alike even though Equals may tell them apart, and [A, A] cancels to
                /// 0, the same as null or empty. Such collisions only cost an extra Equals call.
                /// </summary>
                private static int GetHashCode(Type[] knownTypes)
                {
                    var result = 0;
                    if (knownTypes != null && knownTypes.Length > 0)
                    {
                        foreach (var type in knownTypes)
                        {
                            result ^= type.GetHashCode() * 397;
                        }
                    }
                    return result;
                }

                #endregion

            }

            /// <summary>
            /// Builds the name index eagerly: every type from AssemblyTypeCache.Default.AllTypes
            /// that passes IsValidType is added. The first use of NamedTypes therefore pays for one
            /// IsValidType call per cached type plus one name computation per valid type.
            /// </summary>
            public NamedTypeDictionary()
            {
                _NameToTypesDictionary = new Dictionary<string, IList<Type>>();
                _CachedResults         = new Dictionary<CachedResultKey, Type>(new CachedResultKeyComparer());
                // IsValidType demands an instance type that implements IXmlConvertible, the same
                // conditions GetName checks, so Add does not hit those GetName exceptions for
                // scanned types.
                foreach (var type in AssemblyTypeCache.Default.AllTypes.Where(IsValidType))
                {
                    this.Add(type);
                }

                // Logs the number of IsValidType calls and their total time so far; both counters
                // are process-wide, so the figures include any VerifyType calls made before the
                // table was built.
                DebugX.WriteLine("{0}.ctor() - x{1}, {2}ms", typeof(Serialization).FriendlyName(), Serialization._Totalcount, Serialization._Sw.ElapsedMilliseconds);
            }

            /// <summary>
            /// Shared by the constructor scan and Register. A type registered twice, or registered
            /// after the scan already found it, is kept only once because of the Contains check
            /// below.
            /// </summary>
            private void Add(Type type)
            {
                // GetName throws InvalidOperationException for types that are not IXmlConvertible
                // or not instance types, so Register passes such failures straight back to the
                // RegisterType caller.
                string key = Serialization._NameProvider.GetName(type);

                IList<Type> types;
                if (!_NameToTypesDictionary.TryGetValue(key, out types))
                {
                    types = new List<Type>();
                    _NameToTypesDictionary[key] = types;
                }
                // List.Contains is a linear search over the types sharing this name, which is
                // usually a short list.
                if (!types.Contains(type))
                {
                    types.Add(type);
                }
            }

            /// <summary>
            /// Throwing counterpart of TryGetAssignableType. Serialization.GetType calls it only
            /// for abstract or interface requests, where falling back to the requested type itself
            /// would give a type Activator cannot instantiate.
            /// </summary>
            public Type GetAssignableType(Type type, string typeName, Type[] knownTypes)
            {
                if (type == null)
                {
                    throw new ArgumentNullException("type");
                }

                // Null and empty names are both reported as ArgumentNullException here, whereas
                // Serialization.GetType uses ArgumentEmptyException for the empty case.
                if (string.IsNullOrEmpty(typeName))
                {
                    throw new ArgumentNullException("typeName");
                }

                Type result;

                // On failure the message names both sides; typeName "Dog" with type IAnimal gives
                // "Unable to locate type 'Dog' which is assignable to 'IAnimal'".
                if (!this.TryGetAssignableType(type, typeName, knownTypes, out result))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                                        "Unable to locate type '{0}' which is assignable to '{1}'",
                                                                         typeName, type.Name));
                }

                return result;
            }

            /// <summary>
            /// Lets types the constructor scan did not pick up join the index after it has been
            /// built; the same naming rules apply as for scanned types.
            /// </summary>
            public void Register(Type type)
            {
                if (type == null)
                {
                    throw new ArgumentNullException("type");
                }

                this.Add(type);
            }
        }

        #endregion Helper Classes
        #region TryParse

        /// <summary>
        /// Returns null when the input has nothing left to read. Otherwise
        /// XmlSerialization.Supports decides between the XML back end, which also receives
        /// knownTypes, and TypeConverterSerialization, which is not given knownTypes.
        /// </summary>
        public static object Deserialize([NotNull] Type objectType, [NotNull] TextReader input, params Type[] knownTypes)
        {
            if (objectType == null)
            {
                throw new ArgumentNullException("objectType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // TextReader.Peek returns -1 when no character is available, so an empty reader, or
            // one already read to its end, yields null instead of a parse error.
            return input.Peek() != -1
                       ? (XmlSerialization.Supports(objectType)
                              ? XmlSerialization.Deserialize(objectType, input, knownTypes)
                              : TypeConverterSerialization.Deserialize(objectType, input))
                       : null;

        }

        public static object Deserialize([NotNull] Type objectType, [NotNull] XmlReader input, params Type[] knownTypes)
        {
            if (objectType == null)
            {
                throw new ArgumentNullException("objectType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // XmlReader.EOF is true only once the reader has reached the end; a freshly created
            // reader that has not been read yet reports false and is passed on.
            return !input.EOF
                       ? (XmlSerialization.Supports(objectType)
                              ? XmlSerialization.Deserialize(objectType, input, knownTypes)
                              : TypeConverterSerialization.Deserialize(objectType, input))
                       : null;

        }

        public static object Deserialize([NotNull] Type objectType, [NotNull] StringBuilder input, params Type[] knownTypes)
        {
            if (objectType == null)
            {
                throw new ArgumentNullException("objectType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // Only a zero-length builder yields null; whitespace-only text still counts as content
            // and is handed to a back end.
            return input.Length > 0
                       ? (XmlSerialization.Supports(objectType)
                              ? XmlSerialization.Deserialize(objectType, input, knownTypes)
                              : TypeConverterSerialization.Deserialize(objectType, input))
                       : null;

        }

        public static object Deserialize([NotNull] Type objectType, [NotNull] Stream input, params Type[] knownTypes)
        {
            if (objectType == null)
            {
                throw new ArgumentNullException("objectType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // A non-seekable stream cannot report Length, so the || short-circuits and such a
            // stream is always passed on. A seekable stream with Length 10 and Position 10 counts
            // as empty and yields null.
            return (!input.CanSeek || input.Position < input.Length)
                       ? (XmlSerialization.Supports(objectType)
                              ? XmlSerialization.Deserialize(objectType, input, knownTypes)
                              : TypeConverterSerialization.Deserialize(objectType, input))
                       : null;

        }
        
        /// <summary>
        /// Extension form on TextReader. An empty reader gives default(T), which is null for
        /// reference types and zero or false for value types; the non-generic overload repeats the
        /// same empty check.
        /// </summary>
        public static T Deserialize<T>([NotNull] this TextReader input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // The cast is a reference conversion or an unbox; a result of another type raises
            // InvalidCastException.
            return input.Peek() != -1
                       ? (T)Serialization.Deserialize(typeof(T), input, knownTypes)
                       : default(T);

        }

        /// <summary>
        /// Unlike the TextReader form this is not an extension method, so it is called as
        /// Serialization.Deserialize&lt;T&gt;(reader).
        /// </summary>
        public static T Deserialize<T>([NotNull] XmlReader input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return !input.EOF
                       ? (T)Serialization.Deserialize(typeof(T), input, knownTypes)
                       : default(T);

        }

        /// <summary>
        /// An empty builder gives default(T); otherwise typeof(T) chooses the back end exactly as
        /// in the non-generic overload.
        /// </summary>
        public static T Deserialize<T>([NotNull] StringBuilder input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return input.Length > 0
                       ? (T)Serialization.Deserialize(typeof(T), input, knownTypes)
                       : default(T);

        }

        /// <summary>
        /// Position is compared with Length at the stream's current position, so a stream already
        /// read to its end gives default(T), not only one with no bytes at all.
        /// </summary>
        public static T Deserialize<T>([NotNull] Stream input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // Like the non-generic overload, a stream that cannot seek is always handed on to be
            // read.
            return (!input.CanSeek || input.Position < input.Length)
                       ? (T)Serialization.Deserialize(typeof(T), input, knownTypes)
                       : default(T);

        }

        /// <summary>
        /// Skips the Supports test: the given TypeConverter is always used, whatever type it
        /// produces, and an empty reader yields null without invoking it.
        /// </summary>
        public static object Deserialize([NotNull] TextReader input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            return input.Peek() != -1
                       ? TypeConverterSerialization.Deserialize(input, typeConverter)
                       : null;

        }

        /// <summary>
        /// Same rule as the TextReader form: EOF gives null, otherwise the reader and converter go
        /// to TypeConverterSerialization.
        /// </summary>
        public static object Deserialize([NotNull] XmlReader input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            return !input.EOF
                       ? TypeConverterSerialization.Deserialize(input, typeConverter)
                       : null;

        }

        public static object Deserialize([NotNull] StringBuilder input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            return input.Length > 0
                       ? TypeConverterSerialization.Deserialize(input, typeConverter)
                       : null;

        }

        /// <summary>
        /// A stream whose Position equals its Length, for example 0 of 0 bytes, yields null without
        /// reaching the converter.
        /// </summary>
        public static object Deserialize([NotNull] Stream input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            return input.Position < input.Length
                       ? TypeConverterSerialization.Deserialize(input, typeConverter)
                       : null;

        }
        
        /// <summary>
        /// Relies on the non-generic overload for the empty check and casts the object it returns
        /// to T.
        /// </summary>
        public static T Deserialize<T>([NotNull] TextReader input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            return (T)Serialization.Deserialize(input, typeConverter);

        }

        public static T Deserialize<T>([NotNull] XmlReader input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            return
                (T)Serialization.Deserialize(input, typeConverter);
        }

        public static T Deserialize<T>([NotNull] StringBuilder input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            return (T)Serialization.Deserialize(input, typeConverter);

        }

        public static T Deserialize<T>([NotNull] Stream input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            return (T)Serialization.Deserialize(input, typeConverter);

        }
        
        /// <summary>
        /// Fills an existing instance instead of creating one; knownTypes go to XmlSerialization,
        /// and there is no TypeConverter fallback because the target is already an IXmlConvertible.
        /// </summary>
        public static void Deserialize([NotNull]IXmlConvertible value, [NotNull] TextReader input, params Type[] knownTypes)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // With nothing to read, value is left exactly as passed in and no error is raised.
            if (input.Peek() != -1)
            {
                XmlSerialization.Deserialize(value, input, knownTypes);
            }
        }

        public static void Deserialize([NotNull]IXmlConvertible value, [NotNull] XmlReader input, params Type[] knownTypes)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            if (!input.EOF)
            {
                XmlSerialization.Deserialize(value, input, knownTypes);
            }
        }

        public static void Deserialize([NotNull]IXmlConvertible value, [NotNull] StringBuilder input, params Type[] knownTypes)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            if (input.Length > 0)
            {
                XmlSerialization.Deserialize(value, input, knownTypes);
            }
        }

        /// <summary>
        /// A non-seekable stream is always read; a seekable one at its end leaves value unchanged.
        /// </summary>
        public static void Deserialize([NotNull]IXmlConvertible value, [NotNull] Stream input, params Type[] knownTypes)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            if (!input.CanSeek || input.Position < input.Length)
            {
                XmlSerialization.Deserialize(value, input, knownTypes);
            }
        }
        
        #endregion
        #region DeserializeEnumerable

        /// <summary>
        /// Empty input gives Array.CreateInstance(itemType, 0), a typed empty array such as
        /// Ticket[0] for itemType Ticket, which can be cast to Ticket[] or
        /// IEnumerable&lt;Ticket&gt;.
        /// </summary>
        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] TextReader input, params Type[] knownTypes)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return input.Peek() != -1
                       ? XmlSerialization.DeserializeEnumerable(itemType, input, knownTypes)
                       : Array.CreateInstance(itemType, 0);

        }

        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] XmlReader input, params Type[] knownTypes)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return !input.EOF
                       ? XmlSerialization.DeserializeEnumerable(itemType, input, knownTypes)
                       : Array.CreateInstance(itemType, 0);

        }

        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] StringBuilder input, params Type[] knownTypes)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return input.Length > 0
                       ? XmlSerialization.DeserializeEnumerable(itemType, input, knownTypes)
                       : Array.CreateInstance(itemType, 0);

        }

        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] Stream input, params Type[] knownTypes)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // Stream form: the same CanSeek short-circuit as Deserialize, with an empty typed
            // array taking the place of null.
            return (!input.CanSeek || input.Position < input.Length)
                       ? XmlSerialization.DeserializeEnumerable(itemType, input, knownTypes)
                       : Array.CreateInstance(itemType, 0);

        }

        /// <summary>
        /// Cast&lt;T&gt; is deferred and checks each element only as it is enumerated, so a wrong
        /// item type surfaces as InvalidCastException during iteration, not at this call. Empty
        /// input gives Enumerable.Empty&lt;T&gt;() rather than an array.
        /// </summary>
        public static IEnumerable<T> DeserializeEnumerable<T>([NotNull] this TextReader input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return input.Peek() != -1
                       ? Serialization.DeserializeEnumerable(typeof(T), input, knownTypes).Cast<T>()
                       : Enumerable.Empty<T>();

        }

        /// <summary>
        /// Not an extension method, unlike the TextReader form.
        /// </summary>
        public static IEnumerable<T> DeserializeEnumerable<T>([NotNull] XmlReader input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return !input.EOF
                       ? Serialization.DeserializeEnumerable(typeof(T), input, knownTypes).Cast<T>()
                       : Enumerable.Empty<T>();

        }

        public static IEnumerable<T> DeserializeEnumerable<T>([NotNull] StringBuilder input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return input.Length > 0
                       ? Serialization.DeserializeEnumerable(typeof(T), input, knownTypes).Cast<T>()
                       : Enumerable.Empty<T>();

        }

        public static IEnumerable<T> DeserializeEnumerable<T>([NotNull] Stream input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return (!input.CanSeek || input.Position < input.Length)
                       ? Serialization.DeserializeEnumerable(typeof(T), input, knownTypes).Cast<T>()
                       : Enumerable.Empty<T>();

        }

        #endregion
        #region DeserializeEnumerableContent

        /// <summary>
        /// Same shape as DeserializeEnumerable but reads through
        /// XmlSerialization.DeserializeEnumerableContent; empty input again gives a zero-length
        /// array of itemType.
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] TextReader input, params Type[] knownTypes)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return input.Peek() != -1
                       ? XmlSerialization.DeserializeEnumerableContent(itemType, input, knownTypes)
                       : Array.CreateInstance(itemType, 0);

        }

        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] XmlReader input, params Type[] knownTypes)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return !input.EOF
                       ? XmlSerialization.DeserializeEnumerableContent(itemType, input, knownTypes)
                       : Array.CreateInstance(itemType, 0);

        }

        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] StringBuilder input, params Type[] knownTypes)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return input.Length > 0
                       ? XmlSerialization.DeserializeEnumerableContent(itemType, input, knownTypes)
                       : Array.CreateInstance(itemType, 0);

        }

        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] Stream input, params Type[] knownTypes)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return (!input.CanSeek || input.Position < input.Length)
                       ? XmlSerialization.DeserializeEnumerableContent(itemType, input, knownTypes)
                       : Array.CreateInstance(itemType, 0);

        }

        /// <summary>
        /// Untyped form: the item type passed on is IXmlConvertible itself. Empty input gives
        /// Enumerable.Empty&lt;object&gt;() here, although the overload it calls would return an
        /// empty IXmlConvertible array.
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] TextReader input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return input.Peek() != -1
                       ? DeserializeEnumerableContent(typeof(IXmlConvertible), input, knownTypes)
                       : Enumerable.Empty<object>();

        }

        public static IEnumerable DeserializeEnumerableContent([NotNull] XmlReader input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return !input.EOF
                       ? DeserializeEnumerableContent(typeof(IXmlConvertible), input, knownTypes)
                       : Enumerable.Empty<object>();

        }

        public static IEnumerable DeserializeEnumerableContent([NotNull] StringBuilder input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return input.Length > 0
                       ? DeserializeEnumerableContent(typeof(IXmlConvertible), input, knownTypes)
                       : Enumerable.Empty<object>();

        }

        public static IEnumerable DeserializeEnumerableContent([NotNull] Stream input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return (!input.CanSeek || input.Position < input.Length)
                       ? DeserializeEnumerableContent(typeof(IXmlConvertible), input, knownTypes)
                       : Enumerable.Empty<object>();

        }

        /// <summary>
        /// Casts each item to T lazily; empty input gives Enumerable.Empty&lt;T&gt;() without
        /// reaching the XML back end.
        /// </summary>
        public static IEnumerable<T> DeserializeEnumerableContent<T>([NotNull] TextReader input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return input.Peek() != -1
                       ? Serialization.DeserializeEnumerableContent(typeof(T), input, knownTypes).Cast<T>()
                       : Enumerable.Empty<T>();

        }

        public static IEnumerable<T> DeserializeEnumerableContent<T>([NotNull] XmlReader input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return !input.EOF 
                       ? Serialization.DeserializeEnumerableContent(typeof(T), input, knownTypes).Cast<T>()
                       : Enumerable.Empty<T>();

        }

        public static IEnumerable<T> DeserializeEnumerableContent<T>([NotNull] StringBuilder input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return input.Length > 0
                       ? Serialization.DeserializeEnumerableContent(typeof(T), input, knownTypes).Cast<T>()
                       : Enumerable.Empty<T>();

        }

        public static IEnumerable<T> DeserializeEnumerableContent<T>([NotNull] Stream input, params Type[] knownTypes)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return (!input.CanSeek || input.Position < input.Length)
                       ? Serialization.DeserializeEnumerableContent(typeof(T), input, knownTypes).Cast<T>()
                       : Enumerable.Empty<T>();

        }

        #endregion

        /// <summary>
        /// Builds, but does not throw, an XmlException naming the element at the reader's current
        /// node with the short message format; callers write throw
        /// Serialization.GetInvalidXmlElementException(reader).
        /// </summary>
        public static Exception GetInvalidXmlElementException([NotNull] XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            return Serialization.GetInvalidXmlElementException((string)null, reader.Name);
        }

        /// <summary>
        /// Passes a null object name, which selects INVALID_XML_ELEMENT_FORMAT.
        /// </summary>
        public static Exception GetInvalidXmlElementException(string elementName)
        {
            return Serialization.GetInvalidXmlElementException((string)null, elementName);
        }

        /// <summary>
        /// Null and empty objectName both select the short format. Example: (null, "Price") gives
        /// "Invalid Xml Element 'Price'", while ("Ticket", "Price") gives "Ticket.SetValueFromXml()
        /// - Invalid Xml Element 'Price'". Formatting uses the invariant culture.
        /// </summary>
        public static Exception GetInvalidXmlElementException(string objectName, string elementName)
        {
            return new XmlException(string.Format(CultureInfo.InvariantCulture,
                                                    (string.IsNullOrEmpty(objectName)
                                                         ? Serialization.INVALID_XML_ELEMENT_FORMAT
                                                         : Serialization.INVALID_OBJECT_XML_ELEMENT_FORMAT),
                                                        objectName, elementName));
        }

        #region IsException
        /// <summary>
        /// Unlike the StringBuilder overload, an empty stream is passed to
        /// XmlSerialization.IsException as it is.
        /// </summary>
        public static bool IsException([NotNull] Stream value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return XmlSerialization.IsException(value);
        }

        public static bool IsException([NotNull] StringBuilder value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // An empty builder is reported as no exception without calling the back end.
            return value.Length > 0 && XmlSerialization.IsException(value);
        }

        #endregion

        #region Serialize

        /// <summary>
        /// The short overloads supply DEFAULT_SUPPRESS_EMPTY, which is true, and otherwise behave
        /// like the matching suppressEmpty overload below.
        /// </summary>
        public static void Serialize(
             [NotNull]object value, [NotNull] TextWriter output)
        {
            Serialization.Serialize(value, Serialization.DEFAULT_SUPPRESS_EMPTY, output); 
        }

        public static void Serialize(
             [NotNull]object value, [NotNull] XmlWriter output)
        {
            Serialization.Serialize(value, Serialization.DEFAULT_SUPPRESS_EMPTY, output); 
        }

        public static void Serialize(
             [NotNull]object value, [NotNull] StringBuilder output)
        {
            Serialization.Serialize(value, Serialization.DEFAULT_SUPPRESS_EMPTY, output); 
        }

        public static void Serialize(
             [NotNull]object value, [NotNull] Stream output)
        {
            Serialization.Serialize(value, Serialization.DEFAULT_SUPPRESS_EMPTY, output); 
        }

        /// <summary>
        /// Dispatch rule shared by the TextWriter, XmlWriter and StringBuilder overloads. If
        /// XmlSerialization supports the runtime type, the value must be an IXmlConvertible or an
        /// Exception, and any other supported type raises InvalidOperationException. Unsupported
        /// types go to TypeConverterSerialization, which is not given suppressEmpty.
        /// </summary>
        public static void Serialize(
             [NotNull]object value, bool suppressEmpty, [NotNull] TextWriter output)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            // The runtime type decides, not the static one: a Ticket passed as object still takes
            // the XML path.
            var type = value.GetType();
            if (XmlSerialization.Supports(type))
            {
                // IXmlConvertible is tested before Exception, so an exception class that also
                // implements IXmlConvertible is written through its own conversion.
                var content = value as IXmlConvertible;
                if (content != null)
                {
                    XmlSerialization.Serialize(content, suppressEmpty, output);
                }
                else
                {
                    var exception = value as Exception;
                    if (exception != null)
                    {
                        XmlSerialization.Serialize(exception, suppressEmpty, output);
                    }
                    else
                    {

                        // Reached only when Supports accepts a type that is neither
                        // IXmlConvertible nor Exception; the exception carries no message.
                        throw new InvalidOperationException();
                    }
                }
            }
            else
            {
                TypeConverterSerialization.Serialize(value, output);
            }

        }

        /// <summary>
        /// Same dispatch as the TextWriter overload, writing into an XmlWriter owned by the caller.
        /// </summary>
        public static void Serialize(
             [NotNull]object value, bool suppressEmpty, [NotNull] XmlWriter output)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            var type = value.GetType();
            if (XmlSerialization.Supports(type))
            {
                var content = value as IXmlConvertible;
                if (content != null)
                {
                    XmlSerialization.Serialize(content, suppressEmpty, output);
                }
                else
                {
                    var exception = value as Exception;
                    if (exception != null)
                    {
                        XmlSerialization.Serialize(exception, suppressEmpty, output);
                    }
                    else
                    {

                        throw new InvalidOperationException();
                    }
                }
            }
            else
            {
                TypeConverterSerialization.Serialize(value, output);
            }

        }

        /// <summary>
        /// Same dispatch as the TextWriter overload, with the builder handed to whichever back end
        /// is chosen.
        /// </summary>
        public static void Serialize(
             [NotNull]object value, bool suppressEmpty, [NotNull] StringBuilder output)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            var type = value.GetType();
            if (XmlSerialization.Supports(type))
            {
                var content = value as IXmlConvertible;
                if (content != null)
                {
                    XmlSerialization.Serialize(content, suppressEmpty, output);
                }
                else
                {
                    var exception = value as Exception;
                    if (exception != null)
                    {
                        XmlSerialization.Serialize(exception, suppressEmpty, output);
                    }
                    else
                    {

                        throw new InvalidOperationException();
                    }
                }
            }
            else
            {
                TypeConverterSerialization.Serialize(value, output);
            }

        }

        /// <summary>
        /// The only Serialize overload that does not dispatch on its own. It wraps the stream in a
        /// SafeStreamWriter using digiTICKETEncoding.Default and reuses the TextWriter overload, so
        /// stream output always takes that encoding.
        /// </summary>
        public static void Serialize(
             [NotNull]object value, bool suppressEmpty, [NotNull] Stream output)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            // The writer lives only for this call. Serialize(object) seeks the same stream after
            // this returns, so disposing the writer must leave the stream usable.
            using (var writer = new SafeStreamWriter(output, digiTICKETEncoding.Default, true))
            {
                Serialization.Serialize(value, suppressEmpty, writer);
            }

        }


        /// <summary>
        /// Serializes the specified value to a stream, caller is responsible for cleaning up returned value
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Stream</returns>
        /// <exception cref="InvalidOperationException" />
        /// <exception cref="IOException" />
        /// <exception cref="Exception" />
        public static Stream Serialize(
             [NotNull]object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The stream comes from TemporaryStreamProvider and belongs to the caller once
            // returned; on any failure it is disposed here before the exception is rethrown.
            var stream = new TemporaryStreamProvider().GetItem();
            try
            {

                Serialization.Serialize(value, stream);

                // Rewinds so the caller can read the output from the start without seeking first.
                stream.Seek(0, SeekOrigin.Begin);
            }
            catch
            {
                stream.Dispose();
                // throw; rethrows the same exception with its original stack trace.
                throw;
            }
    
            return stream;
        }

        public static StringBuilder SerializeAsText(
             [NotNull] object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return Serialization.SerializeAsText(value, Serialization.DEFAULT_SUPPRESS_EMPTY);
        }

        /// <summary>
        /// Writes through a StringWriter over a new builder and returns that builder; disposing the
        /// StringWriter does not clear the builder, so the text survives the using block.
        /// </summary>
        public static StringBuilder SerializeAsText(
             [NotNull] object value, bool suppressEmpty)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var buffer = new StringBuilder();
            using (var writer = new StringWriter(buffer))
            {
                Serialization.Serialize(value, suppressEmpty, writer);
            }
            return buffer;
        } 

        #region SerializeCollection

        /// <summary>
        /// The named-root forms pass rootName to XmlSerialization without a check, so a null
        /// rootName is accepted here and its effect is decided there.
        /// </summary>
        public static void SerializeCollection<T>(string rootName,
                                                    [NotNull] IEnumerable<T> collection, [NotNull] TextWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(rootName, collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>(string rootName,
                                                    [NotNull] IEnumerable<T> collection, [NotNull] XmlWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(rootName, collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>(string rootName,
                                                    [NotNull] IEnumerable<T> collection, [NotNull] StringBuilder output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(rootName, collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>(string rootName,
                                                    [NotNull] IEnumerable<T> collection, [NotNull] Stream output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(rootName, collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }


        public static void SerializeCollection<T>(string rootName,
                                                    [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] TextWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(rootName, collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>(string rootName,
                                                    [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] XmlWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(rootName, collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>(string rootName,
                                                    [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] StringBuilder output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(rootName, collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>(string rootName,
                                                    [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] Stream output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(rootName, collection, suppressEmpty, output);
        }


        /// <summary>
        /// Forms without rootName call the XmlSerialization overload that takes none, so
        /// XmlSerialization alone decides what root element is written.
        /// </summary>
        public static void SerializeCollection<T>(
             [NotNull] IEnumerable<T> collection, [NotNull] TextWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>(
             [NotNull] IEnumerable<T> collection, [NotNull] XmlWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>(
             [NotNull] IEnumerable<T> collection, [NotNull] StringBuilder output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>(
             [NotNull] IEnumerable<T> collection, [NotNull] Stream output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }


        public static void SerializeCollection<T>(
             [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] TextWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>(
             [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] XmlWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>(
             [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] StringBuilder output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>(
             [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] Stream output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeCollection(collection, suppressEmpty, output);
        }

        /// <summary>
        /// Serializes the collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection">The collection.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationException" />
        /// <exception cref="IOException" />
        /// <exception cref="Exception" />
        public static Stream SerializeCollection<T>(
             [NotNull] IEnumerable<T> collection) where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            // Returns a temporary stream owned by the caller, as Serialize(object) does, and
            // disposes it itself only when serializing fails.
            var stream = new TemporaryStreamProvider().GetItem();
            
            try
            {
                IEnumerable<T> any;
                // When TryGetAny returns false, nothing is written and the stream is returned
                // without a rewind. When it returns true, the sequence it hands back, not the
                // original collection, is what gets serialized.
                if (collection.TryGetAny(out any))
                {
                    // The writer is created only when there is something to write, and it is
                    // disposed before the rewind, so the rewind happens after the writer is done
                    // with the stream.
                    using (var writer = new SafeStreamWriter(stream, digiTICKETEncoding.Default, true))
                    {
                        XmlSerialization.SerializeCollection(any, Serialization.DEFAULT_SUPPRESS_EMPTY, writer);
                    }

                    stream.Seek(0, SeekOrigin.Begin);
                }
            }
            catch
            {
                stream.Dispose();
                throw;
            }

            return stream;
        }

        public static StringBuilder SerializeCollectionAsText<T>(
            [NotNull] IEnumerable<T> collection) where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            // When TryGetAny reports false, the empty builder is returned, so callers always get a
            // non-null result.
            var text = new StringBuilder();
            IEnumerable<T> any;
            if (collection.TryGetAny(out any))
            {
                using (var writer = new StringWriter(text))
                {
                    XmlSerialization.SerializeCollection(any, Serialization.DEFAULT_SUPPRESS_EMPTY, writer);
                }
            }

            return text;
        }

        /// <summary>
        /// Same as the overload above, with rootName passed on to XmlSerialization.
        /// </summary>
        public static StringBuilder SerializeCollectionAsText<T>(string rootName,
            [NotNull] IEnumerable<T> collection) where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            var text = new StringBuilder();
            IEnumerable<T> any;
            if (collection.TryGetAny(out any))
            {
                using (var writer = new StringWriter(text))
                {
                    XmlSerialization.SerializeCollection(rootName, any, Serialization.DEFAULT_SUPPRESS_EMPTY, writer);
                }
            }

            return text;
        }

        #endregion

        #region SerializeEnumerableItems

        /// <summary>
        /// Thin wrappers over XmlSerialization.SerializeEnumerableItems: each checks its arguments
        /// and supplies DEFAULT_SUPPRESS_EMPTY where no flag is given. Unlike SerializeCollection,
        /// no overload takes a rootName.
        /// </summary>
        public static void SerializeEnumerableItems<T>(
             [NotNull] IEnumerable<T> collection, [NotNull] TextWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeEnumerableItems(collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeEnumerableItems<T>(
             [NotNull] IEnumerable<T> collection, [NotNull] XmlWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeEnumerableItems(collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeEnumerableItems<T>(
             [NotNull] IEnumerable<T> collection, [NotNull] StringBuilder output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeEnumerableItems(collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeEnumerableItems<T>(
             [NotNull] IEnumerable<T> collection, [NotNull] Stream output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeEnumerableItems(collection, Serialization.DEFAULT_SUPPRESS_EMPTY, output);
        }


        public static void SerializeEnumerableItems<T>(
             [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] TextWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeEnumerableItems(collection, suppressEmpty, output);
        }

        public static void SerializeEnumerableItems<T>(
             [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] XmlWriter output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeEnumerableItems(collection, suppressEmpty, output);
        }

        public static void SerializeEnumerableItems<T>(
             [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] StringBuilder output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeEnumerableItems(collection, suppressEmpty, output);
        }

        public static void SerializeEnumerableItems<T>(
             [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] Stream output)
                                                        where T : IXmlConvertible
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            XmlSerialization.SerializeEnumerableItems(collection, suppressEmpty, output);
        }

        #endregion

        #endregion
        #region Serialization Registration

        /// <summary>
        /// Initializes the Serialization Helper. This is a must.
        /// </summary>
        public static void Initialize()
        {
            // Only sets the flag; the named-type table is still built lazily by NamedTypes on
            // first use, not here.
            Serialization.IsInitialized = true;
        }

        /// <summary>
        /// Written only by Initialize; the private setter keeps other code from clearing it.
        /// </summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Decides which types join the name index and which CreateObject accepts: an instance type
        /// that is not an open generic definition and implements IXmlConvertible. For a class
        /// Wrapper&lt;T&gt; implementing IXmlConvertible, typeof(Wrapper&lt;&gt;) is rejected,
        /// while typeof(Wrapper&lt;int&gt;) passes if it is an instance type.
        /// </summary>
        internal static bool IsValidType(Type type)
        {
            // _Sw keeps accumulating across calls while _SwPer is reset below, which gives both a
            // running total and a per-call time.
            Serialization._Sw.Start();
            Serialization._SwPer.Start();

            var result =
                (type.IsInstanceType() &&
                    !type.IsGenericTypeDefinition &&
                    typeof(IXmlConvertible).IsAssignableFrom(type));
            Serialization._Sw.Stop();
            Serialization._SwPer.Stop();
            // Any single check slower than 50 ms is logged with the type's full name and its own
            // elapsed time.
            if (Serialization._SwPer.ElapsedMilliseconds > 50)
            {
                DebugX.WriteLine("{0}.IsValidType({1}) - Slow {2}ms", typeof(Serialization).FriendlyName(), type.FullName, Serialization._SwPer.ElapsedMilliseconds);
            }
            Serialization._SwPer.Reset();

            // Counts the call whatever the result; the count appears in the NamedTypeDictionary
            // constructor's log line.
            Serialization._Totalcount++;
            return result;
        }

        /// <summary>
        /// Throws instead of returning false; the message uses the simple Name, so an open
        /// definition Wrapper&lt;&gt; is reported as "Type 'Wrapper`1' is not valid".
        /// </summary>
        internal static void VerifyType(Type type)
        {
            if (!IsValidType(type))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                                    "Type '{0}' is not valid", type.Name));
            }
        }

        /// <summary>
        /// Creates the table on first access and returns the same instance afterwards, which is
        /// also the instance RegisterType adds to.
        /// </summary>
        private static NamedTypeDictionary NamedTypes
        {
            get
            {
                if (_NamedTypes == null)
                {
                    _NamedTypes = new NamedTypeDictionary();
                }
                return _NamedTypes;
            }
        }

        /// <summary>
        /// VerifyType runs first, so non-instance types, open generic definitions and
        /// non-IXmlConvertible types fail with InvalidOperationException before any construction is
        /// attempted.
        /// </summary>
        public static IXmlConvertible CreateObject([NotNull] Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            VerifyType(type);

            IXmlConvertible result;

            try
            {
                // Activator.CreateInstance(Type) needs a public parameterless constructor; without
                // one it throws MissingMethodException, and an exception thrown by the constructor
                // arrives wrapped in TargetInvocationException.
                result = CreateInstance(type) as IXmlConvertible;
                // IsValidType has already required IXmlConvertible, so this guard covers
                // CreateInstance returning null or an object that is not IXmlConvertible.
                if (result == null)
                {
                    throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                                                                        "CreateObject '{0}'",
                                                                            type.Name));
                }
            }
            catch (Exception ex)
            {
                // Each failure inside the try, including the InvalidOperationException above, goes
                // to ExceptionHandler.Handle and is then rethrown unchanged. A failure from
                // VerifyType happens before the try and does not reach the handler.
                ExceptionHandler.Handle(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Creates the instance. (Allows us to change instantiation use if needed.)
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private static object CreateInstance([NotNull] Type type)
        {
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// Extension on Type and strict counterpart of the TryGetName probe used by GetType:
        /// GetName throws InvalidOperationException for types that are not IXmlConvertible or not
        /// instance types.
        /// </summary>
        public static string GetTypeName([NotNull] this Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            return Serialization._NameProvider.GetName(type);
        }

        /// <summary>
        /// Names the runtime type of the instance, so a derived object is named after its own class
        /// or alias.
        /// </summary>
        public static string GetTypeName([NotNull] this IXmlConvertible instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            return Serialization._NameProvider.GetName(instance);
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="knownTypes">The known types.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public static Type GetType<T>(
            [NotNull] string typeName, [CanBeNull] params Type[] knownTypes) where T : IXmlConvertible
        {
            // knownTypes may be null; the checks and fallbacks are those of the internal GetType
            // below.
            return Serialization.GetType(typeof(T), typeName, knownTypes);
        }

        /// <summary>
        /// Extension on string; a null or empty typeName gives false with result null instead of an
        /// exception.
        /// </summary>
        public static bool TryGetType<T>([CanBeNull] this string typeName, [CanBeNull] Type[] knownTypes,
                                            out Type result) where T : IXmlConvertible
        {
            return Serialization.TryGetType(typeof(T), typeName, knownTypes, out result);
        }

        public static bool TryGetType([CanBeNull] Type type, [CanBeNull] string typeName, [CanBeNull] Type[] knownTypes,
                                        out Type result)
        {
            result = null;
            // Conditions are checked left to right, so NamedTypes, and with it the type scan on
            // first use, is touched only for a non-empty name and an IXmlConvertible target type.
            // Unlike GetType, the answer is whatever TryGetAssignableType reports, with no
            // fallback to type itself.
            return type != null && !string.IsNullOrEmpty(typeName) && typeof(IXmlConvertible).IsAssignableFrom(type) && Serialization.NamedTypes.TryGetAssignableType(type, typeName, knownTypes, out result);
        }

        internal static Type GetType(
                [NotNull] Type type, [NotNull] string typeName, [CanBeNull] Type[] knownTypes)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (typeName == null)
            {
                throw new ArgumentNullException("typeName");

            }
            
            // Null and empty names are reported with different exception types:
            // ArgumentNullException above and ArgumentEmptyException here.
            if (typeName == string.Empty)
            {
                throw new ArgumentEmptyException("typeName");
            }

            // Worked case for a concrete Customer with no alias: typeName "Customer" returns
            // Customer at once. "GoldCustomer" returns GoldCustomer if TryGetAssignableType finds
            // it for that name, and an unmatched name returns Customer. For an interface IAnimal,
            // an unmatched name throws from GetAssignableType instead.
            string name;

            // Returns the requested type itself when its own serialized name already matches
            // typeName, so the named-type table is only built and searched when a subtype or alias
            // has to be resolved; an element named after its property (e.g. Parent holding a
            // Person) names no type, and is read as the requested type when that can be created.
            Type found;
            return (_NameProvider.TryGetName(type, out name) && name == typeName)
                ? type
                : Serialization.NamedTypes.TryGetAssignableType(type, typeName, knownTypes, out found) ? found
                : type.IsAbstract || type.IsInterface ? Serialization.NamedTypes.GetAssignableType(type, typeName, knownTypes) : type;
        }

        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="Exception"></exception>
        public static void RegisterType([NotNull] Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Registration goes through NamedTypes, so the first RegisterType call also triggers
            // the full type scan before the type is added.
            Serialization.NamedTypes.Register(type);

            // The debug line is written only for public types; registration has already happened
            // either way.
            if (type.IsPublic)
            {
                DebugX.WriteLine("{0}.RegisterType({1}) - no longer needed",
                                  typeof(Serialization).FriendlyName(), type.Name);
            }

        }

        /// <summary>
        /// Generic form; the constraint limits T to IXmlConvertible types, but Add still rejects
        /// types that are not instance types.
        /// </summary>
        public static void RegisterType<T>() where T : IXmlConvertible
        {
            RegisterType(typeof(T));
        }

        /// <summary>
        /// A call with one Type binds to the single-type overload, not this one. Types are
        /// registered in array order, so a null element throws after the earlier ones have already
        /// been registered.
        /// </summary>
        public static void RegisterType([NotNull] params Type[] types)
        {
            if (types == null)
            {
                throw new ArgumentNullException("types");
            }

            foreach (var type in types)
            {
                RegisterType(type);
            }
        }
        #endregion
    }
}
