/*
 * Holds an imported item that is identified by an integer Key. The key serves as the primary key
 * for database mapping and round-trips through XML as a "Key" element. ImportedItem reads and
 * writes every other element.
 */
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Utilities.Xml;
using System.Xml;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems
{
    [XmlAlias("ModuleData")]
    internal class ImportedSessionCollection : ImportedItem, IDatabaseObject, IXmlConvertible
    {
        /// <summary>
        /// nameof yields "Key", so the element name that is read and the one that is written match,
        /// and both follow a rename of the property.
        /// </summary>
        private const string KEY = nameof(Key);

        /// <summary>
        /// No base image key is supplied for this item.
        /// </summary>
        protected override string BaseImageKey
        {
            get { return null; }
        }

        [PrimaryKeyColumn()]
        public int Key { get; private set; }

        public override string Text
        {
            get { return null; }
        }

        public ImportedSessionCollection()
        {

        }
        public ImportedSessionCollection(int primaryKeyValue)
        {
            this.Key = primaryKeyValue;
        }

        #region IDatabaseObject
        object IDatabaseObject.PrimaryKeyValue
        {
            get { return this.Key; }
            // Unboxing to int throws InvalidCastException if the value is boxed as any other type,
            // such as long.
            set { this.Key = (int)value; }
        }
        #endregion

        /// <summary>
        /// An element named "Key" is parsed as an int; any other element name is handed to
        /// ImportedItem.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case KEY:
                    this.Key = reader.ReadElementContentAsInt();
                    break;

                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }
        protected override void WriteXml(XmlWriter writer)
        {
            // The key element is written before the base class's elements.
            writer.AddItem(KEY, this.Key);
            
            base.WriteXml(writer);
        }
    }
}
