/*
 * Wraps a device enumerated by setup and exposes its parent, children, setup class, unified device
 * properties and the values under its device registry key. All data comes from the
 * DeviceInfoElementContext given to the constructor. Children, parent, setup class and the
 * registry value names are deferred through OnDemand wrappers to private factory methods, while
 * the two dictionaries are backed by delegates into the context and the registry. Related nodes
 * become elements through the static factories, which try a device interface first and fall back
 * to a plain setup device, each read from a short-lived device info set.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using System.Native.DeviceManagement.Headers;
using System.Security.AccessControl;

namespace System.Native.DeviceManagement
{
    internal class DeviceInfoElement : DeviceNode, IDeviceInfoElement
    {
        private OnDemand<IReadOnlyList<IDeviceInfoElement>> _Children;
        private OnDemand<IEnumerable<string>> _CustomRegistryPropertyKeys;
        private OnDemand<IDeviceInfoElement> _Parent;
        private OnDemand<DeviceClass> _SetupClass;

        protected DeviceInfoElementContext Context { get; private set; }

        protected IEnumerable<string> CustomRegistryPropertyKeys
        {
            get { return _CustomRegistryPropertyKeys.Value; }
        }

        internal DeviceInfoElement( DeviceInfoElementContext context )
            : base( context.DeviceInfoData.DevInst )
        {
            if ( context == null )
                throw new ArgumentNullException( "context" );

            Context = context;

            _Parent = new OnDemand<IDeviceInfoElement>( GetParent );
            _Children = new OnDemand<IReadOnlyList<IDeviceInfoElement>>( GetChildren );

            // One delegate from the context supplies the key list and another reads each value.
            DeviceProperties = new PropertyDictionary<PKEY, object>( 
                Context.GetDevicePropertyKeys, key => Context.GetDeviceProperty( key ) );

            // TryGetCustomRegistryProperty opens the device registry key again on every call it
            // receives.
            CustomRegistryProperties = new LazyReadOnlyDelegateDictionary<string, object>
                ( TryGetCustomRegistryProperty );       

            _CustomRegistryPropertyKeys = new OnDemand<IEnumerable<string>>
                ( GetCustomRegistryPropertyKeys );

            _SetupClass = new OnDemand<DeviceClass>( 
                () => new DeviceClass( Context.DeviceInfoData.ClassGuid ) );
        }

        public IReadOnlyList<IDeviceInfoElement> Children
        {
            get { return _Children.Value; }
        }

        public IReadOnlyDictionary<string, object> CustomRegistryProperties { get; private set; }

        public IReadOnlyDictionary<PKEY, object> DeviceProperties { get; private set; }

        public IDeviceInfoElement Parent
        {
            get { return _Parent.Value; }
        }

        public override DeviceClass SetupClass
        {
            get { return _SetupClass.Value; }
        }

        /// <summary>
        /// Keeps one entry per base child in the same order and stores null where neither an
        /// interface nor a setup device could be created, so Children can contain nulls.
        /// </summary>
        private IReadOnlyList<IDeviceInfoElement> GetChildren()
        {
            var list = new List<IDeviceInfoElement>();

            IDeviceInfoElement deviceInfo;
            foreach ( var childNode in base.Children )
            {
                if ( TryCreateDeviceInfoElement( childNode, out deviceInfo ) )
                    list.Add( deviceInfo );
                else
                    list.Add( null );
            }

            return list.AsReadOnlyList();
        }

        /// <summary>
        /// Returns null, not an empty array, when the device registry key cannot be opened for
        /// reading; the key is disposed once the names are read.
        /// </summary>
        private string[] GetCustomRegistryPropertyKeys()
        {
            RegistryKey deviceKey;
            if ( Context.TryOpenDeviceRegistryKey( DICS_FLAG.GLOBAL, DIREG_DEV.DEVICE, REGSAM.READ, out deviceKey ) )
                using ( deviceKey )
                    return deviceKey.GetValueNames();
            else
                return null;
        }

        /// <summary>
        /// Returns null for a node without a parent, or when the parent cannot be turned into an
        /// element.
        /// </summary>
        private IDeviceInfoElement GetParent()
        {
            var parentNode = base.Parent;
            IDeviceInfoElement deviceInfo = null;
            if ( parentNode != null )
                if ( !TryCreateDeviceInfoElement( parentNode, out deviceInfo ) )
                    deviceInfo = null;

            return deviceInfo;
        }

        /// <summary>
        /// Returns an open key that the caller must dispose, or null on failure; the registry
        /// rights are cast directly to the REGSAM access mask.
        /// </summary>
        internal RegistryKey OpenDeviceRegistryKey( RegistryRights rights )
        {
            RegistryKey deviceKey;
            if ( !Context.TryOpenDeviceRegistryKey( DICS_FLAG.GLOBAL, DIREG_DEV.DEVICE, ( REGSAM )rights, out deviceKey ) )
                deviceKey = null;

            return deviceKey;
        }

        /// <summary>
        /// Succeeds whenever the key opens, even if no value has that name, since
        /// RegistryKey.GetValue then yields null; false only means the key itself could not be
        /// opened.
        /// </summary>
        private bool TryGetCustomRegistryProperty( string name, out object result )
        {
            var returnValue = false;
            RegistryKey deviceKey;
            if ( Context.TryOpenDeviceRegistryKey( DICS_FLAG.GLOBAL, DIREG_DEV.DEVICE, REGSAM.READ, out deviceKey ) )
                using ( deviceKey )
                {
                    result = deviceKey.GetValue( name );
                    returnValue = true;
                }
            else
                result = null;

            return returnValue;
        }

        protected override bool TryGetProperty( PKEY key, out object value )
        {
            return Context.TryGetDeviceProperty( key, out value );
        }

        /// <summary>
        /// The value kind reported by the context is discarded and only the value is returned.
        /// </summary>
        protected override bool TryGetRegistryProperty( DRP key, out object value )
        {
            RegistryValueKind propertyType;
            return Context.TryGetDeviceRegistryProperty( key, out propertyType, out value );
        }

        /// <summary>
        /// Tries the node as a device interface first, then as a plain setup device; result is null
        /// when both fail.
        /// </summary>
        private static bool TryCreateDeviceInfoElement( IDeviceNode value, out IDeviceInfoElement result )
        {
            IDeviceInterfaceElement deviceInterface;
            if ( DeviceInterfaceElement.TryCreateDeviceInterface( value, out deviceInterface ) )
                result = deviceInterface;
            else
            {
                IDeviceInfoElement deviceInfo;
                if ( TryCreateSetupDevice( value, out deviceInfo ) )
                    result = deviceInfo;
                else
                    result = null;
            }

            return result != null;
        }

        /// <summary>
        /// Passes a null enumerator, so the set is filtered only by setup class and presence.
        /// </summary>
        internal static bool TryCreateSetupDevice( Guid setupClassGuid, DEVINST devInst, out IDeviceInfoElement deviceInfo )
        {
            return TryCreateSetupDevice( setupClassGuid, null, devInst, out deviceInfo );
        }

        internal static bool TryCreateSetupDevice( Guid setupClassGuid, string enumerator, DEVINST devInst, out IDeviceInfoElement deviceInfo )
        {
            IDeviceInfoSet devInfoSet = null;
            deviceInfo = null;

            try
            {
                uint memberIndex;
                var filter = new DeviceInfoSetFilter( setupClassGuid, enumerator, null, DIGCF.Present );
                // The element is taken from the set, at the index matching devInst, before the
                // finally block disposes the set; the lookup is skipped when the set cannot be
                // created.
                if ( DeviceInfoSet.TryCreate( filter, out devInfoSet ) &&
                    devInfoSet.TryGetMemberIndex( devInst, out memberIndex ) )
                    deviceInfo = devInfoSet[ ( int )memberIndex ];
            }
            finally
            {
                if ( devInfoSet != null )
                    devInfoSet.Dispose();
            }

            return deviceInfo != null;
        }

        internal static bool TryCreateSetupDevice( IDeviceNode value, out IDeviceInfoElement deviceInfo )
        {
            // Locates the node among present devices by its own setup class GUID, enumerator name
            // and device instance.
            return TryCreateSetupDevice( value.SetupClass.Guid, value.EnumeratorName, value.DevInst, out deviceInfo );
        }
    }
}
