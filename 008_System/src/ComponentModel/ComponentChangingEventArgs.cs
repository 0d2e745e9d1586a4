namespace System.ComponentModel {
using System;
using System.ComponentModel.Design;

    /// <include file='doc\ComponentChangingEvent.uex' path='docs/doc[@for="ComponentChangingEventArgs"]/*' />
    /// <devdoc>
    ///    <para>Provides data for the ComponentChanging event.</para>
    /// </devdoc>
    public sealed 
        class ComponentChangingEventArgs : EventArgs {
        
        
        /// <include file='doc\ComponentChangingEvent.uex' path='docs/doc[@for="ComponentChangingEventArgs.component"]/*' />
        /// <devdoc>
        ///    The component whose property value is changing.
        /// </devdoc>
        public Object Component {
            // Private setter: the component is fixed after construction and every handler sees the
            // same value.
            get; private set;
        } 
        
        /// <include file='doc\ComponentChangingEvent.uex' path='docs/doc[@for="ComponentChangingEventArgs.member"]/*' />
        /// <devdoc>
        ///    The descriptor for the property whose value is changing.
        /// </devdoc>
        public MemberDescriptor Member {
            // Private setter: the member is fixed after construction and every handler sees the
            // same value.
            get; private set;
        }
        
        /// <include file='doc\ComponentChangingEvent.uex' path='docs/doc[@for="ComponentChangingEventArgs.ComponentChangingEvent"]/*' />
        /// <devdoc>
        /// 
        ///    <para>
        ///       Initializes a new instance of the <see cref='T:System.ComponentModel.ComponentChangingEventArgs'/> class.
        ///    </para>
        /// 
        /// </devdoc>
        public ComponentChangingEventArgs(Object component, MemberDescriptor member) {
            
            // Both values are stored as given, and null is accepted for either.
            this.Component  = component;
            this.Member     = member;
        }
    }

}
