/*
 * Stores a reflected member's declaring type, member kind, name and reflected type as properties
 * and round-trips them through XML. The MemberInfo constructor copies the four values, and the
 * parameterless one leaves them unset for reading to fill. Reading sends each child element to
 * SetValueFromXml by name, and WriteXml writes the same four elements. Subclasses override both
 * virtual methods to add their own elements.
 */
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Xml;
using System;
using System.Reflection;
using System.Xml;

namespace Vellalor.digiTICKET.Utilities.Reflection
{
    public abstract class MemberInfoDescriptor : IXmlConvertible
    {
        private const String DECLARING_TYPE = "DeclaringType";
        private const String MEMBER_TYPE = "MemberType";
        private const String NAME = "Name";
        private const String REFLECTED_TYPE = "ReflectedType";

        public Type DeclaringType { get; private set; }

        public MemberTypes MemberType { get; private set; }

        public String Name { get; private set; }

        public Type ReflectedType { get; private set; }

        protected MemberInfoDescriptor()
        {
        }

        /// <summary>
        /// memberInfo is read without a null check, so it must not be null.
        /// </summary>
        protected MemberInfoDescriptor(MemberInfo memberInfo)
        {
            DeclaringType = memberInfo.DeclaringType;
            MemberType = memberInfo.MemberType;
            Name = memberInfo.Name;
            ReflectedType = memberInfo.ReflectedType;
        }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        /// <summary>
        /// Runs once for each child element, and any name not handled here throws. An override
        /// should read its own element names and pass all others to this base method.
        /// </summary>
        protected virtual void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case DECLARING_TYPE:
                    DeclaringType = reader.ReadElementContentAs<Type>(TypeTypeConverter.DefaultAssemblyQualified);
                    break;

                case MEMBER_TYPE:
                    MemberType = reader.ReadElementContentAsEnum<MemberTypes>();
                    break;

                case NAME:
                    Name = reader.ReadElementContentAsString();
                    break;

                case REFLECTED_TYPE:
                    ReflectedType = reader.ReadElementContentAs<Type>(TypeTypeConverter.DefaultAssemblyQualified);
                    break;

                default:
                    throw reader.CreateUnexpectedElementException();
            }
        }

        protected virtual void WriteXml(XmlWriter writer)
        {
            // These element names match the cases in SetValueFromXml, and both type elements use
            // the same assembly-qualified converter so that reading can resolve them.
            writer.AddItem(DECLARING_TYPE, DeclaringType, TypeTypeConverter.DefaultAssemblyQualified);
            writer.AddItem(MEMBER_TYPE, MemberType);
            writer.AddItem(NAME, Name);
            writer.AddItem(REFLECTED_TYPE, ReflectedType, TypeTypeConverter.DefaultAssemblyQualified);
        }
    }
}
