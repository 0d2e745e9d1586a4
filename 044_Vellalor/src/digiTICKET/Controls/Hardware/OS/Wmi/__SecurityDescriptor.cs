namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi
{
    using System;
    using System.Management;
    using System.Security.AccessControl;

    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa393427(v=vs.85).aspx
    /// </remarks>
    internal abstract class __SecurityDescriptor
    {
        /// <summary>
        /// Gets the access control information, which specifies explicit access control over a CIM resource.
        /// The DACL member of the CIM_DataFile class is not supported.
        /// </summary>
        /// <remarks>
        /// Array of ACE instances representation DACLs.
        ///  May be null or empty, indicating unrestricted access.
        /// </remarks>
        public __ACE[] DACL { get; private set; }

        /// <summary>
        /// Gets a flag, which identifies the attributes of an object's ACL.
        /// </summary>
        /// <remarks>
        /// An integer that specifies a set of control bits which qualify the meaning of the RelativeSecurityDescriptor
        /// and its ACL members. The control bits apply to the security descriptor as a whole.
        /// </remarks>
        public virtual uint ControlFlags { get; private set; }

        /// <summary>
        /// Gets the group file security information.
        /// </summary>
        public __ACE Group { get; private set; }

        /// <summary>
        /// Gets the owner file security information.
        /// </summary>
        public __ACE Owner { get; private set; }

        /// <summary>
        /// Gets the system access control list file security information.
        /// The SACL member of the CIM_DataFile and Win32_Share classes is not supported.
        /// </summary>
        public __ACE SACL { get; private set; }

        /// <summary>
        /// Gets the security descriptor creation time (GMT format). 
        /// </summary>
        public ulong TIME_CREATED { get; private set; }

        /// <summary>
        /// Only derived types can construct this. TIME_CREATED counts 100-nanosecond intervals
        /// since 1601 in UTC, the FILETIME layout, so DateTime.FromFileTimeUtc converts it.
        /// ControlFlags holds raw bits that can be cast to
        /// System.Security.AccessControl.ControlFlags for testing. A null or empty DACL means
        /// unrestricted access.
        /// </summary>
        protected __SecurityDescriptor() { }
    }
}
