/*
 * Base ICustomTypeDescriptor in which every virtual member forwards to an optional parent
 * descriptor. When no parent was given, each member returns a fixed fallback: an empty attribute,
 * event or property collection, a plain TypeConverter, or null. Subclasses override only the
 * members they want to change and inherit delegation for the rest.
 */
namespace System.ComponentModel
{
    public abstract class CustomTypeDescriptor : ICustomTypeDescriptor
    {
        /// <summary>
        /// Set only by the constructor; while it is null, the fallback branch of every member is
        /// taken.
        /// </summary>
        private ICustomTypeDescriptor _Parent;

        /// <summary>
        /// Leaves _Parent null, so all members return their fallback values.
        /// </summary>
        protected CustomTypeDescriptor()
        {
        }

        protected CustomTypeDescriptor( ICustomTypeDescriptor parent )
        {
            this._Parent = parent;
        }

        public virtual AttributeCollection GetAttributes()
        {
            return ( this._Parent != null ) ? this._Parent.GetAttributes() : AttributeCollection.Empty;
        }

        public virtual string GetClassName()
        {
            return ( this._Parent != null ) ? this._Parent.GetClassName() : null;
        }

        public virtual string GetComponentName()
        {
            return ( this._Parent != null ) ? this._Parent.GetComponentName() : null;
        }

        /// <summary>
        /// Without a parent, a new TypeConverter is created on every call instead of returning
        /// null, so callers get a non-null converter when no parent exists.
        /// </summary>
        public virtual TypeConverter GetConverter()
        {
            return ( this._Parent != null ) ? this._Parent.GetConverter() : new TypeConverter();
        }

        public virtual EventDescriptor GetDefaultEvent()
        {
            return ( this._Parent != null ) ? this._Parent.GetDefaultEvent() : null;
        }

        public virtual PropertyDescriptor GetDefaultProperty()
        {
            return ( this._Parent != null ) ? this._Parent.GetDefaultProperty() : null;
        }

        public virtual object GetEditor( Type editorBaseType )
        {
            return ( this._Parent != null ) ? this._Parent.GetEditor( editorBaseType ) : null;
        }

        public virtual EventDescriptorCollection GetEvents()
        {
            return ( this._Parent != null ) ? this._Parent.GetEvents() : EventDescriptorCollection.Empty;
        }

        public virtual EventDescriptorCollection GetEvents( Attribute[] attributes )
        {
            return ( this._Parent != null ) ? this._Parent.GetEvents( attributes ) : EventDescriptorCollection.Empty;
        }

        public virtual PropertyDescriptorCollection GetProperties()
        {
            return ( this._Parent != null ) ? this._Parent.GetProperties() : PropertyDescriptorCollection.Empty;
        }

        /// <summary>
        /// The attribute filter is passed to the parent unchanged; with no parent it is ignored and
        /// the empty collection is returned.
        /// </summary>
        public virtual PropertyDescriptorCollection GetProperties( Attribute[] attributes )
        {
            return ( this._Parent != null ) ? this._Parent.GetProperties( attributes ) : PropertyDescriptorCollection.Empty;
        }

        public virtual object GetPropertyOwner( PropertyDescriptor pd )
        {
            return ( this._Parent != null ) ? this._Parent.GetPropertyOwner( pd ) : null;
        }
    }
}
