/*
 * Names a binary formatter type by string so one can be created on demand. The Type constructor
 * stores the assembly-qualified name, while the string constructor stores the name as given.
 * CreateInstance resolves the name with Type.GetType, throws InvalidOperationException when no
 * type is found, and creates an instance as IBinaryTypeFormatter.
 */
using System;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{

    /// <summary>
    /// Encapsulates an <see cref="IBinaryTypeFormatter"/>.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class BinaryTypeFormatterAttribute : Attribute
    {
        public string FormatterTypeName { get; private set; }

        /// <summary>
        /// No check here: the name must be one Type.GetType can resolve, so a type outside this
        /// assembly and the core library needs its assembly-qualified name.
        /// </summary>
        public BinaryTypeFormatterAttribute(string typeName)
        {
            this.FormatterTypeName = typeName;
        }
        public BinaryTypeFormatterAttribute(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            this.FormatterTypeName = type.AssemblyQualifiedName;
        }

        internal IBinaryTypeFormatter CreateInstance()
        {
            // Type.GetType returns null for an unknown name instead of throwing, hence the
            // explicit check; a null name makes it throw ArgumentNullException instead.
            Type type = Type.GetType(this.FormatterTypeName);
            if (type == null)
                throw new InvalidOperationException(
                      string.Format(CultureInfo.InvariantCulture, "Unable locate binary formatter converter from '{0}'", this.FormatterTypeName));

            return type.CreateInstance<IBinaryTypeFormatter>();
        }
    }
}
