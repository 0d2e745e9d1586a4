/*
 * Describes a property that an IExtenderProvider adds to other components, forwarding reads,
 * writes, resets and serialization checks to the ReflectPropertyDescriptor's Extender methods
 * together with the provider. One constructor builds a new descriptor and appends an
 * ExtenderProvidedPropertyAttribute, plus ReadOnlyAttribute.Yes when the extender property is
 * read-only. The other recovers the extender property and provider from that attribute on an
 * existing descriptor.
 */
namespace System.ComponentModel {
    using System.Collections;

    sealed class ExtendedPropertyDescriptor : PropertyDescriptor {

        readonly ReflectPropertyDescriptor _ExtenderInfo;

        readonly IExtenderProvider _Provider;

        /// <summary>
        /// Set only by the four-argument constructor; while null, AttributeArray falls back to the
        /// base descriptor's attributes.
        /// </summary>
        Attribute[] _AttributeArray;
        
        public override Type ComponentType {
            get {
                return _ExtenderInfo.ComponentType;
            }
        }

        public override string DisplayName {
            get {
                string displayName        = base.DisplayName;
                // Without a custom DisplayNameAttribute, and when the provider is sited with a
                // non-empty name, the shown name combines the base display name with the
                // provider's site name.
                DisplayNameAttribute dnAttr = TypeDescriptorHelper.GetAttributes(this)[typeof(DisplayNameAttribute)] as DisplayNameAttribute;
                if (dnAttr == null || dnAttr.IsDefaultAttribute()) {
                    ISite site = MemberDescriptorCF.GetSite(_Provider);
                    if ( site != null ) {
                        string componentDisplayName   = site.Name;
                        if ( !string.IsNullOrEmpty(componentDisplayName) ) {
                          displayName               = string.Format("MetaExtenderName:{0}:{1}", displayName, componentDisplayName); 
                        }
                    }
                }
                return displayName;
            }
        }

        public override bool IsReadOnly {
            get {
                // Read-only exactly when the attributes include ReadOnlyAttribute.Yes, which the
                // four-argument constructor adds for read-only extender properties.
                return TypeDescriptorHelper.GetAttributes(this)[typeof(ReadOnlyAttribute)].Equals(ReadOnlyAttribute.Yes);
            }
        }

        public override Type PropertyType {
            get {
                return _ExtenderInfo.ExtenderGetType(_Provider);
            }
        }
        
        protected override Attribute[] AttributeArray {
            get {
                return _AttributeArray ?? base.AttributeArray;
            }
        }
        
        public ExtendedPropertyDescriptor(PropertyDescriptor/*!*/ extender, Attribute[] attributes) : base(extender, attributes) {
            // Expects the given descriptor to carry an ExtenderProvidedPropertyAttribute, as
            // descriptors made by the other constructor do.
            ExtenderProvidedPropertyAttribute eppAttr = (ExtenderProvidedPropertyAttribute)TypeDescriptorHelper.GetAttributes(extender)[typeof(ExtenderProvidedPropertyAttribute)];
            ReflectPropertyDescriptor extenderInfo    = eppAttr.ExtenderProperty as ReflectPropertyDescriptor;
            _ExtenderInfo       = extenderInfo;
            _Provider           = eppAttr.Provider;
        }

        public ExtendedPropertyDescriptor(ReflectPropertyDescriptor/*!*/ extenderInfo, Type receiverType, IExtenderProvider/*!*/ provider, Attribute[] attributes) : base(extenderInfo, attributes) {
            // _AttributeArray is still null here, so this reads the base attributes, which the new
            // attributes are appended to.
            ArrayList attributeList = new ArrayList(AttributeArray);

            attributeList.Add(ExtenderProvidedPropertyAttribute.Create(extenderInfo, receiverType, provider));
            if (extenderInfo.IsReadOnly) {
                attributeList.Add(ReadOnlyAttribute.Yes);
            }

            Attribute[] newAttributes  = new Attribute[attributeList.Count];
            attributeList.CopyTo(newAttributes, 0);
            _AttributeArray     = newAttributes;
            _ExtenderInfo       = extenderInfo;
            _Provider           = provider;
        }

        public override bool CanResetValue(object comp) {
            return _ExtenderInfo.ExtenderCanResetValue(_Provider, comp);        
        }

        public override object GetValue(object comp) {
            return _ExtenderInfo.ExtenderGetValue(_Provider, comp);        
        }

        public override void ResetValue(object comp) {
            _ExtenderInfo.ExtenderResetValue(_Provider, comp, this);        
        }

        public override void SetValue(object component, object value) {
            _ExtenderInfo.ExtenderSetValue(_Provider, component, value, this);        
        }

        public override bool ShouldSerializeValue(object comp) {
            return _ExtenderInfo.ExtenderShouldSerializeValue(_Provider, comp);        
        }
    }

}
