namespace System.Native.DirectShow
{
    /// <summary>
    /// Representation of a COM HRESULT that includes interoption calls to FormatMesage
    /// </summary>
    public partial class HRESULT : IComparable, IEquatable<HRESULT>
    {
        #region SPAPI

        /// <summary>
        /// The INF specifies DriverVer=yyyy/mm/dd[,w.x.y.z] that does not equal the current operating system VER_NT_* value or the current operating system VERSION value.
        /// </summary>
        public static HRESULT SPAPI_E_INVALID_TARGET { get { return (HRESULT)0x800F0233; } }
        /// <summary>
        /// The INF specifies Class=x, and Architecture=y where y is different from the current operating system architecture extension.
        /// </summary>
        public static HRESULT SPAPI_E_DRIVER_NONNATIVE { get { return (HRESULT)0x800F0234; } }
        /// <summary>
        /// Indicates that, when executing under the WOW64 environment, a driver package or device installation is being invoked by a 32-bit installer. The API was not successful. If the API is a system-wide configuration API, it should be re-invoked from a non-WOW64 (64-bit or 32-bit) process.
        /// </summary>
        public static HRESULT SPAPI_E_IN_WOW64 { get { return (HRESULT)0x800F0235; } }
        /// <summary>
        /// When User Account Control (UAC) is enabled, device installation and driver installation will be performed in a limited access mode. This is intended to prevent inadvertent modification of the registry or file system areas. Access to sensitive areas will be denied. If a restore point could not be created, an installation requiring a restore point will fail. This error code will only be returned under limited user mode. In addition, if the Run as Administrator option is specified directly on the installation or device manager, the restore point may also be created under an elevated privilege setting.
        /// </summary>
        public static HRESULT SPAPI_E_SET_SYSTEM_RESTORE_POINT { get { return (HRESULT)0x800F0236; } }
        /// <summary>
        /// An INF was copied into the Windows INF directory in an improper manner.
        /// </summary>
        public static HRESULT SPAPI_E_INCORRECTLY_COPIED_INF { get { return (HRESULT)0x800F0237; } }
        /// <summary>
        /// The security service could not be contacted.
        /// </summary>
        public static HRESULT SPAPI_E_SCE_DISABLED { get { return (HRESULT)0x800F0238; } }
        /// <summary>
        /// An unknown exception was encountered.
        /// </summary>
        public static HRESULT SPAPI_E_UNKNOWN_EXCEPTION { get { return (HRESULT)0x800F0239; } }
        /// <summary>
        /// Indicates that PNP reported a problem writing the PNP registry key which may be necessary for correct device operation.
        /// </summary>
        public static HRESULT SPAPI_E_PNP_REGISTRY_ERROR { get { return (HRESULT)0x800F023A; } }
        /// <summary>
        /// The operation is not supported for a remote request.  The operation must be redirected to a local machine.
        /// </summary>
        public static HRESULT SPAPI_E_REMOTE_REQUEST_UNSUPPORTED { get { return (HRESULT)0x800F023B; } }
        /// <summary>
        /// An INF specified Include, Needs, Addservice, or CopyFiles directive of a svc file in the Inbox directory during a OEM INF install.
        /// </summary>
        public static HRESULT SPAPI_E_NOT_AN_INSTALLED_OEM_INF { get { return (HRESULT)0x800F023C; } }
        /// <summary>
        /// Indicates that one or more devices are presently installed using the specified INF.
        /// </summary>
        public static HRESULT SPAPI_E_INF_IN_USE_BY_DEVICES { get { return (HRESULT)0x800F023D; } }
        /// <summary>
        /// The requested device install operation is obsolete.  This means that a Device Installation Function (DIF) is being used that is not defined in the published WDK;  all OEM drivers should provide a Class Installer and/or Class CoInstaller instead of a new-style DIF.
        /// </summary>
        public static HRESULT SPAPI_E_DI_FUNCTION_OBSOLETE { get { return (HRESULT)0x800F023E; } }
        /// <summary>
        /// The inf was not signed with an Authenticode catalog.
        /// </summary>
        public static HRESULT SPAPI_E_NO_AUTHENTICODE_CATALOG { get { return (HRESULT)0x800F023F; } }
        /// <summary>
        /// Authenticode check on Inf is disallowed.
        /// </summary>
        public static HRESULT SPAPI_E_AUTHENTICODE_DISALLOWED { get { return (HRESULT)0x800F0240; } }
        /// <summary>
        /// The Inf was signed in a way that shows the publisher as trusted publisher.
        /// </summary>
        public static HRESULT SPAPI_E_AUTHENTICODE_TRUSTED_PUBLISHER { get { return (HRESULT)0x800F0241; } }
        /// <summary>
        /// The Inf was signed in a way that shows the publisher was not trusted, the user overrode the warning during install.
        /// </summary>
        public static HRESULT SPAPI_E_AUTHENTICODE_TRUST_NOT_ESTABLISHED { get { return (HRESULT)0x800F0242; } }
        /// <summary>
        /// The Inf was signed in a way that shows the publisher was not trusted, and the user cancelled the install.
        /// </summary>
        public static HRESULT SPAPI_E_AUTHENTICODE_PUBLISHER_NOT_TRUSTED { get { return (HRESULT)0x800F0243; } }
        /// <summary>
        /// The Inf was signed and the OS Attributes and Architecture in the inf didn't match that of the Catalog.
        /// </summary>
        public static HRESULT SPAPI_E_SIGNATURE_OSATTRIBUTE_MISMATCH { get { return (HRESULT)0x800F0244; } }
        /// <summary>
        /// Only Authenticode is supported, only CatalogFiles for new-style INFs.
        /// </summary>
        public static HRESULT SPAPI_E_ONLY_VALIDATE_VIA_AUTHENTICODE { get { return (HRESULT)0x800F0245; } }
        /// <summary>
        /// Device installer not ready.  This error is returned if a device install is requested prior to the installer being prepared.  Currently, this means that the certificate store containing vendor publisher certificates has been loaded.
        /// </summary>
        public static HRESULT SPAPI_E_DEVICE_INSTALLER_NOT_READY { get { return (HRESULT)0x800F0246; } }
        /// <summary>
        /// A failure occurred when attempting to add the driver package to the Windows Driver Store.  The INF has been copied to the PNF, but the driver itself might not be immediately installable as a result.  This situation can occur if some other vendor driver package that has files in common with the current package being installed is the same version, and the driver ranking of the already existing vendor driver package makes it unlikely that the current INF would be able to successfully install the driver.  If another member of the same driver package is presently installed, then this error can safely be ignored.
        /// </summary>
        public static HRESULT SPAPI_E_DRIVER_STORE_ADD_FAILED { get { return (HRESULT)0x800F0247; } }
        /// <summary>
        /// The operation failed: installation is being blocked for a device with the specified device setup class.  This allows site policy to prevent installation of devices from certain specified device setup classes.
        /// </summary>
        public static HRESULT SPAPI_E_DEVICE_INSTALL_BLOCKED { get { return (HRESULT)0x800F0248; } }
        /// <summary>
        /// The operation failed: installation is being blocked for a device which is not a member of any Plug and Play device setup class.  This allows site policy to disallow installation of devices which are not associated with a specified device setup class.
        /// </summary>
        public static HRESULT SPAPI_E_DRIVER_INSTALL_BLOCKED { get { return (HRESULT)0x800F0249; } }
        /// <summary>
        /// The INF specified by the operation does not match the currently installed version.  (Wrong driver version)
        /// </summary>
        public static HRESULT SPAPI_E_WRONG_INF_TYPE { get { return (HRESULT)0x800F024A; } }
        /// <summary>
        /// The hash for the file in the driver's catalog did not match the hash in the catalog.  The file may be corrupt, either accidentally or maliciously.
        /// </summary>
        public static HRESULT SPAPI_E_FILE_HASH_NOT_IN_CATALOG { get { return (HRESULT)0x800F024B; } }
        /// <summary>
        /// A failure occurred when attempting to delete a driver package from the Windows Driver Store.  Attempts to delete a driver package are made when an installation fails for a reason which indicates that the driver package should not have been copied to the store, or a bulk driver import (Driver Refresh) fails to completely import over the Plug and Play service.
        /// </summary>
        public static HRESULT SPAPI_E_DRIVER_STORE_DELETE_FAILED { get { return (HRESULT)0x800F024C; } }
        /// <summary>
        /// Severity bit set, facility 0x0F and code 0x0300: the same facility as the SPAPI values
        /// above, but well past the 0x0233 to 0x024C run, so nothing sits between them in this
        /// list.
        /// </summary>
        public static HRESULT SPAPI_E_UNRECOVERABLE_STACK_OVERFLOW { get { return (HRESULT)0x800F0300; } }
        /// <summary>
        /// Code 0x1000 falls in the same facility (0x800F high word) but far beyond the other SPAPI
        /// codes, so do not treat the SPAPI values as one contiguous range when testing membership
        /// by bounds.
        /// </summary>
        public static HRESULT SPAPI_E_ERROR_NOT_INSTALLED { get { return (HRESULT)0x800F1000; } }

        #endregion

        #region SCARD

        /// <summary>
        /// An internal consistency check failed.
        /// </summary>
        public static HRESULT SCARD_F_INTERNAL_ERROR { get { return (HRESULT)0x80100001; } }
        /// <summary>
        /// The action was cancelled by an SCardCancel request.
        /// </summary>
        public static HRESULT SCARD_E_CANCELLED { get { return (HRESULT)0x80100002; } }
        /// <summary>
        /// The supplied handle was invalid.
        /// </summary>
        public static HRESULT SCARD_E_INVALID_HANDLE { get { return (HRESULT)0x80100003; } }
        /// <summary>
        /// One or more of the supplied parameters could not be properly interpreted.
        /// </summary>
        public static HRESULT SCARD_E_INVALID_PARAMETER { get { return (HRESULT)0x80100004; } }
        /// <summary>
        /// Registry startup information is missing or invalid.
        /// </summary>
        public static HRESULT SCARD_E_INVALID_TARGET { get { return (HRESULT)0x80100005; } }
        /// <summary>
        /// Not enough memory available to complete this command.
        /// </summary>
        public static HRESULT SCARD_E_NO_MEMORY { get { return (HRESULT)0x80100006; } }
        /// <summary>
        /// An internal consistency timer has expired.
        /// </summary>
        public static HRESULT SCARD_F_WAITED_TOO_LONG { get { return (HRESULT)0x80100007; } }
        /// <summary>
        /// The data buffer to receive returned data is too small for the returned data.
        /// </summary>
        public static HRESULT SCARD_E_INSUFFICIENT_BUFFER { get { return (HRESULT)0x80100008; } }
        /// <summary>
        /// The specified reader name is not recognized.
        /// </summary>
        public static HRESULT SCARD_E_UNKNOWN_READER { get { return (HRESULT)0x80100009; } }
        /// <summary>
        /// The user-specified timeout value has expired.
        /// </summary>
        public static HRESULT SCARD_E_TIMEOUT { get { return (HRESULT)0x8010000A; } }
        /// <summary>
        /// The smart card cannot be accessed because of other outstanding connections.
        /// </summary>
        public static HRESULT SCARD_E_SHARING_VIOLATION { get { return (HRESULT)0x8010000B; } }
        /// <summary>
        /// The operation requires a Smart Card, but no Smart Card is currently in the device.
        /// </summary>
        public static HRESULT SCARD_E_NO_SMARTCARD { get { return (HRESULT)0x8010000C; } }
        /// <summary>
        /// The specified smart card name is not recognized.
        /// </summary>
        public static HRESULT SCARD_E_UNKNOWN_CARD { get { return (HRESULT)0x8010000D; } }
        /// <summary>
        /// The system could not dispose of the media in the requested manner.
        /// </summary>
        public static HRESULT SCARD_E_CANT_DISPOSE { get { return (HRESULT)0x8010000E; } }
        /// <summary>
        /// The requested protocols are incompatible with the protocol currently in use with the smart card.
        /// </summary>
        public static HRESULT SCARD_E_PROTO_MISMATCH { get { return (HRESULT)0x8010000F; } }
        /// <summary>
        /// The reader or smart card is not ready to accept commands.
        /// </summary>
        public static HRESULT SCARD_E_NOT_READY { get { return (HRESULT)0x80100010; } }
        /// <summary>
        /// One or more of the supplied parameters values could not be properly interpreted.
        /// </summary>
        public static HRESULT SCARD_E_INVALID_VALUE { get { return (HRESULT)0x80100011; } }
        /// <summary>
        /// The action was cancelled by the system, presumably to log off or shut down.
        /// </summary>
        public static HRESULT SCARD_E_SYSTEM_CANCELLED { get { return (HRESULT)0x80100012; } }
        /// <summary>
        /// An internal communications error has been detected.
        /// </summary>
        public static HRESULT SCARD_F_COMM_ERROR { get { return (HRESULT)0x80100013; } }
        /// <summary>
        /// An internal error has been detected, but the source is unknown.
        /// </summary>
        public static HRESULT SCARD_F_UNKNOWN_ERROR { get { return (HRESULT)0x80100014; } }
        /// <summary>
        /// An ATR obtained from the registry is not a valid ATR string.
        /// </summary>
        public static HRESULT SCARD_E_INVALID_ATR { get { return (HRESULT)0x80100015; } }
        /// <summary>
        /// An attempt was made to end a non-existent transaction.
        /// </summary>
        public static HRESULT SCARD_E_NOT_TRANSACTED { get { return (HRESULT)0x80100016; } }
        /// <summary>
        /// The specified reader is not currently available for use.
        /// </summary>
        public static HRESULT SCARD_E_READER_UNAVAILABLE { get { return (HRESULT)0x80100017; } }
        /// <summary>
        /// The operation has been aborted to allow the server application to exit.
        /// </summary>
        public static HRESULT SCARD_P_SHUTDOWN { get { return (HRESULT)0x80100018; } }
        /// <summary>
        /// The PCI receive buffer was too small.
        /// </summary>
        public static HRESULT SCARD_E_PCI_TOO_SMALL { get { return (HRESULT)0x80100019; } }
        /// <summary>
        /// The reader driver does not meet minimal requirements for support.
        /// </summary>
        public static HRESULT SCARD_E_READER_UNSUPPORTED { get { return (HRESULT)0x8010001A; } }
        /// <summary>
        /// The reader driver did not produce a unique reader name.
        /// </summary>
        public static HRESULT SCARD_E_DUPLICATE_READER { get { return (HRESULT)0x8010001B; } }
        /// <summary>
        /// The smart card does not meet minimal requirements for support.
        /// </summary>
        public static HRESULT SCARD_E_CARD_UNSUPPORTED { get { return (HRESULT)0x8010001C; } }
        /// <summary>
        /// The Smart card resource manager is not running.
        /// </summary>
        public static HRESULT SCARD_E_NO_SERVICE { get { return (HRESULT)0x8010001D; } }
        /// <summary>
        /// The Smart card resource manager has shut down.
        /// </summary>
        public static HRESULT SCARD_E_SERVICE_STOPPED { get { return (HRESULT)0x8010001E; } }
        /// <summary>
        /// An unexpected card error has occurred.
        /// </summary>
        public static HRESULT SCARD_E_UNEXPECTED { get { return (HRESULT)0x8010001F; } }
        /// <summary>
        /// No primary provider can be found for the smart card.
        /// </summary>
        public static HRESULT SCARD_E_ICC_INSTALLATION { get { return (HRESULT)0x80100020; } }
        /// <summary>
        /// The requested order of object creation is not supported.
        /// </summary>
        public static HRESULT SCARD_E_ICC_CREATEORDER { get { return (HRESULT)0x80100021; } }
        /// <summary>
        /// This smart card does not support the requested feature.
        /// </summary>
        public static HRESULT SCARD_E_UNSUPPORTED_FEATURE { get { return (HRESULT)0x80100022; } }
        /// <summary>
        /// The identified directory does not exist in the smart card.
        /// </summary>
        public static HRESULT SCARD_E_DIR_NOT_FOUND { get { return (HRESULT)0x80100023; } }
        /// <summary>
        /// The identified file does not exist in the smart card.
        /// </summary>
        public static HRESULT SCARD_E_FILE_NOT_FOUND { get { return (HRESULT)0x80100024; } }
        /// <summary>
        /// The supplied path does not represent a smart card directory.
        /// </summary>
        public static HRESULT SCARD_E_NO_DIR { get { return (HRESULT)0x80100025; } }
        /// <summary>
        /// The supplied path does not represent a smart card file.
        /// </summary>
        public static HRESULT SCARD_E_NO_FILE { get { return (HRESULT)0x80100026; } }
        /// <summary>
        /// Access is denied to this file.
        /// </summary>
        public static HRESULT SCARD_E_NO_ACCESS { get { return (HRESULT)0x80100027; } }
        /// <summary>
        /// The smartcard does not have enough memory to store the information.
        /// </summary>
        public static HRESULT SCARD_E_WRITE_TOO_MANY { get { return (HRESULT)0x80100028; } }
        /// <summary>
        /// There was an error trying to set the smart card file object pointer.
        /// </summary>
        public static HRESULT SCARD_E_BAD_SEEK { get { return (HRESULT)0x80100029; } }
        /// <summary>
        /// The supplied PIN is incorrect.
        /// </summary>
        public static HRESULT SCARD_E_INVALID_CHV { get { return (HRESULT)0x8010002A; } }
        /// <summary>
        /// An unrecognized error code was returned from a layered component.
        /// </summary>
        public static HRESULT SCARD_E_UNKNOWN_RES_MNG { get { return (HRESULT)0x8010002B; } }
        /// <summary>
        /// The requested certificate does not exist.
        /// </summary>
        public static HRESULT SCARD_E_NO_SUCH_CERTIFICATE { get { return (HRESULT)0x8010002C; } }
        /// <summary>
        /// The requested certificate could not be obtained.
        /// </summary>
        public static HRESULT SCARD_E_CERTIFICATE_UNAVAILABLE { get { return (HRESULT)0x8010002D; } }
        /// <summary>
        /// Cannot find a smart card reader.
        /// </summary>
        public static HRESULT SCARD_E_NO_READERS_AVAILABLE { get { return (HRESULT)0x8010002E; } }
        /// <summary>
        /// A communications error with the smart card has been detected. Retry the operation.
        /// </summary>
        public static HRESULT SCARD_E_COMM_DATA_LOST { get { return (HRESULT)0x8010002F; } }
        /// <summary>
        /// The requested key container does not exist on the smart card.
        /// </summary>
        public static HRESULT SCARD_E_NO_KEY_CONTAINER { get { return (HRESULT)0x80100030; } }
        /// <summary>
        /// The Smart Card Resource Manager is too busy to complete this operation.
        /// </summary>
        public static HRESULT SCARD_E_SERVER_TOO_BUSY { get { return (HRESULT)0x80100031; } }
        /// <summary>
        /// The reader cannot communicate with the smart card, due to ATR configuration conflicts.
        /// </summary>
        public static HRESULT SCARD_W_UNSUPPORTED_CARD { get { return (HRESULT)0x80100065; } }
        /// <summary>
        /// The smart card is not responding to a reset.
        /// </summary>
        public static HRESULT SCARD_W_UNRESPONSIVE_CARD { get { return (HRESULT)0x80100066; } }
        /// <summary>
        /// Power has been removed from the smart card which is now inaccessible.  Deprecated in favor of SCARD_E_NOT_READY
        /// </summary>
        public static HRESULT SCARD_W_UNPOWERED_CARD { get { return (HRESULT)0x80100067; } }
        /// <summary>
        /// The smart card has been reset so any shared state information is invalid.
        /// </summary>
        public static HRESULT SCARD_W_RESET_CARD { get { return (HRESULT)0x80100068; } }
        /// <summary>
        /// The smart card has been removed so that further communication is not possible.
        /// </summary>
        public static HRESULT SCARD_W_REMOVED_CARD { get { return (HRESULT)0x80100069; } }
        /// <summary>
        /// Access was denied because of a security violation.
        /// </summary>
        public static HRESULT SCARD_W_SECURITY_VIOLATION { get { return (HRESULT)0x8010006A; } }
        /// <summary>
        /// The card cannot be accessed because the wrong PIN was presented.
        /// </summary>
        public static HRESULT SCARD_W_WRONG_CHV { get { return (HRESULT)0x8010006B; } }
        /// <summary>
        /// The card cannot be accessed because the maximum number of PIN entry attempts has been reached.
        /// </summary>
        public static HRESULT SCARD_W_CHV_BLOCKED { get { return (HRESULT)0x8010006C; } }
        /// <summary>
        /// The end of the smart card file has been reached.
        /// </summary>
        public static HRESULT SCARD_W_EOF { get { return (HRESULT)0x8010006D; } }
        /// <summary>
        /// The user pressed "Cancel" on a Smart Card Selection Dialog.
        /// </summary>
        public static HRESULT SCARD_W_CANCELLED_BY_USER { get { return (HRESULT)0x8010006E; } }
        /// <summary>
        /// No PIN was presented to the smart card.
        /// </summary>
        public static HRESULT SCARD_W_CARD_NOT_AUTHENTICATED { get { return (HRESULT)0x8010006F; } }

        #endregion

        #region COMADMIN

        /// <summary>
        /// These COM+ administration values share the high word 0x8011: severity bit set, facility
        /// 0x11. The low word carries the code. For example, 0x80110401 splits into severity 1,
        /// facility 0x11 and code 0x0401.
        /// </summary>
        public static HRESULT COMADMIN_E_OBJECTERRORS { get { return (HRESULT)0x80110401; } }
        /// <summary>
        /// Each getter casts the literal on every call, so two reads can yield distinct objects.
        /// Compare results with Equals, which the type provides through IEquatable, rather than by
        /// reference.
        /// </summary>
        public static HRESULT COMADMIN_E_OBJECTINVALID { get { return (HRESULT)0x80110402; } }
        /// <summary>
        /// Hex literals above 0x7FFFFFFF are typed as uint in C#, so every value in this list
        /// reaches the HRESULT cast as an unsigned number, not a negative int.
        /// </summary>
        public static HRESULT COMADMIN_E_KEYMISSING { get { return (HRESULT)0x80110403; } }
        /// <summary>
        /// The codes are listed in ascending order. Numbers left out between entries, such as
        /// 0x0405 and 0x0406 after this one, have no property here, and lookups for them find no
        /// name in this list.
        /// </summary>
        public static HRESULT COMADMIN_E_ALREADYINSTALLED { get { return (HRESULT)0x80110404; } }
        /// <summary>
        /// Codes 0x0407 to 0x0409 form a run about the application file. Keep new entries in
        /// numeric order so gaps stay visible.
        /// </summary>
        public static HRESULT COMADMIN_E_APP_FILE_WRITEFAIL { get { return (HRESULT)0x80110407; } }
        public static HRESULT COMADMIN_E_APP_FILE_READFAIL { get { return (HRESULT)0x80110408; } }
        public static HRESULT COMADMIN_E_APP_FILE_VERSION { get { return (HRESULT)0x80110409; } }
        /// <summary>
        /// The numbers run on without a break from 0x0407 through 0x040D.
        /// </summary>
        public static HRESULT COMADMIN_E_BADPATH { get { return (HRESULT)0x8011040A; } }
        public static HRESULT COMADMIN_E_APPLICATIONEXISTS { get { return (HRESULT)0x8011040B; } }
        public static HRESULT COMADMIN_E_ROLEEXISTS { get { return (HRESULT)0x8011040C; } }
        public static HRESULT COMADMIN_E_CANTCOPYFILE { get { return (HRESULT)0x8011040D; } }
        /// <summary>
        /// 0x040E is skipped, so the run resumes at 0x040F.
        /// </summary>
        public static HRESULT COMADMIN_E_NOUSER { get { return (HRESULT)0x8011040F; } }
        public static HRESULT COMADMIN_E_INVALIDUSERIDS { get { return (HRESULT)0x80110410; } }
        public static HRESULT COMADMIN_E_NOREGISTRYCLSID { get { return (HRESULT)0x80110411; } }
        public static HRESULT COMADMIN_E_BADREGISTRYPROGID { get { return (HRESULT)0x80110412; } }
        public static HRESULT COMADMIN_E_AUTHENTICATIONLEVEL { get { return (HRESULT)0x80110413; } }
        public static HRESULT COMADMIN_E_USERPASSWDNOTVALID { get { return (HRESULT)0x80110414; } }
        /// <summary>
        /// 0x0415 to 0x0417 are skipped here.
        /// </summary>
        public static HRESULT COMADMIN_E_CLSIDORIIDMISMATCH { get { return (HRESULT)0x80110418; } }
        public static HRESULT COMADMIN_E_REMOTEINTERFACE { get { return (HRESULT)0x80110419; } }
        public static HRESULT COMADMIN_E_DLLREGISTERSERVER { get { return (HRESULT)0x8011041A; } }
        public static HRESULT COMADMIN_E_NOSERVERSHARE { get { return (HRESULT)0x8011041B; } }
        /// <summary>
        /// 0x041C is skipped between the server share value and this one.
        /// </summary>
        public static HRESULT COMADMIN_E_DLLLOADFAILED { get { return (HRESULT)0x8011041D; } }
        public static HRESULT COMADMIN_E_BADREGISTRYLIBID { get { return (HRESULT)0x8011041E; } }
        public static HRESULT COMADMIN_E_APPDIRNOTFOUND { get { return (HRESULT)0x8011041F; } }
        /// <summary>
        /// 0x0420 to 0x0422 are skipped before this value.
        /// </summary>
        public static HRESULT COMADMIN_E_REGISTRARFAILED { get { return (HRESULT)0x80110423; } }
        /// <summary>
        /// The COMPFILE values from 0x0424 to 0x0429 form one contiguous run about component files.
        /// </summary>
        public static HRESULT COMADMIN_E_COMPFILE_DOESNOTEXIST { get { return (HRESULT)0x80110424; } }
        public static HRESULT COMADMIN_E_COMPFILE_LOADDLLFAIL { get { return (HRESULT)0x80110425; } }
        public static HRESULT COMADMIN_E_COMPFILE_GETCLASSOBJ { get { return (HRESULT)0x80110426; } }
        public static HRESULT COMADMIN_E_COMPFILE_CLASSNOTAVAIL { get { return (HRESULT)0x80110427; } }
        public static HRESULT COMADMIN_E_COMPFILE_BADTLB { get { return (HRESULT)0x80110428; } }
        public static HRESULT COMADMIN_E_COMPFILE_NOTINSTALLABLE { get { return (HRESULT)0x80110429; } }
        /// <summary>
        /// The numbers continue straight on from the COMPFILE run at 0x042A.
        /// </summary>
        public static HRESULT COMADMIN_E_NOTCHANGEABLE { get { return (HRESULT)0x8011042A; } }
        public static HRESULT COMADMIN_E_NOTDELETEABLE { get { return (HRESULT)0x8011042B; } }
        public static HRESULT COMADMIN_E_SESSION { get { return (HRESULT)0x8011042C; } }
        public static HRESULT COMADMIN_E_COMP_MOVE_LOCKED { get { return (HRESULT)0x8011042D; } }
        public static HRESULT COMADMIN_E_COMP_MOVE_BAD_DEST { get { return (HRESULT)0x8011042E; } }
        /// <summary>
        /// 0x042F is skipped.
        /// </summary>
        public static HRESULT COMADMIN_E_REGISTERTLB { get { return (HRESULT)0x80110430; } }
        /// <summary>
        /// 0x0431 and 0x0432 are skipped.
        /// </summary>
        public static HRESULT COMADMIN_E_SYSTEMAPP { get { return (HRESULT)0x80110433; } }
        public static HRESULT COMADMIN_E_COMPFILE_NOREGISTRAR { get { return (HRESULT)0x80110434; } }
        public static HRESULT COMADMIN_E_COREQCOMPINSTALLED { get { return (HRESULT)0x80110435; } }
        public static HRESULT COMADMIN_E_SERVICENOTINSTALLED { get { return (HRESULT)0x80110436; } }
        public static HRESULT COMADMIN_E_PROPERTYSAVEFAILED { get { return (HRESULT)0x80110437; } }
        public static HRESULT COMADMIN_E_OBJECTEXISTS { get { return (HRESULT)0x80110438; } }
        public static HRESULT COMADMIN_E_COMPONENTEXISTS { get { return (HRESULT)0x80110439; } }
        /// <summary>
        /// 0x043A is skipped.
        /// </summary>
        public static HRESULT COMADMIN_E_REGFILE_CORRUPT { get { return (HRESULT)0x8011043B; } }
        public static HRESULT COMADMIN_E_PROPERTY_OVERFLOW { get { return (HRESULT)0x8011043C; } }
        /// <summary>
        /// 0x043D is skipped.
        /// </summary>
        public static HRESULT COMADMIN_E_NOTINREGISTRY { get { return (HRESULT)0x8011043E; } }
        public static HRESULT COMADMIN_E_OBJECTNOTPOOLABLE { get { return (HRESULT)0x8011043F; } }
        /// <summary>
        /// The numbers jump from 0x043F to 0x0446 and then run without a break to 0x0451.
        /// </summary>
        public static HRESULT COMADMIN_E_APPLID_MATCHES_CLSID { get { return (HRESULT)0x80110446; } }
        public static HRESULT COMADMIN_E_ROLE_DOES_NOT_EXIST { get { return (HRESULT)0x80110447; } }
        public static HRESULT COMADMIN_E_START_APP_NEEDS_COMPONENTS { get { return (HRESULT)0x80110448; } }
        public static HRESULT COMADMIN_E_REQUIRES_DIFFERENT_PLATFORM { get { return (HRESULT)0x80110449; } }
        public static HRESULT COMADMIN_E_CAN_NOT_EXPORT_APP_PROXY { get { return (HRESULT)0x8011044A; } }
        public static HRESULT COMADMIN_E_CAN_NOT_START_APP { get { return (HRESULT)0x8011044B; } }
        public static HRESULT COMADMIN_E_CAN_NOT_EXPORT_SYS_APP { get { return (HRESULT)0x8011044C; } }
        public static HRESULT COMADMIN_E_CANT_SUBSCRIBE_TO_COMPONENT { get { return (HRESULT)0x8011044D; } }
        public static HRESULT COMADMIN_E_EVENTCLASS_CANT_BE_SUBSCRIBER { get { return (HRESULT)0x8011044E; } }
        public static HRESULT COMADMIN_E_LIB_APP_PROXY_INCOMPATIBLE { get { return (HRESULT)0x8011044F; } }
        public static HRESULT COMADMIN_E_BASE_PARTITION_ONLY { get { return (HRESULT)0x80110450; } }
        public static HRESULT COMADMIN_E_START_APP_DISABLED { get { return (HRESULT)0x80110451; } }
        /// <summary>
        /// The CAT partition values start at 0x0457 after a gap from 0x0452.
        /// </summary>
        public static HRESULT COMADMIN_E_CAT_DUPLICATE_PARTITION_NAME { get { return (HRESULT)0x80110457; } }
        public static HRESULT COMADMIN_E_CAT_INVALID_PARTITION_NAME { get { return (HRESULT)0x80110458; } }
        public static HRESULT COMADMIN_E_CAT_PARTITION_IN_USE { get { return (HRESULT)0x80110459; } }
        public static HRESULT COMADMIN_E_FILE_PARTITION_DUPLICATE_FILES { get { return (HRESULT)0x8011045A; } }
        public static HRESULT COMADMIN_E_CAT_IMPORTED_COMPONENTS_NOT_ALLOWED { get { return (HRESULT)0x8011045B; } }
        public static HRESULT COMADMIN_E_AMBIGUOUS_APPLICATION_NAME { get { return (HRESULT)0x8011045C; } }
        public static HRESULT COMADMIN_E_AMBIGUOUS_PARTITION_NAME { get { return (HRESULT)0x8011045D; } }
        /// <summary>
        /// The REGDB values occupy 0x0472 to 0x0475, a separate block well after the partition-name
        /// values.
        /// </summary>
        public static HRESULT COMADMIN_E_REGDB_NOTINITIALIZED { get { return (HRESULT)0x80110472; } }
        public static HRESULT COMADMIN_E_REGDB_NOTOPEN { get { return (HRESULT)0x80110473; } }
        public static HRESULT COMADMIN_E_REGDB_SYSTEMERR { get { return (HRESULT)0x80110474; } }
        public static HRESULT COMADMIN_E_REGDB_ALREADYRUNNING { get { return (HRESULT)0x80110475; } }
        /// <summary>
        /// The migration and bitness values run from 0x0480 to 0x0486 without a break.
        /// </summary>
        public static HRESULT COMADMIN_E_MIG_VERSIONNOTSUPPORTED { get { return (HRESULT)0x80110480; } }
        public static HRESULT COMADMIN_E_MIG_SCHEMANOTFOUND { get { return (HRESULT)0x80110481; } }
        public static HRESULT COMADMIN_E_CAT_BITNESSMISMATCH { get { return (HRESULT)0x80110482; } }
        public static HRESULT COMADMIN_E_CAT_UNACCEPTABLEBITNESS { get { return (HRESULT)0x80110483; } }
        public static HRESULT COMADMIN_E_CAT_WRONGAPPBITNESS { get { return (HRESULT)0x80110484; } }
        public static HRESULT COMADMIN_E_CAT_PAUSE_RESUME_NOT_SUPPORTED { get { return (HRESULT)0x80110485; } }
        /// <summary>
        /// This is the highest code in this COM+ region. The next value with the same high word is
        /// the queued-component block at 0x0600.
        /// </summary>
        public static HRESULT COMADMIN_E_CAT_SERVERFAULT { get { return (HRESULT)0x80110486; } }

        #endregion

        #region COMQC

        /// <summary>
        /// The queued-component values share the 0x8011 high word with COM+ administration. They
        /// are placed here, ahead of the rest of COMADMIN, so that the whole file stays in
        /// ascending numeric order.
        /// </summary>
        public static HRESULT COMQC_E_APPLICATION_NOT_QUEUED { get { return (HRESULT)0x80110600; } }
        /// <summary>
        /// Codes 0x0600 to 0x0606 are contiguous.
        /// </summary>
        public static HRESULT COMQC_E_NO_QUEUEABLE_INTERFACES { get { return (HRESULT)0x80110601; } }
        public static HRESULT COMQC_E_QUEUING_SERVICE_NOT_AVAILABLE { get { return (HRESULT)0x80110602; } }
        public static HRESULT COMQC_E_NO_IPERSISTSTREAM { get { return (HRESULT)0x80110603; } }
        public static HRESULT COMQC_E_BAD_MESSAGE { get { return (HRESULT)0x80110604; } }
        public static HRESULT COMQC_E_UNAUTHENTICATED { get { return (HRESULT)0x80110605; } }
        /// <summary>
        /// This is the last queued-component code. The MSDTC value follows at 0x0701 under the same
        /// high word.
        /// </summary>
        public static HRESULT COMQC_E_UNTRUSTED_ENQUEUER { get { return (HRESULT)0x80110606; } }

        #endregion

        #region MSDTC

        /// <summary>
        /// This is the only MSDTC value listed. It shares facility 0x11 with its neighbors, so the
        /// facility alone cannot tell it apart from a COM+ administration code. Compare the full
        /// value instead.
        /// </summary>
        public static HRESULT MSDTC_E_DUPLICATE_RESOURCE { get { return (HRESULT)0x80110701; } }

        #endregion

        #region COMADMIN

        /// <summary>
        /// The second COMADMIN region continues at 0x0808. It is split from the first only so that
        /// the listed values keep rising through COMQC and MSDTC.
        /// </summary>
        public static HRESULT COMADMIN_E_OBJECT_PARENT_MISSING { get { return (HRESULT)0x80110808; } }
        /// <summary>
        /// 0x0808 and 0x0809 are contiguous, and the run goes on to 0x080B.
        /// </summary>
        public static HRESULT COMADMIN_E_OBJECT_DOES_NOT_EXIST { get { return (HRESULT)0x80110809; } }
        public static HRESULT COMADMIN_E_APP_NOT_RUNNING { get { return (HRESULT)0x8011080A; } }
        public static HRESULT COMADMIN_E_INVALID_PARTITION { get { return (HRESULT)0x8011080B; } }
        /// <summary>
        /// 0x080C is skipped before this value.
        /// </summary>
        public static HRESULT COMADMIN_E_SVCAPP_NOT_POOLABLE_OR_RECYCLABLE { get { return (HRESULT)0x8011080D; } }
        /// <summary>
        /// The numbers run on from 0x080D to 0x080F.
        /// </summary>
        public static HRESULT COMADMIN_E_USER_IN_SET { get { return (HRESULT)0x8011080E; } }
        public static HRESULT COMADMIN_E_CANTRECYCLELIBRARYAPPS { get { return (HRESULT)0x8011080F; } }
        /// <summary>
        /// 0x0810 is skipped, so the run resumes at 0x0811 and continues without a break to 0x0824.
        /// </summary>
        public static HRESULT COMADMIN_E_CANTRECYCLESERVICEAPPS { get { return (HRESULT)0x80110811; } }
        public static HRESULT COMADMIN_E_PROCESSALREADYRECYCLED { get { return (HRESULT)0x80110812; } }
        public static HRESULT COMADMIN_E_PAUSEDPROCESSMAYNOTBERECYCLED { get { return (HRESULT)0x80110813; } }
        public static HRESULT COMADMIN_E_CANTMAKEINPROCSERVICE { get { return (HRESULT)0x80110814; } }
        /// <summary>
        /// A property named by a class identifier is still held as a plain HRESULT value. The name
        /// only labels the code.
        /// </summary>
        public static HRESULT COMADMIN_E_PROGIDINUSEBYCLSID { get { return (HRESULT)0x80110815; } }
        public static HRESULT COMADMIN_E_DEFAULT_PARTITION_NOT_IN_SET { get { return (HRESULT)0x80110816; } }
        public static HRESULT COMADMIN_E_RECYCLEDPROCESSMAYNOTBEPAUSED { get { return (HRESULT)0x80110817; } }
        public static HRESULT COMADMIN_E_PARTITION_ACCESSDENIED { get { return (HRESULT)0x80110818; } }
        public static HRESULT COMADMIN_E_PARTITION_MSI_ONLY { get { return (HRESULT)0x80110819; } }
        /// <summary>
        /// The name keeps its literal "1_0" segment as declared, and callers must reference it
        /// exactly.
        /// </summary>
        public static HRESULT COMADMIN_E_LEGACYCOMPS_NOT_ALLOWED_IN_1_0_FORMAT { get { return (HRESULT)0x8011081A; } }
        public static HRESULT COMADMIN_E_LEGACYCOMPS_NOT_ALLOWED_IN_NONBASE_PARTITIONS { get { return (HRESULT)0x8011081B; } }
        /// <summary>
        /// The COMP_MOVE values here (0x081C to 0x081E) are separate from COMP_MOVE_LOCKED and
        /// COMP_MOVE_BAD_DEST at 0x042D and 0x042E in the first region.
        /// </summary>
        public static HRESULT COMADMIN_E_COMP_MOVE_SOURCE { get { return (HRESULT)0x8011081C; } }
        public static HRESULT COMADMIN_E_COMP_MOVE_DEST { get { return (HRESULT)0x8011081D; } }
        public static HRESULT COMADMIN_E_COMP_MOVE_PRIVATE { get { return (HRESULT)0x8011081E; } }
        public static HRESULT COMADMIN_E_BASEPARTITION_REQUIRED_IN_SET { get { return (HRESULT)0x8011081F; } }
        public static HRESULT COMADMIN_E_CANNOT_ALIAS_EVENTCLASS { get { return (HRESULT)0x80110820; } }
        public static HRESULT COMADMIN_E_PRIVATE_ACCESSDENIED { get { return (HRESULT)0x80110821; } }
        public static HRESULT COMADMIN_E_SAFERINVALID { get { return (HRESULT)0x80110822; } }
        public static HRESULT COMADMIN_E_REGISTRY_ACCESSDENIED { get { return (HRESULT)0x80110823; } }
        /// <summary>
        /// This is the highest COM+ code in the file. The FLT values that follow use a different
        /// high word, 0x801F.
        /// </summary>
        public static HRESULT COMADMIN_E_PARTITIONS_DISABLED { get { return (HRESULT)0x80110824; } }

        #endregion

        #region FLT

        /// <summary>
        /// A registered Filter Manager operation callback has returned an invalid status code.
        /// Stops callbacks from processing a particular operation.
        /// </summary>
        public static HRESULT ERROR_FLT_NO_HANDLER_DEFINED { get { return (HRESULT)0x801F0001; } }
        /// <summary>
        /// The specified FLT_CONTEXT is already defined for the calling minifilter driver.
        /// </summary>
        public static HRESULT ERROR_FLT_CONTEXT_ALREADY_DEFINED { get { return (HRESULT)0x801F0002; } }
        /// <summary>
        /// The asynchronous request for the I/O data did not complete until cancel processing took place.
        /// </summary>
        public static HRESULT ERROR_FLT_INVALID_ASYNCHRONOUS_REQUEST { get { return (HRESULT)0x801F0003; } }
        /// <summary>
        /// A pre/post callback must fail the I/O operation that could have used the Fast I/O path.
        /// </summary>
        public static HRESULT ERROR_FLT_DISALLOW_FAST_IO { get { return (HRESULT)0x801F0004; } }
        /// <summary>
        /// The file name specified is invalid.
        /// </summary>
        public static HRESULT ERROR_FLT_INVALID_NAME_REQUEST { get { return (HRESULT)0x801F0005; } }
        /// <summary>
        /// Volume opens that pass STATUS_FLT_DO_NOT_ATTACH return this error when volume attach is actually prevented.
        /// </summary>
        public static HRESULT ERROR_FLT_NOT_SAFE_TO_POST_OPERATION { get { return (HRESULT)0x801F0006; } }
        /// <summary>
        /// The Filter Manager was not successfully initialized.
        /// </summary>
        public static HRESULT ERROR_FLT_NOT_INITIALIZED { get { return (HRESULT)0x801F0007; } }
        /// <summary>
        /// The corresponding minifilter was unable to attach to the volume at this time.
        /// </summary>
        public static HRESULT ERROR_FLT_FILTER_NOT_READY { get { return (HRESULT)0x801F0008; } }
        /// <summary>
        /// The minifilter driver must complete and release all resources in the post operation callback before processing continues.
        /// </summary>
        public static HRESULT ERROR_FLT_POST_OPERATION_CLEANUP { get { return (HRESULT)0x801F0009; } }
        /// <summary>
        /// An error occurred and this FLT_PORT will not ever become available.
        /// The FLT_PORT will be removed when this status is returned.
        /// </summary>
        public static HRESULT ERROR_FLT_INTERNAL_ERROR { get { return (HRESULT)0x801F000A; } }
        /// <summary>
        /// The FLT_PORT is being deleted and so cannot be connected to.
        /// </summary>
        public static HRESULT ERROR_FLT_DELETING_OBJECT { get { return (HRESULT)0x801F000B; } }
        /// <summary>
        /// The minifilter must be using non_paged_pool for this resource.
        /// </summary>
        public static HRESULT ERROR_FLT_MUST_BE_NONPAGED_POOL { get { return (HRESULT)0x801F000C; } }
        /// <summary>
        /// Internal use only.
        /// </summary>
        public static HRESULT ERROR_FLT_DUPLICATE_ENTRY { get { return (HRESULT)0x801F000D; } }
        /// <summary>
        /// Disables callbacks from the cancel-safe I/O Queue that are normally generated when IoMarkIrpPending is called.
        /// </summary>
        public static HRESULT ERROR_FLT_CBDQ_DISABLED { get { return (HRESULT)0x801F000E; } }
        /// <summary>
        /// A driver returns this error code in a filterAttach callback to abort the device attachment process without stopping the minifilter driver.
        /// </summary>
        public static HRESULT ERROR_FLT_DO_NOT_ATTACH { get { return (HRESULT)0x801F000F; } }
        /// <summary>
        /// A minifilter driver returns this error code in a filterDetach callback routine to ensure that the FltMgr retains its attachment irrespective of whether the minifilter driver is actually unloaded.
        /// </summary>
        public static HRESULT ERROR_FLT_DO_NOT_DETACH { get { return (HRESULT)0x801F0010; } }
        /// <summary>
        /// An instance with the specified altitude already exists in the system.
        /// </summary>
        public static HRESULT ERROR_FLT_INSTANCE_ALTITUDE_COLLISION { get { return (HRESULT)0x801F0011; } }
        /// <summary>
        /// An instance with the specified name already exists in the system.
        /// </summary>
        public static HRESULT ERROR_FLT_INSTANCE_NAME_COLLISION { get { return (HRESULT)0x801F0012; } }
        /// <summary>
        /// The specified filter cannot be found in the system.
        /// </summary>
        public static HRESULT ERROR_FLT_FILTER_NOT_FOUND { get { return (HRESULT)0x801F0013; } }
        /// <summary>
        /// The specified volume cannot be found in the system.
        /// </summary>
        public static HRESULT ERROR_FLT_VOLUME_NOT_FOUND { get { return (HRESULT)0x801F0014; } }
        /// <summary>
        /// The specified instance cannot be found in the system.
        /// </summary>
        public static HRESULT ERROR_FLT_INSTANCE_NOT_FOUND { get { return (HRESULT)0x801F0015; } }
        /// <summary>
        /// No registered context allocation structure found.
        /// </summary>
        public static HRESULT ERROR_FLT_CONTEXT_ALLOCATION_NOT_FOUND { get { return (HRESULT)0x801F0016; } }
        /// <summary>
        /// An invalid parameter was specified during context registration.
        /// </summary>
        public static HRESULT ERROR_FLT_INVALID_CONTEXT_REGISTRATION { get { return (HRESULT)0x801F0017; } }
        /// <summary>
        /// The name requested was not found in a Filter Manager name cache and could not be retrieved from the file system.
        /// </summary>
        public static HRESULT ERROR_FLT_NAME_CACHE_MISS { get { return (HRESULT)0x801F0018; } }
        /// <summary>
        /// No device object was found for a given volume name.
        /// </summary>
        public static HRESULT ERROR_FLT_NO_DEVICE_OBJECT { get { return (HRESULT)0x801F0019; } }

        #endregion
    }
}
