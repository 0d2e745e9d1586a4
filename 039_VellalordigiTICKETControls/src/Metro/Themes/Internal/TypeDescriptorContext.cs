namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    using System;
    using System.ComponentModel;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>
    /// A minimal context that holds its instance and descriptor weakly, so it does not keep them
    /// alive.
    /// </summary>
    internal class TypeDescriptorContext : ITypeDescriptorContext
    {
        #region Member Variables

        private WeakValue _WeakInstance;

        private WeakValue<PropertyDescriptor> _WeakPropertyDescriptor;

        #endregion

        #region Construction

        public TypeDescriptorContext( [NotNull] object instance, [CanBeNull] PropertyDescriptor propertyDescriptor )
        {
            if( instance == null ) throw new ArgumentNullException( "instance" );
            _WeakInstance = new WeakValue( instance );
            // The descriptor is optional, so PropertyDescriptor returns null either when none was
            // given or when it has been collected.
            _WeakPropertyDescriptor = propertyDescriptor is null ? null : new WeakValue<PropertyDescriptor>( propertyDescriptor );
        }

        #endregion

        #region IServiceProvider Implementation

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">An object that specifies the type of service object to get.</param>
        /// <returns>
        /// A service object of type <paramref name="serviceType"/>.-or- null if there is no service object of type <paramref name="serviceType"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public object GetService( Type serviceType )
        {
            // Any converter that asks this context for a service will get an exception instead of
            // null.
            throw new NotSupportedException();
        }

        #endregion

        #region ITypeDescriptorContext Implementation

        /// <summary>
        /// There is never a container.
        /// </summary>
        public IContainer Container => null;

        /// <summary>
        /// Gets the object that is connected with this type descriptor request.
        /// </summary>
        public object Instance => _WeakInstance.Value;

        /// <summary>
        /// Gets the property descriptor that is connected with this type descriptor request.
        /// </summary>
        public PropertyDescriptor PropertyDescriptor => _WeakPropertyDescriptor?.Value;

        /// <summary>
        /// Raises the <see cref="E:System.ComponentModel.Design.IComponentChangeService.ComponentChanged"/> event.
        /// </summary>
        public void OnComponentChanged()
        {
        }

        /// <summary>
        /// Raises the <see cref="E:System.ComponentModel.Design.IComponentChangeService.ComponentChanging"/> event.
        /// </summary>
        /// <returns>
        /// true if this object can be changed; otherwise, false.
        /// </returns>
        public bool OnComponentChanging()
        {
            // Always reports that the component cannot be changed.
            return false;
        }

        #endregion
    }
}
