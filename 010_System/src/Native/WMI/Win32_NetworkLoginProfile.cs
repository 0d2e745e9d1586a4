using System;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
    /// <summary>
    /// Read-only wrapper over one Win32_NetworkLoginProfile management object, one per network
    /// logon account. Each getter reads its named property afresh on every access, and nothing is
    /// cached. The Privileges attribute names the privilege tag this management class carries,
    /// alongside its provider and GUID qualifiers. Caption, Description and SettingID override
    /// CIM_Setting members; every other property exists only here.
    /// </summary>
    [Privileges("SeRestorePrivilege")]
    [ProviderAttribute("CIMWin32")]
    [DynamicAttribute]
    [Guid("8502C4E7-5FBB-11D2-AAC1-006008C78BC7")]
    [AMENDMENT]
    class Win32_NetworkLoginProfile : CIM_Setting
    {
        /// <summary>
        /// Date the user's account expires.
        /// </summary>
        public DateTime AccountExpires
        {
            get { return ManagementBaseObjectExtends.GetValue<DateTime>(ManagementObject, "AccountExpires"); }
        }
        /// <summary>
        /// Predefined, Administrator-level set of operations that the user is authorized to perform on a system resource corresponding to the SettingID.
        /// </summary>
        public uint AuthorizationFlags
        {
            // AuthorizationFlags, Flags and Privileges are returned as raw uint codes with no enum
            // mapping. Any bit testing or code comparison happens in the caller.
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "AuthorizationFlags"); }
        }
        /// <summary>
        /// Number of times a bad password has been entered for this account, up to a maximum of 32,767.
        /// </summary>
        public uint BadPasswordCount
        {
            // The documented cap of 32,767 fits easily in the uint read here.
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "BadPasswordCount"); }
        }
        /// <summary>
        /// Short description of the network logon. The value is the same as the SettingID property.
        /// </summary>
        public override string Caption
        {
            // Caption and Description carry the same text as SettingID, so any of the three
            // identifies the account. SettingID is the one defined by CIM_Setting.
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Caption"); }
        }
        /// <summary>
        /// Language code page for the user.
        /// </summary>
        public uint CodePage
        {
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "CodePage"); }
        }
        /// <summary>
        /// Arbitrary text string associated with the object.
        /// </summary>
        public string Comment
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Comment"); }
        }
        /// <summary>
        /// Geographical region for the user's language of choice.
        /// </summary>
        public uint CountryCode
        {
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "CountryCode"); }
        }
        /// <summary>
        /// Description of the user account. The value is the same as the SettingID property.
        /// <para>Windows NT:  Representative values that may appear in this property are Gateway, Guest, and Printqueue.</para>
        /// </summary>
        public override string Description
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Description"); }
        }
        /// <summary>
        /// Flag values are defined in the LMAccess.h file available in the Microsoft Windows Platform SDK.
        /// </summary>
        public uint Flags
        {
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "Flags"); }
        }
        /// <summary>
        /// Full name of the user.
        /// </summary>
        public string FullName
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "FullName"); }
        }
        /// <summary>
        /// User home directory for use by client-server applications.
        /// </summary>
        public string HomeDirectory
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "HomeDirectory"); }
        }
        /// <summary>
        /// Drive letter of the user home directory for use by the client-server applications.
        /// </summary>
        public string HomeDirectoryDrive
        {
            // Only the drive letter is held here. The full home path is in HomeDirectory, and the
            // two are read independently.
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "HomeDirectoryDrive"); }
        }
        /// <summary>
        /// Date and time the user last logged off. A value in the age is stored as a negative number. 
        /// A value of Jan 1, 1970, GMT, indicates that the age value is not computed. A value of Jan 1, 1901, 
        /// GMT, indicates that a date cannot be specified.
        /// </summary>
        public DateTime LastLogoff
        {
            // The sentinel dates listed in this summary and in LastLogon, PasswordAge and
            // PasswordExpires arrive as ordinary DateTime values. Code that displays or compares
            // these dates has to test for the 1970-01-01 and 1901-01-01 markers itself.
            get { return ManagementBaseObjectExtends.GetValue<DateTime>(ManagementObject, "LastLogoff"); }
        }
        /// <summary>
        /// Date and time an attempt was last made by the user to log on to the server. A value in the age is stored as a 
        /// negative number. A value of Jan 1, 1970, GMT, indicates that the age value is not computed. A value of Jan 1, 
        /// 1901, GMT, indicates that a date cannot be specified.
        /// <para>If the user did not log on successfully, the LastLogon property has a zero value and the NumberOfLogons property has a nonzero value.</para>
        /// </summary>
        public DateTime LastLogon
        {
            get { return ManagementBaseObjectExtends.GetValue<DateTime>(ManagementObject, "LastLogon"); }
        }
        /// <summary>
        /// Times the user is allowed to log on. This value is a 21-byte (168-bit) string that corresponds to the 168 hours in one week. 
        /// Each bit, determined by setting the value to 1, indicates that the user is allowed to log on for the corresponding hour.
        /// <para>The first bit (bit 0, word 0) is Sunday, 0:00 to 0:59; the second bit (bit 1, word 0) is Sunday, 1:00 to 1:59; and so on.</para>
        /// <para><b>Value</b></para>
        /// <para><b>Meaning</b></para>
        /// <para>NULL</para>
        /// <para>Default. This indicates that there is no time limit on permitted logons.</para>
        /// <para>Octal string of length 168</para>
        /// <para>Times during the day or night the user is allowed to log on.</para>
        /// <para>Windows NT: If the "Log on to" list is empty, this property is ignored.</para>
        /// </summary>
        public string LogonHours
        {
            // The 168 bits are 7 days × 24 hours, 8 bits to a byte, counted from Sunday 0:00. For
            // example, Monday 9:00 is hour 1×24 + 9 = 33, which is byte 33 / 8 = 4, bit 33 % 8 =
            // 1. A null value means no time limit, not "no hours allowed".
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "LogonHours"); }
        }
        /// <summary>
        /// Machine where user last logged on (Windows NT only).
        /// </summary>
        public string LogonServer
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "LogonServer"); }
        }
        /// <summary>
        /// Maximum amount of storage space, in bytes, allowed for the user.
        /// <para>Windows NT: If MaximumStorage = 0xffffffff, there is no limit for the amount of storage space.</para>
        /// </summary>
        public ulong MaximumStorage
        {
            // The value is read as the 64-bit unsigned type the class reports. The "no limit" marker
            // 0xffffffff arrives as 4294967295, not as ulong.MaxValue, and comparisons must use
            // the 32-bit value.
            get { return ManagementBaseObjectExtends.GetValue<ulong>(ManagementObject, "MaximumStorage"); }
        }
        /// <summary>
        /// Name of the user account.
        /// </summary>
        public string Name
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Name"); }
        }
        /// <summary>
        /// Number of times the user has logged on successfully.
        /// </summary>
        public uint NumberOfLogons
        {
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "NumberOfLogons"); }
        }
        /// <summary>
        /// Optional parameter string for the user account.
        /// </summary>
        public string Parameters
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Parameters"); }
        }
        /// <summary>
        /// Elapsed time since the user's password has been changed. A value in the age is stored as a negative number. 
        /// A value of Jan 1, 1970, GMT, indicates that the age value is not computed. A value of Jan 1, 1901, GMT, 
        /// indicates that a date cannot be specified.
        /// </summary>
        public DateTime PasswordAge
        {
            get { return ManagementBaseObjectExtends.GetValue<DateTime>(ManagementObject, "PasswordAge"); }
        }
        /// <summary>
        /// Date and time the user's password expires. A value in the age is stored as a negative number. A value of 
        /// Jan 1, 1970, GMT, indicates that the age value is not computed. A value of Jan 1, 1901, GMT, indicates that 
        /// a date cannot be specified.
        /// </summary>
        public DateTime PasswordExpires
        {
            get { return ManagementBaseObjectExtends.GetValue<DateTime>(ManagementObject, "PasswordExpires"); }
        }
        /// <summary>
        /// Relative identifier of the global group assigned as the primary group of the user.
        /// </summary>
        public uint PrimaryGroupId
        {
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "PrimaryGroupId"); }
        }
        /// <summary>
        /// Level of privilege assigned to the user account.
        /// </summary>
        public uint Privileges
        {
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "Privileges"); }
        }
        /// <summary>
        /// Path to the user's profile.
        /// </summary>
        public string Profile
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Profile"); }
        }
        /// <summary>
        /// Path for the user's logon script file.
        /// </summary>
        public string ScriptPath
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "ScriptPath"); }
        }
        /// <summary>
        /// Identifier of the user account. The value is an instance of the Win32_Account class.
        /// </summary>
        public override string SettingID
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "SettingId"); }
        }
        /// <summary>
        /// Number of time units per week. For example, if units are in days, set this value to 7.
        /// </summary>
        public uint UnitsPerWeek
        {
            // When the unit is hours this is 168, the same count as the bits in LogonHours. When
            // the unit is days it is 7, as in the summary.
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "UnitsPerWeek"); }
        }
        /// <summary>
        /// Arbitrary, administrator comment associated with the user.
        /// </summary>
        public string UserComment
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "UserComment"); }
        }
        /// <summary>
        /// Identification number assigned to the user for this account.
        /// </summary>
        public uint UserId
        {
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "UserId"); }
        }
        /// <summary>
        /// Type of account. For example: an LM host, an LM workstation, or an LM server.
        /// </summary>
        public string UserType
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "UserType"); }
        }
        /// <summary>
        /// Workstations or domains from which the user is permitted to log on to the network. If there are no entries in "Log on to," 
        /// the user can log on from any computer that uses the account database if the network is using the Windows NT domain 
        /// database. If the network is user-level security and there are no entries, the user cannot log on from any computer.
        /// </summary>
        public string Workstations
        {
            // An empty value does not carry one meaning. It allows any computer under the domain
            // database but none under user-level security, so it cannot be read as unrestricted
            // without knowing the security mode.
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Workstations"); }
        }

        /// <summary>
        /// The management object goes straight to the base class, and all getters read through it.
        /// It must stay usable for as long as this profile's properties are read.
        /// </summary>
        public Win32_NetworkLoginProfile(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        { }
    }
}
