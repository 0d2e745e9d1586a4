/*
 * Converts between a Type and its name. When writing, the name is assembly-qualified, the full
 * name, or, for NamespaceChecked, the full name only if Type.GetType resolves it and otherwise the
 * assembly-qualified name. When reading, Type.GetType is tried first, then the types in
 * AssemblyTypeCache are searched for a FullName match using the configured case rule. The two
 * shared instances are case-sensitive, and Default is the namespace-qualified one.
 */
namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using Vellalor.digiTICKET.Utilities.Reflection;

    public class TypeTypeConverter : CustomTypeConverter<Type>
    {
        static TypeTypeConverter _DefaultAssemblyQualified = new TypeTypeConverter(TypeQualifiedNameType.Assembly, false);
        static TypeTypeConverter _DefaultNamespaceQualified = new TypeTypeConverter(TypeQualifiedNameType.Namespace, false);

        private readonly bool _IgnoreCase;
        /// <summary>
        /// Ordinal comparison, case-insensitive or not to match _IgnoreCase; used only when
        /// searching the type cache.
        /// </summary>
        private StringComparison _StringComparison;
        private readonly TypeQualifiedNameType _TypeQualifiedNameType;

        public TypeTypeConverter(TypeQualifiedNameType typeQualifiedNameType, bool ignoreCase)
        {

            _TypeQualifiedNameType = typeQualifiedNameType;
            _IgnoreCase = ignoreCase;
            _StringComparison = ignoreCase
                ? StringComparison.OrdinalIgnoreCase
                : StringComparison.Ordinal;
        }

        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Type value, out string result)
        {
            if (value == null)
            {
                result = null;
                return false;
            }
            switch (_TypeQualifiedNameType)
            {
                case TypeQualifiedNameType.Assembly: result = value.AssemblyQualifiedName;
                    break;
                case TypeQualifiedNameType.Namespace: result = value.FullName;
                    break;
                // Type.GetType finds a bare full name only in the calling assembly or the core
                // library. Types found elsewhere get their assembly-qualified name so they can
                // still be read back.
                case TypeQualifiedNameType.NamespaceChecked:
                    var fullName = value.FullName;
                    if (string.IsNullOrEmpty(fullName))
                    {
                        throw new InvalidOperationException("Type name is empty");
                    }
                    var type = System.Type.GetType(fullName, false, false);
                    result = type != null ? fullName : value.AssemblyQualifiedName;
                    break;
                // Any other enum value throws.
                default: throw new InvalidOperationException();
            }
            // FullName and AssemblyQualifiedName can be null, e.g. for a generic type parameter,
            // and then false is returned.
            return result != null;
        }
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Type result)
        {
            // Assembly-qualified names are resolved by Type.GetType. Otherwise the first cached
            // type whose FullName matches is used, so when two assemblies hold the same full name,
            // the first one in the cache wins.
            result = Type.GetType(value, false, _IgnoreCase)
                ?? AssemblyTypeCache.Default.AllTypes.FirstOrDefault(x => string.Equals(x.FullName, value, _StringComparison));
            return result != null;
        }

        /// <summary>
        /// Default returns the same instance as DefaultNamespaceQualified.
        /// </summary>
        public static TypeTypeConverter Default { get { return _DefaultNamespaceQualified; } }
        public static TypeTypeConverter DefaultAssemblyQualified { get { return _DefaultAssemblyQualified; } }
        public static TypeTypeConverter DefaultNamespaceQualified { get { return _DefaultNamespaceQualified; } }
    }
}
