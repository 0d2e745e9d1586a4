/*
 * Builds event and property descriptor collections for a type by reflection and caches each on
 * first request, so later calls return the same collection object. Events become
 * ReflectionEventDescriptor instances; properties become ReflectionPropertyDescriptor instances
 * gathered across the inheritance chain.
 */
namespace System.ComponentModel.DataAnnotations
{
    using System.Collections;
    using System.Reflection;

    internal class TypeInfo : Info {

        private EventDescriptorCollection _Events;

        private PropertyDescriptorCollection _Properties;

        public TypeInfo(Type t) : base(t) { 
        }

        public override AttributeCollection GetAttributes() {
            return GetAttributes((IComponent)null);
        }

        public override EventDescriptorCollection GetEvents() {
            if (_Events != null) {
                return _Events;
            }

            EventInfo[] events = InfoType.GetEvents();
            EventDescriptor[] eventDescriptors = new EventDescriptor[events.Length];
            for (int i = 0; i < events.Length; i++) {
                eventDescriptors[i] = new ReflectionEventDescriptor(events[i]);
            }

            _Events = new EventDescriptorCollection(eventDescriptors);
            return _Events;
        }

        public override PropertyDescriptorCollection GetProperties() {
            if (_Properties != null) {
                return _Properties;
            }

            Hashtable names = new Hashtable();
            ArrayList propertyList = new ArrayList();

            // Walks from the type up through its base types and stops before object, so object's
            // own members are never included.
            for (Type type = InfoType; type != null && type != typeof(object); type = type.BaseType) {
                PropertyInfo[] props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                foreach (PropertyInfo p in props) {
                    // Indexers and write-only properties are skipped; derived types are visited
                    // first, so a name already seen hides any base property of the same name.
                    if (p.GetIndexParameters().Length == 0 && p.CanRead && !names.ContainsKey(p.Name)) {
                        propertyList.Add(new ReflectionPropertyDescriptor(p));
                        names.Add(p.Name, null);
                    }
                }
            }
            _Properties = new PropertyDescriptorCollection((PropertyDescriptor[])propertyList.ToArray(typeof(PropertyDescriptor)));
            return _Properties;
        }
    }
}
