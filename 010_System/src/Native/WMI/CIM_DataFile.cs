namespace System.Native.WMI
{
    /// <summary>
    /// CIM_DataFile represents files that are read and written - in other words, they contain data.
    /// </summary>
    [DynamicAttribute]
    [System.ComponentModel.DisplayName("All Files (CIM)")]
    [ProviderAttribute("CIMWin32")]
    [AMENDMENT]
    [System.Runtime.InteropServices.Guid("8502C55A-5FBB-11D2-AAC1-006008C78BC7")]
    internal class CIM_DataFile : CIM_LogicalFile
    {
        #region Public properties

        /// <summary>
        /// Indicates whether access to the object is allowed.
        /// Inherited from CIM_ManagedSystemElement.
        /// </summary>
        public override uint AccessMask
        {
            get
            {
                // AccessMask is a bit field of access rights. Test single rights with a bitwise
                // AND, not by comparing the whole value, because several bits are usually set at
                // once.
                return ManagementObject.GetValue<uint>("AccessMask");
            }
        }

        /// <summary>
        /// Archive indicator.
        /// </summary>
        public override bool Archive
        {
            get
            {
                // The bool getters share this rule. A flag WMI leaves unset cannot be told apart
                // from false by the return value alone, so an absent Archive, Hidden or Readable
                // reads like a cleared one.
                return ManagementObject.GetValue<bool>("Archive");
            }
        }

        /// <summary>
        /// Caption (short description) of the object.
        /// </summary>
        public override string Caption
        {
            get
            {
                return ManagementObject.GetValue<string>("Caption");
            }
        }

        /// <summary>
        /// Compressed indicator.
        /// </summary>
        public override bool Compressed
        {
            get
            {
                return ManagementObject.GetValue<bool>("Compressed");
            }
        }

        /// <summary>
        /// Compression method.
        /// </summary>
        public override string CompressionMethod
        {
            get
            {
                return ManagementObject.GetValue<string>("CompressionMethod");
            }
        }

        /// <summary>
        /// Class name of the object.
        /// </summary>
        public override string CreationClassName
        {
            get
            {
                return ManagementObject.GetValue<string>("CreationClassName");
            }
        }

        /// <summary>
        /// Creation date.
        /// </summary>
        public override DateTime CreationDate
        {
            get
            {
                // DateTime is a value type, so this getter can never return null. A date that WMI
                // leaves empty comes back as whatever DateTime GetValue supplies. Callers must not
                // test for null here, nor on LastAccessed, LastModified or InstallDate.
                return ManagementObject.GetValue<DateTime>("CreationDate");
            }
        }

        /// <summary>
        /// Class name of the computing system.
        /// </summary>
        public override string CSCreationClassName
        {
            get
            {
                // WMI property names are matched without regard to case. The "Cs" spelling reaches
                // the same value as the schema's CSCreationClassName, and the same holds for
                // CsName, FsCreationClassName and FsName below.
                return ManagementObject.GetValue<string>("CsCreationClassName");
            }
        }

        /// <summary>
        /// Name of the computing system.
        /// </summary>
        public override string CSName
        {
            get
            {
                return ManagementObject.GetValue<string>("CsName");
            }
        }

        /// <summary>
        /// Description of the object.
        /// </summary>
        public override string Description
        {
            get
            {
                return ManagementObject.GetValue<string>("Description");
            }
        }

        /// <summary>
        /// Drive part of the filename.
        /// </summary>
        public override string Drive
        {
            get
            {
                return ManagementObject.GetValue<string>("Drive");
            }
        }

        /// <summary>
        /// Eight dot three filename.
        /// </summary>
        public override string EightDotThreeFileName
        {
            get
            {
                return ManagementObject.GetValue<string>("EightDotThreeFileName");
            }
        }

        /// <summary>
        /// Encrypted indicator.
        /// </summary>
        public override bool Encrypted
        {
            get
            {
                return ManagementObject.GetValue<bool>("Encrypted");
            }
        }

        /// <summary>
        /// Encryption method.
        /// </summary>
        public override string EncryptionMethod
        {
            get
            {
                return ManagementObject.GetValue<string>("EncryptionMethod");
            }
        }

        /// <summary>
        /// Filenane extension.
        /// </summary>
        public override string Extension
        {
            get
            {
                return ManagementObject.GetValue<string>("Extension");
            }
        }

        /// <summary>
        /// Name part of the filename.
        /// </summary>
        public override string FileName
        {
            get
            {
                return ManagementObject.GetValue<string>("FileName");
            }
        }

        /// <summary>
        /// File size in bytes.
        /// </summary>
        public override ulong FileSize
        {
            get
            {
                return ManagementObject.GetValue<ulong>("FileSize");
            }
        }

        /// <summary>
        /// File type.
        /// </summary>
        public override string FileType
        {
            get
            {
                return ManagementObject.GetValue<string>("FileType");
            }
        }

        /// <summary>
        /// Class name of the filesystem.
        /// </summary>
        public override string FSCreationClassName
        {
            get
            {
                // The filesystem fields follow the same case-insensitive match as CsName. Keep the
                // property strings in step with the schema names when renaming the C# members,
                // since only the strings reach WMI.
                return ManagementObject.GetValue<string>("FsCreationClassName");
            }
        }

        /// <summary>
        /// Name of the filesystem.
        /// </summary>
        public override string FSName
        {
            get
            {
                return ManagementObject.GetValue<string>("FsName");
            }
        }

        /// <summary>
        /// Hidden indicator.
        /// </summary>
        public override bool Hidden
        {
            get
            {
                return ManagementObject.GetValue<bool>("Hidden");
            }
        }

        /// <summary>
        /// Installation date (mm/dd/yy).
        /// </summary>
        public override DateTime InstallDate
        {
            get
            {
                return ManagementObject.GetValue<DateTime>("InstallDate");
            }
        }

        /// <summary>
        /// Number of current uses, if supported by the implementation. This property is inherited from CIM_LogicalFile.
        /// </summary>
        public override ulong InUseCount
        {
            get
            {
                return ManagementObject.GetValue<uint>("InUseCount");
            }
        }

        /// <summary>
        /// Last access date. This property is inherited from CIM_LogicalFile.
        /// </summary>
        public override DateTime LastAccessed
        {
            get
            {
                return ManagementObject.GetValue<DateTime>("LastAccessed");
            }
        }

        /// <summary>
        /// Last modified date. This property is inherited from CIM_LogicalFile.
        /// </summary>
        public override DateTime LastModified
        {
            get
            {
                return ManagementObject.GetValue<DateTime>("LastModified");
            }
        }

        /// <summary>
        /// Name of the company who developed the software therein.
        /// </summary>
        public string Manufacturer
        {
            get
            {
                // Manufacturer is new in this class, not an override. Code holding only a
                // CIM_LogicalFile reference cannot see it without a cast.
                return ManagementObject.GetValue<string>("Manufacturer");
            }
        }

        /// <summary>
        /// Inherited from CIM_ManagedSystemElement. The label by which the object is known.
        /// When subclassed, this property can be overriden to be a key property.
        /// </summary>
        public override string Name
        {
            get
            {
                return ManagementObject.GetValue<string>("Name");
            }
        }

        /// <summary>
        /// The path part of the filename.
        /// </summary>
        public override string Path
        {
            // This property hides System.IO.Path in expressions inside the class. A call such as
            // Path.Combine here resolves to this string, so write global::System.IO.Path in full.
            get
            {
                return ManagementObject.GetValue<string>("Path");
            }
        }

        /// <summary>
        /// Readable indicator.
        /// </summary>
        public override bool Readable
        {
            get
            {
                return ManagementObject.GetValue<bool>("Readable");
            }
        }

        /// <summary>
        /// Current status of the object. Status can be OK, Error, Degraded, Unknown, Pred Fail, Starting, Stopping, Service, Stressed,
        /// NonRecover, No Contact and Lost Comm. This property is inherited from CIM_ManagedSystemElement.
        /// </summary>
        public override string Status
        {
            get
            {
                return ManagementObject.GetValue<string>("Status");
            }
        }

        /// <summary>
        /// System indicator.
        /// </summary>
        public override bool System
        {
            // Inside this class, an expression that starts with System. binds to this property
            // rather than to the System namespace. Any framework call written in the class body
            // therefore needs global::System.
            get
            {
                return ManagementObject.GetValue<bool>("System");
            }
        }

        /// <summary>
        /// Version of the software therein.
        /// </summary>
        public string Version
        {
            // Version is declared here rather than overridden, so it is reachable only through a
            // CIM_DataFile reference. In expressions inside the class it also hides
            // System.Version, so that type must be qualified with global::.
            get
            {
                return ManagementObject.GetValue<string>("Version");
            }
        }

        /// <summary>
        /// Writeable indicator.
        /// </summary>
        public override bool Writeable
        {
            get
            {
                return ManagementObject.GetValue<bool>("Writeable");
            }
        }

        #endregion

        #region Public constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="managementObject">Management object to wrap in this instance.</param>
        public CIM_DataFile(DisposableValue<System.Management.ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }

        #endregion
    }
}
