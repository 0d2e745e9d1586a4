using System;
using System.Reflection;
using System.Xml;

using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Utilities.Reflection
{
    /// <summary>
    /// An instance of this class holds the information about a <see cref="ParameterInfo"/> instance.
    /// </summary>
    public class ParameterInfoDescriptor : IXmlConvertible, IEquatable<ParameterInfoDescriptor>
    {
        private const string ATTRIBUTES = "Attributes";

        private const string NAME = "Name";

        private const string PARAMETER_TYPE = "ParameterType";

        private const string POSITION = "Position";

        /// <summary>
        /// This holds the raw flag set. The Is* properties below each test a single bit of it.
        /// </summary>
        public ParameterAttributes Attributes { get; private set; }
        // Summary:
        //     Gets a value indicating whether the parameter is a Microsoft intermediate
        //     language (MSIL) input parameter.
        //
        // Returns:
        //     true if the parameter is an input parameter; otherwise, false.
        public bool IsIn
        {
            get
            {
                return ((this.Attributes & ParameterAttributes.In) != ((ParameterAttributes)0));
            }
        }
        // Summary:
        //     Gets a value indicating whether a parameter is an input locale identifier
        //     (lcid).
        //
        // Returns:
        //      true if the parameter is an input parameter; otherwise, false.
        public bool IsLcid
        {
            get
            {
                return ((this.Attributes & ParameterAttributes.Lcid) != ((ParameterAttributes)0));
            }
        }
        // Summary:
        //     Gets a value indicating whether the parameter is optional.
        //
        // Returns:
        //     true if the parameter is optional; otherwise, false.
        public bool IsOptional
        {
            get
            {
                return ((this.Attributes & ParameterAttributes.Optional) != ((ParameterAttributes)0));
            }
        }
        // Summary:
        //     Gets a value indicating whether the parameter is a Microsoft intermediate
        //     language (MSIL) output parameter.
        //
        // Returns:
        //     true if the parameter is an output parameter; otherwise, false.
        public bool IsOut
        {
            get
            {
                return ((this.Attributes & ParameterAttributes.Out) != ((ParameterAttributes)0));
            }
        }
        // Summary:
        //     Gets a value indicating whether the return type of a parameter is a return
        //     type.
        //
        // Returns:
        //     true if the parameter is a return type; otherwise, false.
        public bool IsRetval
        {
            get
            {
                return ((this.Attributes & ParameterAttributes.Retval) != ((ParameterAttributes)0));
            }
        }

        public virtual string Name { get; private set; }

        public virtual Type ParameterType { get; private set; }

        public virtual int Position { get; private set; }

        public ParameterInfoDescriptor()
        { }

        public ParameterInfoDescriptor(ParameterInfo parameterInfo)
        {
            this.Attributes = parameterInfo.Attributes;
            ParameterType = parameterInfo.ParameterType;
            Name = parameterInfo.Name;
            Position = parameterInfo.Position;
        }

        /// <summary>
        /// Types are compared by reference, which is fine for runtime Type instances. Equals is not
        /// overridden from object and GetHashCode is not provided, so hashed collections still use
        /// reference identity.
        /// </summary>
        public bool Equals(ParameterInfoDescriptor other)
        {
            return other != null && other.Attributes == this.Attributes && other.Name == Name &&
                other.ParameterType == ParameterType && other.Position == Position;
        }

        /// <summary>
        /// This is implemented explicitly, so it can only be called through the interface. The
        /// members are set again from the XML.
        /// </summary>
        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(SetValueFromXml);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.AddItem(ATTRIBUTES, this.Attributes);
            // The type is written assembly-qualified, so reading it back needs the same assembly
            // to be loadable.
            writer.AddItem(PARAMETER_TYPE, ParameterType, TypeTypeConverter.DefaultAssemblyQualified);
            writer.AddItem(NAME, Name);
            writer.AddItem(POSITION, Position);
        }

        /// <summary>
        /// This is called once per child element. Any element name other than the four written by
        /// WriteXml is rejected.
        /// </summary>
        private void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case ATTRIBUTES:
                    this.Attributes = reader.ReadElementContentAsEnum<ParameterAttributes>();
                    break;
                case PARAMETER_TYPE:
                    ParameterType = reader.ReadElementContentAs<Type>(TypeTypeConverter.DefaultAssemblyQualified);
                    break;
                case NAME:
                    Name = reader.ReadElementContentAsString();
                    break;
                case POSITION:
                    Position = reader.ReadElementContentAsInt();
                    break;
                default:
                    throw reader.CreateUnexpectedElementException();
            }
        }
    }
}
