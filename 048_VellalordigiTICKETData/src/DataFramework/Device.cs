/*
 * Represents one device row (name, short name, platform, version and an external id) and
 * serializes it to and from XML in the same way as the other data objects. The version column goes
 * through a VersionConverter on both write and read, so the two sides agree on its text form.
 * Static members expose the shared device cache, and CurrentDevice looks this machine up in it by
 * the configured device name. External ids are kept in a collection created on first access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// A device the app runs on (laptop, handheld), found by name and platform.
    /// </summary>
    public class Device : DataFrameworkObject, IDevice
    {
        /// <summary>
        /// Internal so other classes in the assembly can name the key column with the same string
        /// used for XML and queries.
        /// </summary>
        internal const string DEVICE_ID = "DeviceId";
        private const string NAME = "Name";
        private const string NAME_SHORT = "NameShort";
        private const string PLATFORM = "Platform";
        private const string VERSION = "Version";
        private const string EXTERNAL_ID = "ExternalId";

        private int _DeviceId;
        private string _Name;
        private string _NameShort;
        private string _Platform;
        private Version _Version;
        private string _ExternalId;

        [PrimaryKeyColumn]
        public int DeviceId
        {
            get { return _DeviceId; }
            // Each setter raises the change event only when the new value differs from the stored
            // one.
            set { if (_DeviceId != value) { _DeviceId = value; OnPropertyChanged<Device>(DEVICE_ID); } }
        }

        [Column]
        [LocalIndex]
        public string Name
        {
            get { return _Name; }
            set { if (_Name != value) { _Name = value; OnPropertyChanged<Device>(NAME); } }
        }

        [Column]
        public string NameShort
        {
            get { return _NameShort; }
            set { if (_NameShort != value) { _NameShort = value; OnPropertyChanged<Device>(NAME_SHORT); } }
        }

        [Column]
        public string Platform
        {
            get { return _Platform; }
            set { if (_Platform != value) { _Platform = value; OnPropertyChanged<Device>(PLATFORM); } }
        }

        [Column]
        public Version Version
        {
            get { return _Version; }
            // System.Version compares by value, so assigning an equal Version instance raises no
            // event.
            set { if (_Version != value) { _Version = value; OnPropertyChanged<Device>(VERSION); } }
        }

        [Column]
        public string ExternalId
        {
            get { return _ExternalId; }
            set { if (_ExternalId != value) { _ExternalId = value; OnPropertyChanged<Device>(EXTERNAL_ID); } }
        }

        public Device()
            : this(TemplateParts.None)
        {
        }

        public Device(TemplateParts templateParts)
        {
        }

        protected override object PKeyValue
        {
            // 0 marks a row not saved yet and is reported as no key.
            get { return _DeviceId == 0 ? null : (object)_DeviceId; }
            // Null maps back to 0, the unsaved marker.
            set { DeviceId = (int?)value ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(DEVICE_ID, _DeviceId);
            writer.AddItem(NAME, _Name);
            writer.AddItem(NAME_SHORT, _NameShort);
            writer.AddItem(PLATFORM, _Platform);
            // SetValueFromXml reads this element with the same converter, so the text written here
            // is what the reader parses.
            writer.AddItem(VERSION, _Version, new VersionConverter());
            writer.AddItem(EXTERNAL_ID, _ExternalId);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Each case consumes its element; names not listed go to the base class.
            switch (reader.Name)
            {
                case DEVICE_ID:
                    _DeviceId = reader.ReadElementContentAsInt();
                    break;
                case NAME:
                    _Name = reader.ReadElementContentAsString();
                    break;
                case NAME_SHORT:
                    _NameShort = reader.ReadElementContentAsString();
                    break;
                case PLATFORM:
                    _Platform = reader.ReadElementContentAsString();
                    break;
                case VERSION:
                    _Version = reader.ReadElementContentAs<Version>(new VersionConverter());
                    break;
                case EXTERNAL_ID:
                    _ExternalId = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(DEVICE_ID, _DeviceId);
            writer.AddItem(NAME, _Name);
            writer.AddItem(NAME_SHORT, _NameShort);
            writer.AddItem(PLATFORM, _Platform);
            writer.AddItem(VERSION, _Version, new VersionConverter());
            writer.AddItem(EXTERNAL_ID, _ExternalId);
            base.WritePrintXml(writer);
        }

        public static Device GetTemplate()
        {
            return new Device(TemplateParts.None);
        }

        public static Device GetTemplate(TemplateParts templateParts)
        {
            return new Device(templateParts);
        }

        private ExternalIdCollection _ExternalIds;

        public ExternalIdCollection ExternalIds
        {
            // Created on the first read and reused after that; the collection is given this device
            // when it is built.
            get { return _ExternalIds ?? (_ExternalIds = new ExternalIdCollection(this)); }
        }

        public static IDatabaseObjectCache<int, IDevice> DeviceCache
        {
            // Passes through to the default device cache, keyed by device id.
            get { return DataFramework.DeviceCache.Default; }
        }

        /// <summary>
        /// This machine's device row (by the configured device name), once the devices are loaded.
        /// </summary>
        public static IDevice CurrentDevice
        {
            get
            {
                IDevice result;
                // Returns null rather than throwing when no cached device carries
                // AppConfig.DeviceName.
                return DataFramework.DeviceCache.Default.TryLookupByName(AppConfig.DeviceName, out result) ? result : null;
            }
        }

        public class Where
        {
            public static Field DeviceId { get { return Table<Device>.Field(DEVICE_ID); } }
            public static Field Name { get { return Table<Device>.Field(NAME); } }
            public static Field NameShort { get { return Table<Device>.Field(NAME_SHORT); } }
            public static Field Platform { get { return Table<Device>.Field(PLATFORM); } }
            public static Field Version { get { return Table<Device>.Field(VERSION); } }
            public static Field ExternalId { get { return Table<Device>.Field(EXTERNAL_ID); } }
            /// <summary>
            /// ModifiedBy, ModifiedDate and Active are named by literal strings because this class
            /// declares no properties or constants for them; the strings must match those column
            /// names exactly.
            /// </summary>
            public static Field ModifiedBy { get { return Table<Device>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<Device>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<Device>.Field("Active"); } }
        }
    }
}
