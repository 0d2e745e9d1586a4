namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi
{
    using System;
    using System.Management;
    using System.Native;
    using System.Security.AccessControl;

    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa393439(v=vs.85).aspx
    /// </remarks>
    internal abstract class __ACE : __SecurityRelatedClass
    {
        /// <summary>
        /// Gets the custom setting for an ACE.
        /// </summary>
        /// <remarks>
        /// Access mask associated with the ACE.
        /// </remarks>
        public virtual AccessMask AccessMask { get; private set; }

        /// <summary>
        /// Gets a set of bit flags that control ACE propagation to child objects.
        /// </summary>
        public AceFlags AceFlags { get; private set; }

        /// <summary>
        /// Gets the type of ACE data.
        /// </summary>
        public AceType AceType { get; private set; }

        /// <summary>
        /// Gets the type of object that can inherit the ACE.
        /// </summary>
        public Guid GuidInheritedObjectType { get; private set; }

        /// <summary>
        /// Gets the type of object to which the ACE applies.
        /// </summary>
        public Guid GuidObjectType { get; private set; }

        /// <summary>
        /// TIME_CREATED is presented in 100 nanoseconds since January 1, 1601.
        /// Security and sharing descriptor creation time in GMT.
        /// </summary>
        /// <remarks>
        /// The TIME_CREATED property is presented in 100 nanoseconds since January 1, 1601.
        /// Applications can rely on this time being in GMT time. 
        /// </remarks>
        public ulong TIME_CREATED { get; private set; }

        /// <summary>
        /// Gets the AUTHORITY, DOMAINNAME, NAME, and SID that comprise the user, group, or process to which the ACE applies.
        /// </summary>
        public __Trustee Trustee { get; private set; }

        /// <summary>
        /// Only derived types can construct this. AccessMask is virtual so subclasses can override
        /// it. TIME_CREATED uses the FILETIME layout in UTC; DateTime.FromFileTimeUtc converts it.
        /// Unset Guid properties read as Guid.Empty.
        /// </summary>
        protected __ACE() { }
    }
}
