/*
 * Provides an abstract property-grid row whose display and editing behaviour is driven by a
 * bitfield of GridEntryFlags. Its value flows from PropertyValue into Value, PropertyType and
 * Attributes, so type and attribute lookups follow the runtime type of the current value.
 * Editability, read-only rendering and button needs are all computed by combining Flags bits with
 * ForceReadOnly. Edits are announced to the IComponentChangeService, using GetValueOwner and
 * PropertyDescriptor as the changed target. A static helper reads the text value of any GridItem
 * by reflection and caches the MethodInfo it finds.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.PropertyGridEx.Supporting
{
    internal abstract class GridEntryWrapper : GridItem, ITypeDescriptorContext, IServiceProvider
    {
        public virtual bool AllowMerge { get { return true; } }
        internal virtual bool AlwaysAllowExpand { get { return false; } }

        /// <summary>
        /// Attributes are looked up on PropertyType, so they describe the runtime type of the
        /// current value rather than a declared property type.
        /// </summary>
        internal virtual AttributeCollection Attributes { get { return TypeDescriptor.GetAttributes(this.PropertyType); } }
        /// <summary>
        /// Builds a new collection on each read, keeping only the BrowsableAttribute instances from
        /// Attributes.
        /// </summary>
        public virtual AttributeCollection BrowsableAttributes { get { return new AttributeCollection(this.Attributes.OfType<BrowsableAttribute>().ToArray()); } set { throw new NotImplementedException(); } }
        public int ChildCount { get { throw new NotImplementedException(); } }
        public virtual IComponent Component { get { throw new NotImplementedException(); } }
        protected virtual IComponentChangeService ComponentChangeService { get { throw new NotImplementedException(); } }
        public virtual PropertyTab CurrentTab { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        internal virtual GridEntryWrapper DefaultChild { get { return null; } set { } }

        internal virtual IDesignerHost DesignerHost { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        internal bool Disposed { get { throw new NotImplementedException(); } }
        internal virtual bool Enumerable { get { return this.Flags.HasFlag(GridEntryFlags.Enumerable); } }
        public override bool Expandable { get { throw new NotImplementedException(); } }
        public override bool Expanded { get { return InternalExpanded; } set { throw new NotImplementedException(); } }
        [SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods")]
        internal virtual GridEntryFlags Flags { get; set; }
        public bool Focus { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        internal virtual bool ForceReadOnly { get { throw new NotImplementedException(); } }
        public string FullLabel { get { throw new NotImplementedException(); } }
        public override GridItemCollection GridItems { get { throw new NotImplementedException(); } }
        public override GridItemType GridItemType { get { return GridItemType.Property; } }
        internal virtual bool HasValue { get { return true; } }
        public virtual string HelpKeyword { get { throw new NotImplementedException(); } }
        internal virtual string HelpKeywordInternal { get { return this.HelpKeyword; } }
        internal virtual bool InternalExpanded { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public virtual bool IsCustomPaint { get { throw new NotImplementedException(); } }
        public virtual bool IsExpandable { get { return this.Expandable; } set { throw new NotImplementedException(); } }
        /// <summary>
        /// Needs both IsValueEditable and the Editable bit. For example, Flags = DropDown (0x20)
        /// makes IsValueEditable true but this false, so the value can change without typed text.
        /// </summary>
        public virtual bool IsTextEditable { get { return this.IsValueEditable && (this.Flags.HasFlag(GridEntryFlags.Editable)); } }
        /// <summary>
        /// True when ForceReadOnly is false and any bit of the mask Editable|Enumerable|DropDown
        /// (0x0023) is set. The ReadOnly bit is not part of the mask: Flags = ReadOnly (0x0100)
        /// gives 0x0100 &amp; 0x0023 = 0, so this is false because no editable bit is set, not
        /// because of ReadOnly.
        /// </summary>
        public virtual bool IsValueEditable { get { return (this.ForceReadOnly == false) && ((this.Flags & (GridEntryFlags.Editable | GridEntryFlags.Enumerable | GridEntryFlags.DropDown)) != 0); } }
        public override string Label { get { return PropertyLabel; } }
        protected virtual Color LabelTextColor { get { throw new NotImplementedException(); } }
        internal virtual string LabelToolTipText { get { return PropertyLabel; } }
        /// <summary>
        /// Returns false unless huh is set. With huh set it is true for an editable value, and
        /// otherwise follows huh2. For example, huh|huh2 with no editable bits gives true, while
        /// huh alone with no editable bits gives false.
        /// </summary>
        public virtual bool NeedsCustomEditorButton { get { if (this.Flags.HasFlag(GridEntryFlags.huh) == false) { return false; } return ((this.IsValueEditable == false) ? this.Flags.HasFlag(GridEntryFlags.huh2) : true); } }
        public virtual bool NeedsDropDownButton { get { return this.Flags.HasFlag(GridEntryFlags.DropDown); } }
        public Rectangle OutlineRect { get { throw new NotImplementedException(); } }
        public PropertyGrid OwnerGrid { get { throw new NotImplementedException(); } }
        public override GridItem Parent { get { throw new NotImplementedException(); } }
        public virtual GridEntryWrapper ParentGridEntry { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public virtual string PropertyCategory { get { return CategoryAttribute.Default.Category; } }
        public virtual int PropertyDepth { get { throw new NotImplementedException(); } }
        public virtual string PropertyDescription { get { return null; } }
        public virtual string PropertyLabel { get { return null; } }
        internal virtual int PropertyLabelIndent { get { throw new NotImplementedException(); } }
        public virtual string PropertyName { get { return this.PropertyLabel; } }
        /// <summary>
        /// Taken from the runtime type of PropertyValue, so a null value gives null here, and the
        /// same null then reaches GetValueType and Attributes.
        /// </summary>
        public virtual Type PropertyType { get { Object value = this.PropertyValue; if (value == null) { return null; } return value.GetType(); } }
        public virtual Object PropertyValue { get { throw new NotImplementedException(); } set { ; } }
        public virtual bool ShouldRenderPassword { get { return this.Flags.HasFlag(GridEntryFlags.Password); } }
        /// <summary>
        /// True when ForceReadOnly is set, when the ReadOnly bit is set, or when the value is not
        /// editable and huh2 is clear. For example, Flags = huh2 alone is not value-editable but is
        /// not rendered read-only. With huh also set, NeedsCustomEditorButton is true, so the row
        /// keeps a usable editor button.
        /// </summary>
        public virtual bool ShouldRenderReadOnly { get { return this.ForceReadOnly || (this.Flags.HasFlag(GridEntryFlags.ReadOnly)) || (this.IsValueEditable == false && this.Flags.HasFlag(GridEntryFlags.huh2) == false); } }
        internal virtual TypeConverter TypeConverter { get { throw new NotImplementedException(); } }
        internal virtual UITypeEditor UITypeEditor { get { throw new NotImplementedException(); } }
        public override Object Value { get { return this.PropertyValue; } }
        internal Point ValueToolTipLocation { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        internal int VisibleChildCount { get { throw new NotImplementedException(); } }

        private PropertyGridViewWrapper _GridEntryHost;
        /// <summary>
        /// GetFont takes both its bold and base fonts from this host.
        /// </summary>
        internal virtual PropertyGridViewWrapper GridEntryHost { get { return _GridEntryHost; } set { throw new NotSupportedException(); } }

        /// <summary>
        /// Bits are combined by the SetFlag overloads and tested either with HasFlag or with masks
        /// such as the one in IsValueEditable.
        /// </summary>
        [Flags]
        [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
        internal enum GridEntryFlags
        {
            Editable = 0x0001,          //item is text editable
            Enumerable = 0x0002,        //item is enumerable
            CanGetProperties = 0x00020000,
            DropDown = 0x20,			// we need a drop down button   
            /// <summary>
            /// Read only by NeedsCustomEditorButton in the members here.
            /// </summary>
            huh = 0x0010,
            /// <summary>
            /// Read by NeedsCustomEditorButton and ShouldRenderReadOnly, where it keeps a
            /// non-editable entry from being treated as read-only.
            /// </summary>
            huh2 = 0x0080,
            Password = 0x1000,
            ReadOnly = 0x0100,
        }

        /// <summary>
        /// Bits passed together to PaintValue. None is zero, so it means that no other bit is set.
        /// </summary>
        [Flags]
        internal enum PaintValueFlags
        {
            CheckShouldSerialize = 0x00000004,  // check ShouldSerialize() when drawing the value
            DrawSelected = 0x00000001,          // we are drawing the value in the selected area
            FetchValue = 0x00000002,            // fetch a display value from the PropertyValueUIType (only for values that don't support text)
            None = 0x00000000,                  // No paint flags
            PaintInPlace = 0x00000008,          // Paint on the edit surface
        }

        /// <summary>
        /// Shared by all instances. It is filled on the first call to the static
        /// GetPropertyTextValue and reused by every call after that.
        /// </summary>
        private static MethodInfo _GetPropertyTextValueMethodInfo;

        protected GridEntryWrapper(PropertyGrid owner, GridEntryWrapper peParent) { }

        public virtual Object GetService(Type serviceType)
        { throw new NotImplementedException(); }

        /// <summary>
        /// Passes null for both the old and the new value. Nothing is reported when there is no
        /// change service.
        /// </summary>
        public virtual void OnComponentChanged()
        {
            if (this.ComponentChangeService != null) { this.ComponentChangeService.OnComponentChanged(this.GetValueOwner(), this.PropertyDescriptor, null, null); }
        }

        /// <summary>
        /// Must be called before an edit; a false result means the edit should not go ahead. It
        /// returns false only when the service throws CheckoutException.Canceled, and returns true
        /// when there is no service or the call succeeds.
        /// </summary>
        public virtual bool OnComponentChanging()
        {
            if (this.ComponentChangeService != null)
            {
                try { this.ComponentChangeService.OnComponentChanging(this.GetValueOwner(), this.PropertyDescriptor); }
                catch (CheckoutException exception) { if (exception != CheckoutException.Canceled) { throw; } return false; }
            }
            return true;
        }

        /// <summary>
        /// Returns null when there is no Component or the component has no Site.
        /// </summary>
        public virtual IContainer Container
        { get { var component = this.Component; return ((component != null) && (component.Site != null)) ? component.Site.Container : null; } }

        public virtual Object Instance { get { throw new NotImplementedException(); } }
        /// <summary>
        /// Because this is null in the base, the change notifications above name no member unless a
        /// derived entry supplies a descriptor.
        /// </summary>
        public override PropertyDescriptor PropertyDescriptor { get { return null; } }

        /// <summary>
        /// Returns the text unchanged when the TypeConverter cannot convert from String. Otherwise
        /// it converts with this entry as the ITypeDescriptorContext.
        /// </summary>
        public Object ConvertTextToValue(String text)
        { return (TypeConverter.CanConvertFrom(this, typeof(String)) == false) ? text : (this.TypeConverter.ConvertFromString(this, text)); }

        /// <summary>
        /// Forwards code 3 to NotifyValue and returns its result.
        /// </summary>
        public virtual bool DoubleClickPropertyValue()
        { return NotifyValue(3); }

        protected Font GetFont(bool boldFont) { return boldFont ? GridEntryHost.GetBoldFont() : GridEntryHost.GetBaseFont(); }

        /// <summary>
        /// The float width from MeasureString is cut toward zero, so 42.7 becomes 42.
        /// </summary>
        protected int GetLabelTextWidth(String labelText, Graphics g, Font f) { return (int)g.MeasureString(labelText, f).Width; }

        internal virtual Point GetLabelToolTipLocation(int mouseX, int mouseY) { throw new NotImplementedException(); }

        /// <summary>
        /// True only when a CR or LF appears after the first character, because of the 0 &lt; index
        /// test. "ab\ncd" gives index 2 and true, "\nab" gives index 0 and false, and a null string
        /// throws.
        /// </summary>
        internal bool GetMultipleLines(String valueString) { return 0 < valueString.IndexOfAny(new char[] { '\n', '\r' }); }

        protected virtual GridEntryWrapper[] GetPropEntries(GridEntryWrapper peParent, Object obj, Type objType) { throw new NotImplementedException(); }

        public virtual String GetPropertyTextValue() { throw new NotImplementedException(); }

        public virtual String GetPropertyTextValue(Object value) { throw new NotImplementedException(); }

        public virtual object[] GetPropertyValueList() { throw new NotImplementedException(); }

        public virtual object GetValueOwner() { throw new NotImplementedException(); }

        /// <summary>
        /// Returns null, not an empty array, when there is no owner. Otherwise it returns a
        /// one-element array.
        /// </summary>
        public virtual object[] GetValueOwners() { Object owner = GetValueOwner(); return (owner != null) ? new object[] { owner } : null; }

        internal int GetValueTextWidth(string valueString, Graphics g, Font f) { throw new NotImplementedException(); }

        public virtual Type GetValueType() { return PropertyType; }

        /// <summary>
        /// Compares entries without looking at their parents: they must match on label, runtime
        /// type and depth. The other entry's PropertyLabel and PropertyType must be non-null,
        /// because Equals is called on them.
        /// </summary>
        internal virtual bool NonParentEquals(Object obj)
        {
            if (obj == this) { return true; }
            if (obj == null) { return false; }
            if (obj is GridEntryWrapper == false) { return false; }
            GridEntryWrapper item = (GridEntryWrapper)obj;
            return item.PropertyLabel.Equals(this.PropertyLabel) && item.PropertyType.Equals(this.PropertyType) && (item.PropertyDepth == this.PropertyDepth);
        }

        /// <summary>
        /// Asks the child to notify using the child's own value owner. The base
        /// NotifyValueGivenParent returns false, so the result is false unless the child overrides
        /// it.
        /// </summary>
        internal virtual bool NotifyChildValue(GridEntryWrapper pe, int type) { return pe.NotifyValueGivenParent(pe.GetValueOwner(), type); }

        internal virtual bool NotifyValue(int type) { throw new NotImplementedException(); }

        internal virtual bool NotifyValueGivenParent(Object obj, int type) { return false; }

        protected virtual void OnLabelClick(System.EventArgs e) { throw new NotImplementedException(); }

        protected virtual void OnLabelDoubleClick(System.EventArgs e) { throw new NotImplementedException(); }

        public virtual bool OnMouseClick(int x, int y, int count, MouseButtons button) { throw new NotImplementedException(); }

        protected virtual void OnOutlineClick(System.EventArgs e) { throw new NotImplementedException(); }

        protected virtual void OnOutlineDoubleClick(System.EventArgs e) { throw new NotImplementedException(); }

        protected virtual void OnValueClick(System.EventArgs e) { throw new NotImplementedException(); }

        protected virtual void OnValueDoubleClick(System.EventArgs e) { throw new NotImplementedException(); }

        /// <summary>
        /// Forwards code 5 to NotifyValue.
        /// </summary>
        internal bool OnValueReturnKey() { return NotifyValue(5); }

        public virtual void PaintLabel(Graphics g, Rectangle rect, Rectangle clipRect, bool selected, bool paintFullLabel) { throw new NotImplementedException(); }

        public virtual void PaintOutline(Graphics g, Rectangle r) { throw new NotImplementedException(); }

        public virtual void PaintValue(Object val, Graphics g, Rectangle rect, Rectangle clipRect, PaintValueFlags paintFlags) { throw new NotImplementedException(); }

        protected virtual void RaiseEvent(object key, System.EventArgs e) { throw new NotImplementedException(); }

        /// <summary>
        /// Forwards -1 as oldCount.
        /// </summary>
        internal void RecreateChildren() { RecreateChildren(-1); }
        internal void RecreateChildren(int oldCount)
        { throw new NotImplementedException(); }

        public virtual void Refresh() { throw new NotImplementedException(); }

        protected virtual void RemoveEventHandler(object key, System.Delegate handler) { throw new NotImplementedException(); }

        protected virtual void RemoveEventHandlers() { throw new NotImplementedException(); }

        public virtual void RemoveOnLabelClick(System.EventHandler h) { throw new NotImplementedException(); }

        public virtual void RemoveOnLabelDoubleClick(System.EventHandler h) { throw new NotImplementedException(); }

        public virtual void RemoveOnOutlineClick(System.EventHandler h) { throw new NotImplementedException(); }

        public virtual void RemoveOnOutlineDoubleClick(System.EventHandler h) { throw new NotImplementedException(); }

        public virtual void RemoveOnValueClick(System.EventHandler h) { throw new NotImplementedException(); }

        public virtual void RemoveOnValueDoubleClick(System.EventHandler h) { throw new NotImplementedException(); }

        /// <summary>
        /// Refresh runs whether or not NotifyValue (code 1) succeeds.
        /// </summary>
        public virtual void ResetPropertyValue() { NotifyValue(1); Refresh(); }

        protected void ResetState()
        { throw new NotImplementedException(); }

        public override bool Select()
        { throw new NotImplementedException(); }

        /// <summary>
        /// Sets the flag when fVal is true and clears it when fVal is false. For example, Flags =
        /// 0x0003 with SetFlag(Editable, false) gives (0x0003 &amp; ~0x0001) | 0 = 0x0002.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods")]
        protected virtual void SetFlag(GridEntryFlags flag, bool fVal) { SetFlag(flag, fVal ? flag : 0); }

        /// <summary>
        /// Clears every bit in flag and then ORs in val, so bits in val outside flag are set too.
        /// For example, Flags = 0x0020 with SetFlag(Editable|Enumerable, Enumerable) gives (0x0020
        /// &amp; ~0x0003) | 0x0002 = 0x0022.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods")]
        protected virtual void SetFlag(GridEntryFlags flag, GridEntryFlags val) { this.Flags = (this.Flags & ~flag) | val; }

        /// <summary>
        /// Always sets flagValid and sets or clears flag according to fVal. For example,
        /// SetFlag(Editable, ReadOnly, false) uses mask 0x0101 and val 0x0001, which sets Editable
        /// and clears ReadOnly.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods")]
        protected virtual void SetFlag(GridEntryFlags flagValid, GridEntryFlags flag, bool fVal) { SetFlag(flagValid | flag, flagValid | (fVal ? flag : 0)); }

        public virtual bool SetPropertyTextValue(String str) { throw new NotImplementedException(); }

        internal virtual bool ShouldSerializePropertyValue()
        { throw new NotImplementedException(); }

        [SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods")]
        private PropertyDescriptor[] SortParenProperties(PropertyDescriptor[] props)
        { throw new NotImplementedException(); }

        /// <summary>
        /// Gives the full type name, a space and the label. A null label leaves only the type name
        /// and the trailing space.
        /// </summary>
        public override string ToString() { return string.Format("{0} {1}", GetType().FullName, this.PropertyLabel); }

        /// <summary>
        /// The empty Type array selects the parameterless overload. The MethodInfo is looked up on
        /// the type of the first item passed in and is reused for every later item, whatever its
        /// type. A null gridItem throws on the first call.
        /// </summary>
        public static string GetPropertyTextValue(GridItem gridItem)
        {
            if (_GetPropertyTextValueMethodInfo == null) { _GetPropertyTextValueMethodInfo = gridItem.GetType().GetMethod("GetPropertyTextValue", new Type[] { }); }
            return (String)_GetPropertyTextValueMethodInfo.Invoke(gridItem, null);
        }
    }
}
