/*
 * Carries the result of a change check for one database object type: when it was checked, whether
 * updates exist, and the keys of removed objects. The type and its serialized name are derived
 * lazily from each other through Serialization, so at least one of them must be set before either
 * is read. The class converts to and from XML, storing the removed keys as a single comma-joined
 * element.
 */
#region Namespace Imports

using System;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

#endregion

namespace Vellalor.digiTICKET.Data.DataObjects
{
    public sealed class ChangeSet : IChangeSet, IXmlConvertible
    {
        #region Fields

        private const string CHECKED_TIME = "CheckedTime";
        private const string HAS_UPDATES = "HasUpdates";
        private const string REMOVES = "Removes";
        private const string TYPE_NAME = "TypeName";

        private Type _ObjectType;

        private string _TypeName;

        #endregion

        #region Properties

        public DateTime CheckedTime { get; set; }

        public bool HasUpdates { get; set; }

        /// <summary>
        /// The two values are cached independently: setting one does not clear the other.
        /// </summary>
        public Type ObjectType
        {
            get
            {
                EnsureObjectType();
                return _ObjectType;
            }
            set { _ObjectType = value; }
        }

        public System.Collections.Generic.IReadOnlyCollection<string> Removes { get; private set; }


        public string TypeName
        {
            get
            {
                EnsureTypeName();
                return _TypeName;
            }
            set { _TypeName = value; }
        }

        #endregion

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            // Reading stores only the type name; ObjectType is resolved from it on first access.
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            // Reading TypeName here throws InvalidOperationException if neither the type nor its
            // name was set.
            writer.AddItem(TYPE_NAME, TypeName);
            writer.AddItem(CHECKED_TIME, CheckedTime);
            writer.AddItem(HAS_UPDATES, HasUpdates);

            // A null or empty Removes writes no element, so after a round trip Removes stays null
            // rather than empty.
            if (Removes != null && Removes.Count > 0)
            {
                writer.AddItem(REMOVES, String.Join(",", Removes));
            }
        }

        private void EnsureObjectType()
        {
            if (_ObjectType == null)
            {
                if (_TypeName == null)
                    throw new InvalidOperationException("Object type name not set");

                _ObjectType = Serialization.GetType<IDatabaseObject>(_TypeName);

            }
        }

        private void EnsureTypeName()
        {
            if (_TypeName == null)
            {
                if (_ObjectType == null)
                    throw new InvalidOperationException("Object type not set");

                _TypeName = Serialization.GetTypeName(_ObjectType);
            }
        }

        private void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case TYPE_NAME: _TypeName = reader.ReadElementContentAsString(); break;
                case CHECKED_TIME: CheckedTime = reader.ReadElementContentAsDateTime(); break;
                case HAS_UPDATES: HasUpdates = reader.ReadElementContentAsBool(); break;
                // The comma-joined list is split back into separate keys.
                case REMOVES: Removes = reader.ReadElementContentAsString().Split(',').AsReadOnlyCollection(); break;
                // Any unknown element fails the whole read.
                default: throw reader.CreateUnexpectedElementException();
            }
        }
    }
}
