/*
 * Declares the printer-level contract on top of the generic logical-device properties inherited
 * from CIM_LogicalDevice. Every member here is an abstract read-only property, so a concrete
 * printer class must supply each getter, typically by reading the named value from the wrapped
 * management object the way CIM_LogicalDevice does. The wrapped object enters only through the
 * protected constructor and is passed straight down the base chain.
 */
#region Using Directitves

using System.Management;
using System.Runtime.InteropServices;

#endregion

namespace System.Native.WMI
{
    [Abstract]
    [AMENDMENT]
    [Guid("8502C54A-5FBB-11D2-AAC1-006008C78BC7")]
    internal abstract class CIM_Printer : CIM_LogicalDevice
    {
        public abstract string[] AvailableJobSheets
        {
            get;
        }

        /// <summary>
        /// Codes come back as raw ushort values rather than an enum, so callers interpret the
        /// numbers themselves; the same holds for the other ushort and ushort[] members below.
        /// </summary>
        public abstract ushort[] Capabilities
        {
            get;
        }

        public abstract string[] CapabilityDescriptions
        {
            get;
        }

        public abstract string[] CharSetsSupported
        {
            get;
        }

        public abstract ushort[] CurrentCapabilities
        {
            get;
        }

        public abstract string CurrentCharSet
        {
            get;
        }

        public abstract ushort CurrentLanguage
        {
            get;
        }

        public abstract string CurrentMimeType
        {
            get;
        }

        public abstract string CurrentNaturalLanguage
        {
            get;
        }

        public abstract string CurrentPaperType
        {
            get;
        }

        public abstract ushort[] DefaultCapabilities
        {
            get;
        }

        public abstract uint DefaultCopies
        {
            get;
        }

        public abstract ushort DefaultLanguage
        {
            get;
        }

        public abstract string DefaultMimeType
        {
            get;
        }

        public abstract uint DefaultNumberUp
        {
            get;
        }

        public abstract string DefaultPaperType
        {
            get;
        }

        public abstract ushort DetectedErrorState
        {
            get;
        }

        public abstract string[] ErrorInformation
        {
            get;
        }

        public abstract uint HorizontalResolution
        {
            get;
        }

        public abstract uint JobCountSinceLastReset
        {
            get;
        }

        public abstract ushort[] LanguagesSupported
        {
            get;
        }

        public abstract ushort MarkingTechnology
        {
            get;
        }

        public abstract uint MaxCopies
        {
            get;
        }

        public abstract uint MaxNumberUp
        {
            get;
        }

        public abstract uint MaxSizeSupported
        {
            get;
        }

        public abstract string[] MimeTypesSupported
        {
            get;
        }

        public abstract string[] NaturalLanguagesSupported
        {
            get;
        }

        public abstract ushort[] PaperSizesSupported
        {
            get;
        }

        public abstract string[] PaperTypesAvailable
        {
            get;
        }

        public abstract ushort PrinterStatus
        {
            get;
        }

        /// <summary>
        /// Typed as DateTime while the inherited time properties use Timestamp; since Timestamp
        /// converts implicitly to DateTime, an override can return a Timestamp directly.
        /// </summary>
        public abstract DateTime TimeOfLastReset
        {
            get;
        }

        public abstract uint VerticalResolution
        {
            get;
        }

        /// <summary>
        /// The DisposableValue argument cannot wrap a null object, because its own constructor
        /// throws in that case.
        /// </summary>
        protected CIM_Printer(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
    }
}
