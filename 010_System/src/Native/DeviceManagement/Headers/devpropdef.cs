/*
 * Describes Windows device property keys and values and converts between the program's PKEY
 * members and native DEVPROPKEY structures. Each PKEY field carries a DEVPROPKEYAttribute naming
 * its format GUID and property id, mostly drawn from the DEVPROPKEY_FORMAT strings.
 * devpropdefExtends reads those attributes once by reflection into a lookup table, and that table
 * drives key conversion in both directions. AsObject turns a raw property buffer and its
 * DEVPROP_TYPE into a boxed CLR value, string array, byte array or object array. It picks the
 * decoder from the LIST and ARRAY modifier bits first and from the masked base type second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Native.DeviceManagement.Headers
{
    /// <summary>devpropdef.h DEVPROPKEY: a property's format GUID and its id within that format.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEVPROPKEY
    {
        /// <summary>
        /// The sequential order, GUID then uint, matches the native layout: 20 bytes with no
        /// padding.
        /// </summary>
        public Guid FormatId;
        public uint PropertyId;
    }

    /// <summary>devpropdef.h DEVPROPTYPE values, with the ARRAY and LIST modifiers.</summary>
    public enum DEVPROP_TYPE : uint
    {
        /// <summary>
        /// Base types occupy the bits under MASK_TYPE, and ARRAY and LIST are modifier bits ORed
        /// onto a base type. A list of strings arrives as 0x2012, and masking with MASK_TYPE
        /// recovers STRING.
        /// </summary>
        EMPTY = 0x00000000,
        NULL = 0x00000001,
        SBYTE = 0x00000002,
        BYTE = 0x00000003,
        INT16 = 0x00000004,
        UINT16 = 0x00000005,
        INT32 = 0x00000006,
        UINT32 = 0x00000007,
        INT64 = 0x00000008,
        UINT64 = 0x00000009,
        FLOAT = 0x0000000A,
        DOUBLE = 0x0000000B,
        GUID = 0x0000000D,
        FILETIME = 0x00000010,
        BOOLEAN = 0x00000011,
        STRING = 0x00000012,
        SECURITY_DESCRIPTOR_STRING = 0x00000014,
        DEVPROPTYPE = 0x00000016,
        ERROR = 0x00000017,
        NTSTATUS = 0x00000018,
        STRING_INDIRECT = 0x00000019,
        MASK_TYPE = 0x00000FFF,
        ARRAY = 0x00001000,
        LIST = 0x00002000,
    }

    /// <summary>
    /// Names a PKEY member's property: canonical name, the CLR type its value decodes to, the format
    /// GUID and the property id within that format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DEVPROPKEYAttribute : Attribute
    {
        /// <summary>
        /// formatId is parsed here, so a malformed GUID string throws FormatException when the
        /// attribute is read by reflection, which happens during devpropdefExtends' type
        /// initialization.
        /// </summary>
        public DEVPROPKEYAttribute(string canonicalName, Type propertyType, string formatId, uint propertyId)
        {
            CanonicalName = canonicalName;
            PropertyType = propertyType;
            FormatId = new Guid(formatId);
            PropertyId = propertyId;
        }

        public string CanonicalName { get; private set; }
        public Type PropertyType { get; private set; }
        public Guid FormatId { get; private set; }
        public uint PropertyId { get; private set; }
    }

    /// <summary>Format GUIDs of the property sets PKEY draws on (devpkey.h, propkey.h).</summary>
    public static class DEVPROPKEY_FORMAT
    {
        /// <summary>
        /// These are strings because attribute arguments must be constants; DEVPROPKEYAttribute
        /// parses them, braces included, into Guid values.
        /// </summary>
        public const string DEVICE_PROPERTY = "{A45C254E-DF1C-4EFD-8020-67D146A850E0}";
        public const string DEVNODE_PROPERTY = "{4340A6C5-93FA-4706-972C-7B648008A5A7}";
        public const string DEVICE_OTHER = "{80497100-8C73-48B9-AAD9-CE387E19C56E}";
        public const string DEVICE_DISPLAY = "{78C34FC8-104A-4ACA-9EA4-524D52996E57}";
        public const string CONTAINER = "{8C7ED206-3F8A-4827-B3AB-AE9E1FAEFC6C}";
        public const string EXPERIENCE = "{80D81EA6-7473-4B0C-8216-EFC11A2C4C8B}";
        public const string OTHER = "{540B947E-8B40-45BC-A8A2-6A0B894CBDA2}";
        public const string ACTIVITIES = "{83DA6326-97A6-4088-9453-A1923F573B29}";
        public const string DRIVER = "{A8B865DD-2E3D-4094-AD97-E593A70C75D6}";
        public const string SAFE_REMOVAL = "{AFD97640-86A3-4210-B67C-289C41AABE55}";
        public const string PACKAGE_PROPERTIES = "{CF73BB51-3ABF-44A2-85E0-9A3DC7A12132}";
        public const string SETUP_CLASS = "{4321918B-F69E-470D-A5DE-4D88C75AD24B}";
        public const string SETUP_CLASS_PROPERTIES = "{259ABFFC-50A7-47CE-AF86-8C9A7D733662}";
        public const string SETUP_CLASS_DHP = "{D14D3EF3-66CF-4BA2-9D38-0DDB37AB4701}";
        public const string SETUP_CLASS_OTHER = "{713D1703-A2E2-49F5-9214-56472EF3DA5C}";
        public const string INTERFACE = "{026E516E-B814-414B-83CD-856D6FEF4822}";
        public const string INTERFACE_INSTANCE = "{14C83A99-0B3F-44B7-BE4C-A178D3990564}";
        public const string FMTID_AudioSummaryInformation = "{64440490-4C8B-11D1-8B70-080036B11A03}";
        public const string FMTID_DRM = "{AEAC19E4-89AE-4508-B9B7-BB867ABEE2ED}";
        public const string FMTID_DocumentSummaryInformation = "{D5CDD502-2E9C-101B-9397-08002B2CF9AE}";
        public const string FMTID_ImageProperties = "{14B81DA1-0135-4D31-96D9-6CBFC9671A99}";
        public const string FMTID_IntSite = "{000214A1-0000-0000-C000-000000000046}";
        public const string FMTID_MUSIC = "{56A3372E-CE9C-11D2-9F0E-006097C686F6}";
        public const string FMTID_Misc = "{9B174B34-40FF-11D2-A27E-00C04FC30871}";
        public const string FMTID_Query = "{49691C90-7E17-101A-A91C-08002B2ECDA9}";
        public const string FMTID_ShellDetails = "{28636AA6-953D-11D2-B5D6-00C04FD918D0}";
        public const string FMTID_Storage = "{B725F130-47EF-101A-A5F1-02608C9EEBAC}";
        public const string FMTID_SummaryInformation = "{F29F85E0-4FF9-1068-AB91-08002B27B3D9}";
        public const string FMTID_VideoSummaryInformation = "{64440491-4C8B-11D1-8B70-080036B11A03}";
        public const string FMTID_Volume = "{9B174B35-40FF-11D2-A27E-00C04FC30871}";
        public const string FMTID_WebView = "{F2275480-F782-4291-BD94-F13693513AEC}";
        public const string PSFMTID_VERSION = "{0CEF7D53-FA64-11D1-A203-0000F81FEDEE}";
        public const string PSGUID_IMAGESUMMARYINFORMATION = "{6444048F-4C8B-11D1-8B70-080036B11A03}";
        public const string PSGUID_LINK = "{B9B4B3FC-2B51-4A42-B5D8-324146AFCF25}";
        public const string PSGUID_MEDIAFILESUMMARYINFORMATION = "{64440492-4C8B-11D1-8B70-080036B11A03}";
    }

    /// <summary>Turns PKEY members into DEVPROPKEYs and back, and decodes raw property values.</summary>
    internal static class devpropdefExtends
    {
        /// <summary>
        /// Built once when the class first initializes. Every public static PKEY field with a
        /// DEVPROPKEYAttribute is added and fields without one are skipped. Two attributed fields
        /// with the same PKEY value would make ToDictionary throw, so each attributed value must be
        /// distinct.
        /// </summary>
        private static readonly Dictionary<PKEY, DEVPROPKEY> _Keys = typeof(PKEY).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => new { Key = (PKEY)f.GetValue(null), Attribute = (DEVPROPKEYAttribute)Attribute.GetCustomAttribute(f, typeof(DEVPROPKEYAttribute)) })
            .Where(x => x.Attribute != null)
            .ToDictionary(x => x.Key, x => new DEVPROPKEY { FormatId = x.Attribute.FormatId, PropertyId = x.Attribute.PropertyId });

        /// <summary>
        /// Throws ArgumentOutOfRangeException for any PKEY value without an attribute rather than
        /// returning an empty key.
        /// </summary>
        public static DEVPROPKEY ToDEVPROPKEY(this PKEY key)
        {
            DEVPROPKEY result;
            if (!_Keys.TryGetValue(key, out result))
                throw new ArgumentOutOfRangeException("key");
            return result;
        }

        /// <summary>Unrecognized when no PKEY member names the key.</summary>
        public static PKEY ToDEVPKEY(this DEVPROPKEY key)
        {
            // A linear scan comparing both the GUID and the id, because the table is keyed by PKEY
            // and has no reverse index.
            foreach (var pair in _Keys)
                if (pair.Value.FormatId == key.FormatId && pair.Value.PropertyId == key.PropertyId)
                    return pair.Key;
            return PKEY.Unrecognized;
        }

        public static object AsObject(DEVPROP_TYPE type, byte[] buffer, int size)
        {
            // A null buffer decodes to null whatever the type says.
            if (buffer == null)
                return null;
            // The reported size is clamped to the buffer length so no decoder reads past the
            // array. A size of 40 with a 32-byte buffer decodes only 32 bytes.
            size = Math.Min(size, buffer.Length);
            var baseType = type & DEVPROP_TYPE.MASK_TYPE;
            // LIST is tested before ARRAY and ignores the base type. The bytes are read as UTF-16
            // and split on NUL with empty entries dropped: A, NUL, B, NUL, NUL yields A and B, and
            // an empty entry inside the list is lost as well.
            if ((type & DEVPROP_TYPE.LIST) != 0)
                return Encoding.Unicode.GetString(buffer, 0, size).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            if ((type & DEVPROP_TYPE.ARRAY) != 0)
            {
                // Byte arrays come back as a byte[] copy of exactly size bytes instead of as boxed
                // elements.
                if (baseType == DEVPROP_TYPE.BYTE)
                {
                    var bytes = new byte[size];
                    Array.Copy(buffer, bytes, size);
                    return bytes;
                }
                // A width of zero means the base type has no fixed width, such as STRING, so an
                // array of it decodes to null.
                int length = ElementSize(baseType);
                if (length == 0)
                    return null;
                // Integer division drops a partial trailing element. 10 bytes of UINT32 give 2
                // items, read from offsets 0 and 4, and the last 2 bytes are ignored.
                var items = new object[size / length];
                for (int i = 0; i < items.Length; i++)
                    items[i] = AsScalar(baseType, buffer, i * length, length);
                return items;
            }
            // Scalars get the whole clamped size, which only the string cases and the raw fallback
            // use.
            return AsScalar(baseType, buffer, 0, size);
        }

        /// <summary>
        /// BOOLEAN is one byte, FILETIME a 64-bit count and GUID 16 bytes; 0 marks types with no
        /// fixed width.
        /// </summary>
        private static int ElementSize(DEVPROP_TYPE type)
        {
            switch (type)
            {
                case DEVPROP_TYPE.SBYTE: case DEVPROP_TYPE.BYTE: case DEVPROP_TYPE.BOOLEAN: return 1;
                case DEVPROP_TYPE.INT16: case DEVPROP_TYPE.UINT16: return 2;
                case DEVPROP_TYPE.INT32: case DEVPROP_TYPE.UINT32: case DEVPROP_TYPE.FLOAT: case DEVPROP_TYPE.DEVPROPTYPE: case DEVPROP_TYPE.ERROR: case DEVPROP_TYPE.NTSTATUS: return 4;
                case DEVPROP_TYPE.INT64: case DEVPROP_TYPE.UINT64: case DEVPROP_TYPE.DOUBLE: case DEVPROP_TYPE.FILETIME: return 8;
                case DEVPROP_TYPE.GUID: return 16;
                default: return 0;
            }
        }

        /// <summary>
        /// Fixed-width cases take their width from the type, not from size, reading at offset. A
        /// buffer too short for that width makes BitConverter throw. BitConverter uses machine byte
        /// order, which on Windows is little-endian like the native data.
        /// </summary>
        private static object AsScalar(DEVPROP_TYPE type, byte[] buffer, int offset, int size)
        {
            switch (type)
            {
                case DEVPROP_TYPE.EMPTY: case DEVPROP_TYPE.NULL: return null;
                case DEVPROP_TYPE.SBYTE: return (sbyte)buffer[offset];
                case DEVPROP_TYPE.BYTE: return buffer[offset];
                case DEVPROP_TYPE.INT16: return BitConverter.ToInt16(buffer, offset);
                case DEVPROP_TYPE.UINT16: return BitConverter.ToUInt16(buffer, offset);
                case DEVPROP_TYPE.INT32: case DEVPROP_TYPE.ERROR: case DEVPROP_TYPE.NTSTATUS: return BitConverter.ToInt32(buffer, offset);
                case DEVPROP_TYPE.UINT32: case DEVPROP_TYPE.DEVPROPTYPE: return BitConverter.ToUInt32(buffer, offset);
                case DEVPROP_TYPE.INT64: return BitConverter.ToInt64(buffer, offset);
                case DEVPROP_TYPE.UINT64: return BitConverter.ToUInt64(buffer, offset);
                case DEVPROP_TYPE.FLOAT: return BitConverter.ToSingle(buffer, offset);
                case DEVPROP_TYPE.DOUBLE: return BitConverter.ToDouble(buffer, offset);
                // Any nonzero byte counts as true.
                case DEVPROP_TYPE.BOOLEAN: return buffer[offset] != 0;
                // FromFileTimeUtc returns a UTC DateTime with no conversion to local time.
                case DEVPROP_TYPE.FILETIME: return DateTime.FromFileTimeUtc(BitConverter.ToInt64(buffer, offset));
                case DEVPROP_TYPE.GUID:
                    // Guid(byte[]) reads the first three fields little-endian, the same order as a
                    // native GUID in memory, so the copy decodes without byte swapping.
                    var guid = new byte[16];
                    Array.Copy(buffer, offset, guid, 0, 16);
                    return new Guid(guid);
                case DEVPROP_TYPE.STRING: case DEVPROP_TYPE.SECURITY_DESCRIPTOR_STRING: case DEVPROP_TYPE.STRING_INDIRECT:
                    // size counts bytes, two per UTF-16 character, and trailing NUL terminators
                    // are trimmed.
                    return Encoding.Unicode.GetString(buffer, offset, size).TrimEnd('\0');
                default:
                    // Any type not handled above comes back as a copy of its raw bytes.
                    var raw = new byte[size];
                    Array.Copy(buffer, offset, raw, 0, size);
                    return raw;
            }
        }
    }
}
