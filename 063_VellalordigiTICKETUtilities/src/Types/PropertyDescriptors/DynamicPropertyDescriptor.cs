/*
 * Describes a property whose value is read and written through delegates the caller supplies, so a
 * type descriptor can expose properties that a class does not declare. Metadata such as category,
 * description, default value and read-only state is kept as attributes in an observable list.
 * Every change to that list rebuilds the cached array that the PropertyDescriptor base reads
 * through AttributeArray. The setters replace an attribute of a given kind only when its value
 * differs, and the getters read the first attribute of that kind. Read-only is switched on when no
 * setter delegate is given, and SetValue and ResetValue refuse to write while the property is
 * read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Types.TypeDescriptors;

namespace Vellalor.digiTICKET.Utilities.Types.PropertyDescriptors {
    public class DynamicPropertyDescriptor : PropertyDescriptor {
        /// <summary>
        /// Cached delegates that read or build attribute values and are passed to the generic
        /// helpers below. GetIsReadOnlyValue and AttributeGetValue2 read the same value, as do
        /// GetDefaultValueValue and AttributeGetValue.
        /// </summary>
        private static readonly Func<ReadOnlyAttribute, bool> GetIsReadOnlyValue = x => x.IsReadOnly;
        private static readonly Func<DefaultValueAttribute, object> GetDefaultValueValue = x => x.Value;
        private static readonly Func<DefaultValueAttribute, object> AttributeGetValue = x => x.Value;
        private static readonly Func<object, DefaultValueAttribute> CreateDefaultValue = y => new DefaultValueAttribute(y);

        private static readonly Func<ReadOnlyAttribute, bool> AttributeGetValue2 = x => x.IsReadOnly;
        private static readonly Func<bool, ReadOnlyAttribute> CreateIsReadOnly = y => new ReadOnlyAttribute(y);

        /// <summary>
        /// Snapshot of Attributes that OnAttributesChanged rebuilds. It is handed out as the base
        /// class's attribute array.
        /// </summary>
        private Attribute[] _AttributeArray;
        private Type _ComponentType;
        private Func<object, object> _GetValueDelegate;
        private Type _PropertyType;
        private Action<object, object> _SetValueDelegate;

        //
        // Initializers
        //
        public DynamicPropertyDescriptor(Type componentType, string name, Type propertyType, Func<object, object> getValueDelegate, Action<object, object> setValueDelegate) : this(componentType, name, propertyType, getValueDelegate, setValueDelegate, null, null) { }
        public DynamicPropertyDescriptor(Type componentType, string name, Type propertyType, Func<object, object> getValueDelegate, Action<object, object> setValueDelegate, IEnumerable<Attribute> attributes) : this(componentType, name, propertyType, getValueDelegate, setValueDelegate, attributes, null) { }
        /// <summary>
        /// setValueDelegate may be null, which makes the descriptor read-only. The base gets an
        /// empty array because AttributeArray is overridden to return the snapshot built from
        /// Attributes.
        /// </summary>
        public DynamicPropertyDescriptor(Type componentType, string name, Type propertyType, Func<object, object> getValueDelegate, Action<object, object> setValueDelegate, IEnumerable<Attribute> attributes, IDefaultAttributesProvider<PropertyDescriptor> defaultChildPropertyAttributesProvider)
            : base(name, new Attribute[] { }) {
            if (componentType == null) {
                throw new ArgumentNullException("componentType");
            } else if (name == null) {
                throw new ArgumentNullException("name");
            } else if (propertyType == null) {
                throw new ArgumentNullException("propertyType");
            } else if (getValueDelegate == null) {
                throw new ArgumentNullException("getValueDelegate");
            }

            this._ComponentType = componentType;
            this._PropertyType = propertyType;
            this._GetValueDelegate = getValueDelegate;
            this._SetValueDelegate = setValueDelegate;

            // A list that already raises change notifications is adopted as it is, so the caller
            // and this descriptor share it and edits from either side show up here. Any other
            // sequence, or null, is copied into a new ObservableList. The default child attributes
            // provider is stored only in the copy branch, so it stays null when a notifying list
            // is passed.
            if (IsNotifyingList<Attribute>(attributes)) {
                Attributes = (IList<Attribute>)attributes;
            } else {
                Attributes = new ObservableList<Attribute>();
                if (attributes != null) {
                    foreach (Attribute attribute in attributes) {
                        Attributes.Add(attribute);
                    }
                }
                this.DefaultChildPropertyAttributesProvider = defaultChildPropertyAttributesProvider;
            }

            ((System.Collections.Specialized.INotifyCollectionChanged)Attributes).CollectionChanged += this.OnAttributesChanged;
            OnAttributesChanged();

            // With no setter, a ReadOnlyAttribute(true) is added here; SetIsReadOnly(true) does
            // not need a setter. If the caller passed ReadOnlyAttribute(false), GetIsReadOnly
            // returns false, and that attribute is replaced by ReadOnlyAttribute(true).
            if (setValueDelegate == null && !GetIsReadOnly()) {
                SetIsReadOnly(true);
            }
        }

        //
        // Properties
        //
        public override Type ComponentType { get { return this._ComponentType; } }

        public override bool IsReadOnly { get { return GetIsReadOnly(); } }

        public override Type PropertyType { get { return _PropertyType; } }

        /// <summary>
        /// Reads as null when no DefaultValueAttribute is present. Setting it replaces the first
        /// DefaultValueAttribute if its value differs.
        /// </summary>
        public object DefaultValue {
            get { return GetDefaultValue(); }
            set { SetDefaultValue(value); }
        }

        public IList<Attribute> Attributes { get; private set; }

        protected override Attribute[] AttributeArray {
            get { return _AttributeArray; }
            set { this._AttributeArray = value; }
        }

        /// <summary>
        /// Set only by the constructor, and only when it copies the attributes. This class never
        /// reads it.
        /// </summary>
        protected IDefaultAttributesProvider<PropertyDescriptor> DefaultChildPropertyAttributesProvider {
            get;
            private set;
        }

        //
        // Methods
        //
        private bool GetIsReadOnly() {
            // No ReadOnlyAttribute means writable. The constructor adds ReadOnlyAttribute(true)
            // when there is no setter delegate.
            return GetAttributeValueOrDefault<ReadOnlyAttribute, bool>(Attributes, GetIsReadOnlyValue, false);
        }

        private object GetDefaultValue() {
            return GetAttributeValueOrDefault<DefaultValueAttribute, object>(Attributes, GetDefaultValueValue);
        }

        private void SetDefaultValue(object value) {
            SetAttributeValue(Attributes, value, AttributeGetValue, CreateDefaultValue);
        }

        private void OnAttributesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            this.OnAttributesChanged();
        }

        /// <summary>
        /// Every list change rebuilds the whole array from the current contents.
        /// </summary>
        private void OnAttributesChanged() {
            _AttributeArray = Attributes.ToArray();
        }

        /// <summary>
        /// This and the other Set* methods go through SetAttributeValue. Each one edits only the
        /// first attribute of its kind, and its add or remove raises the list's change event, which
        /// refreshes AttributeArray.
        /// </summary>
        public void SetCategory(string value) {
            SetAttributeValue<CategoryAttribute, string>(Attributes, value, GetCategory, CreateCategory);
        }
        private static string GetCategory(CategoryAttribute attribute) {
            return attribute.Category;
        }
        private static CategoryAttribute CreateCategory(string value) {
            return new CategoryAttribute(value);
        }


        public void SetDescription(string value) {
            SetAttributeValue<DescriptionAttribute, string>(Attributes, value, GetDescription, CreateDescription);
        }
        private static string GetDescription(DescriptionAttribute attribute) {
            return attribute.Description;
        }
        private static DescriptionAttribute CreateDescription(string value) {
            return new DescriptionAttribute(value);
        }

        public void SetIsBrowsable(bool value) {
            SetAttributeValue<BrowsableAttribute, bool>(Attributes, value, GetBrowsable, CreateBrowsable);
        }

        private static bool GetBrowsable(BrowsableAttribute attribute) {
            return attribute.Browsable;
        }

        private static BrowsableAttribute CreateBrowsable(bool value) {
            return new BrowsableAttribute(value);
        }

        public void SetIsLocalizable(bool value) {
            SetAttributeValue<LocalizableAttribute, bool>(Attributes, value, GetLocalizable, CreateLocalizable);
        }
        private static bool GetLocalizable(LocalizableAttribute attribute) {
            return attribute.IsLocalizable;
        }

        private static LocalizableAttribute CreateLocalizable(bool value) {
            return new LocalizableAttribute(value);
        }

        public void SetDisplayName(string value) {
            SetAttributeValue<DisplayNameAttribute, string>(Attributes, value, GetDisplayName, CreateDisplayName);
        }

        private static string GetDisplayName(DisplayNameAttribute attribute) {
            return attribute.DisplayName;
        }

        private static DisplayNameAttribute CreateDisplayName(string value) {
            return new DisplayNameAttribute(value);
        }
        /// <summary>
        /// Clearing read-only requires a setter delegate, because SetValue would otherwise call a
        /// null delegate. Setting read-only to true is always allowed.
        /// </summary>
        public void SetIsReadOnly(bool value) {
            if (value == false && this._SetValueDelegate == null) {
                throw new InvalidOperationException("Cannot set IsReadOnly to false when set value delegate is null");
            }
            SetAttributeValue(Attributes, value, AttributeGetValue2, CreateIsReadOnly);
        }

        public override bool CanResetValue(object component) {
            // Reset is offered only when the property is writable and its current value differs from
            // DefaultValue; with no DefaultValueAttribute the comparison is against null.
            return !IsReadOnly && !object.Equals(GetValue(component), DefaultValue);
        }

        /// <summary>
        /// The getter delegate is called with whatever component is passed. Nothing is checked
        /// here, and read-only does not affect reading.
        /// </summary>
        public override object GetValue(object component) {
            return _GetValueDelegate.Invoke(component);
        }

        public override void ResetValue(object component) {
            if (IsReadOnly == true) {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Property '{0}' is read only", this.Name));
            }
            // Writes through SetValue, so with no DefaultValueAttribute the setter delegate
            // receives null.
            SetValue(component, DefaultValue);
        }
        public override void SetValue(object component, object value) {
            if (IsReadOnly == true) {
                throw new System.UnauthorizedAccessException(string.Format(CultureInfo.InvariantCulture, "Unable to write to readonly property '{0}'", this.Name));
            }
            // Read-only is checked first. So a descriptor built without a setter throws
            // UnauthorizedAccessException, as long as its ReadOnlyAttribute(true) stays in
            // Attributes.
            _SetValueDelegate.Invoke(component, value);
        }
        /// <summary>
        /// Reports that no value needs serializing, whatever the component.
        /// </summary>
        public override bool ShouldSerializeValue(object component) {
            return false;
        }

        /// <summary>
        /// Both interfaces are needed, because the constructor casts the adopted collection to
        /// IList&lt;Attribute&gt; and subscribes to its CollectionChanged event.
        /// </summary>
        private static bool IsNotifyingList<TItem>(System.Collections.IEnumerable collection) {
            return collection is System.Collections.Specialized.INotifyCollectionChanged && collection is IList<TItem>;
        }

        protected static void SetAttributeValue<TAttribute, TValue>(ICollection<Attribute> attributes, TValue value, Func<TAttribute, TValue> getAttributeValueDelegate, Func<TValue, TAttribute> createAttributeDelegate) where TAttribute : Attribute {
            if (attributes == null) {
                throw new ArgumentNullException("attributes");
            } else if (getAttributeValueDelegate == null) {
                throw new ArgumentNullException("getAttributeValueDelegate");
            } else if (createAttributeDelegate == null) {
                throw new ArgumentNullException("createAttributeDelegate");
            }

            // Example: with CategoryAttribute("A") present, SetCategory("A") finds equal values
            // and changes nothing. SetCategory("B") removes that attribute and adds
            // CategoryAttribute("B"), which raises two change events. Only the first attribute of
            // the type is checked, so any further attributes of that type stay in the list.
            TAttribute attributeToReplace = attributes.OfType<TAttribute>().FirstOrDefault();
            // If the attribute exists AND its value is identical to the supplied value then nothing to do, but if its value differs then remove the attribute
            if (attributeToReplace != null && !Object.Equals(getAttributeValueDelegate(attributeToReplace), value)) {
                attributes.Remove(attributeToReplace);
                attributeToReplace = null;
            }
            //if the attribute doesn't exist then create it
            if (attributeToReplace == null) {
                // Add appends, so a replaced attribute moves to the end of the list and of the
                // rebuilt array.
                attributes.Add(createAttributeDelegate(value));
            }
        }

        /// <summary>
        /// For a reference-type value such as DefaultValue, the fallback is null; for bool it is
        /// false.
        /// </summary>
        protected static TValue GetAttributeValueOrDefault<TAttribute, TValue>(IEnumerable<Attribute> attributes, Func<TAttribute, TValue> getAttributeValueDelegate) where TAttribute : Attribute {
            return GetAttributeValueOrDefault(attributes, getAttributeValueDelegate, default(TValue));
        }
        protected static TValue GetAttributeValueOrDefault<TAttribute, TValue>(IEnumerable<Attribute> attributes, Func<TAttribute, TValue> getAttributeValueDelegate, TValue defaultValue) where TAttribute : Attribute {
            TValue result;
            return TryGetAttributeValue(attributes, getAttributeValueDelegate, out result) ? result : defaultValue;
        }

        protected static bool TryGetAttribute<TAttribute>(IEnumerable<Attribute> attributes, out IEnumerable<TAttribute> results) where TAttribute : Attribute {
            if (attributes == null) {
                throw new ArgumentNullException("attributes");
            }

            // OfType is lazy. Any enumerates only up to the first match, and TryGetAttributeValue
            // enumerates again with First.
            results = attributes.OfType<TAttribute>();
            return results.Any();
        }
        protected static bool TryGetAttributeValue<TAttribute, TValue>(IEnumerable<Attribute> attributes, Func<TAttribute, TValue> getAttributeValueDelegate, out TValue result) where TAttribute : Attribute {
            if (attributes == null) {
                throw new ArgumentNullException("attributes");
            } else if (getAttributeValueDelegate == null) {
                throw new ArgumentNullException("getAttributeValueDelegate");
            }

            bool returnValue;
            IEnumerable<TAttribute> results;

            if (TryGetAttribute(attributes, out results)) {
                // When several attributes of the same type are present, only the first one's value
                // is returned.
                result = getAttributeValueDelegate(results.First());
                returnValue = true;
            } else {
                result = default(TValue);
                returnValue = false;
            }

            return returnValue;
        }
    }
}
