using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
namespace Vellalor.digiTICKET.Controls.PropertyGrid2.Supporting
{
    using System.ComponentModel.Design.Serialization;
    using System.Drawing.Design;
    using System.Reflection;

    /// <summary>
    /// Provides a wrapper around the Microsoft internal GridEntry class whcih is used to
    /// represent single properties in the tree.  GridEntry has private methods that we
    /// need to get at and is an internal class so we must duplicate all its public methods here.
    /// </summary>
    internal abstract partial class GridEntryWrapper : GridItem, ITypeDescriptorContext, IServiceProvider
    {
        /// <summary>
        /// Notification codes passed to NotifyValue by the methods below, which use only 1, 3 and
        /// 5.
        /// </summary>
        private const int NOTIFY_RESET = 1;
        private const int NOTIFY_DOUBLECLICK = 3;
        private const int NOTIFY_RETURNPRESSED = 5;

        private PropertyGridViewWrapper _GridEntryHost;

        protected GridEntryWrapper(PropertyGrid owner, GridEntryWrapper peParent)
        {
        }

        public virtual bool AllowMerge => true;

        internal virtual bool AlwaysAllowExpand => false;

        /// <summary>
        /// Needs a non-null PropertyType, because TypeDescriptor.GetAttributes throws on a null
        /// type.
        /// </summary>
        internal virtual AttributeCollection Attributes => TypeDescriptor.GetAttributes(this.PropertyType);

        public virtual AttributeCollection BrowsableAttributes
        {
            get
            {
                // Keeps only the BrowsableAttribute entries, so the result is an empty collection
                // when the type has none.
                return new AttributeCollection(this.Attributes.OfType<BrowsableAttribute>().Cast<Attribute>().ToArray());
            }
        }

        internal virtual GridEntryWrapper DefaultChild
        {
            get
            {
                return null;
            }
        }

        internal virtual bool Enumerable => this.Flags.HasFlag(GridEntryFlags.Enumerable);

        public override bool Expanded
        {
            get => this.InternalExpanded;
        }

        /// <summary>
        /// Bit values stored together in Flags. The Unknown1 and Unknown2 members are read by
        /// NeedsCustomEditorButton and ShouldRenderReadOnly.
        /// </summary>
        [System.Flags]
        internal enum GridEntryFlags
        {
            Editable = 0x01,
            Enumerable = 0x02,
            Unknown1 = 0x10,
            DropDown = 0x20,
            Unknown2 = 0x80,
            ReadOnly = 0x100,
            Password = 0x1000,
            CanGetProperties = 0x20000,
        }

        /// <summary>
        /// Internal data structure that maintains each entry's attributes and available actions as a bitvector (for abstraction and to reduce memory graph size when we have a lot of these)
        /// </summary>
        private GridEntryFlags hx;

        /// <summary>
        /// The internal bitvector
        /// </summary>
        internal virtual GridEntryFlags Flags
        {
            get => this.hx;
            set => this.hx = value;
        }

        internal virtual PropertyGridViewWrapper GridEntryHost
        {
            get => this._GridEntryHost;
            set => this._GridEntryHost = value;
        }

        public override GridItemType GridItemType => GridItemType.Property;


        internal virtual bool HasValue => true;

        internal virtual string HelpKeywordInternal => this.HelpKeyword;

        public virtual bool IsExpandable
        {
            get => this.Expandable;
        }

        public virtual bool IsTextEditable => this.IsValueEditable && this.Flags.HasFlag(GridEntryFlags.Editable);

        public virtual bool IsValueEditable => !this.ForceReadOnly && (this.Flags & (GridEntryFlags.Editable | GridEntryFlags.Enumerable | GridEntryFlags.DropDown)) != 0;

        public override string Label => this.PropertyLabel;

        internal virtual string LabelToolTipText => this.PropertyLabel;

        /// <summary>
        /// Without Unknown1 there is never a button. A non-editable entry shows one only if
        /// Unknown2 is set, and an editable one always does.
        /// </summary>
        public virtual bool NeedsCustomEditorButton
        {
            get
            {
                if (!this.Flags.HasFlag(GridEntryFlags.Unknown1))
                {
                    return false;
                }

                if (!this.IsValueEditable)
                {
                    return this.Flags.HasFlag(GridEntryFlags.Unknown2);
                }

                return true;
            }
        }

        public virtual bool NeedsDropDownButton => this.Flags.HasFlag(GridEntryFlags.DropDown);

        public virtual string PropertyCategory => CategoryAttribute.Default.Category;

        public virtual string PropertyDescription => null;

        public virtual string PropertyLabel => null;

        public virtual string PropertyName => this.PropertyLabel;

        /// <summary>
        /// Comes from the runtime value, so it is null when the value is null and is the subclass
        /// type when a derived instance is held.
        /// </summary>
        public virtual Type PropertyType
        {
            get
            {
                var value = this.PropertyValue;

                if (value != null)
                {
                    return value.GetType();
                }

                return null;
            }
        }

        public virtual bool ShouldRenderPassword => this.Flags.HasFlag(GridEntryFlags.Password);

        /// <summary>
        /// Read-only when forced, when the ReadOnly bit is set, or when the value is not editable
        /// and Unknown2 is clear.
        /// </summary>
        public virtual bool ShouldRenderReadOnly => (this.ForceReadOnly || this.Flags.HasFlag(GridEntryFlags.ReadOnly)) || (!this.IsValueEditable && !this.Flags.HasFlag(GridEntryFlags.Unknown2));

        public override object Value => this.PropertyValue;

        #region ITypeDescriptorContext Members

        /// <summary>
        /// Null when there is no component or the component has no site.
        /// </summary>
        public virtual IContainer Container
        {
            get
            {
                var instance = this.Component;

                if (instance != null)
                {
                    var site = instance.Site;

                    if (site != null)
                    {
                        return site.Container;
                    }
                }

                return null;
            }
        }

        public override PropertyDescriptor PropertyDescriptor => null;


        /// <summary>
        /// Fires the internal ComponentChanged event via reflection from IComponentChangeService.
        /// </summary>
        public virtual void OnComponentChanged()
        {
            if (this.ComponentChangeService != null)
            {
                // Old and new values are passed as null, so listeners learn only which member
                // changed.
                ComponentChangeService.OnComponentChanged(this.GetValueOwner(), (MemberDescriptor)this.PropertyDescriptor, null, null);
            }
        }

        /// <summary>
        /// Fires the internal ComponentChanging event via reflection from IComponentChangeService.
        /// </summary>
        /// <returns>true if the change can continue, otherwise false.</returns>
        public virtual bool OnComponentChanging()
        {
            // With no change service, the change always proceeds.
            if (this.ComponentChangeService != null)
            {
                try
                {
                    ComponentChangeService.OnComponentChanging(this.GetValueOwner(), (MemberDescriptor)this.PropertyDescriptor);
                }
                catch (CheckoutException ex)
                {
                    // Only the shared CheckoutException.Canceled instance, compared by reference,
                    // turns into false. Any other checkout failure propagates.
                    if (ex != CheckoutException.Canceled)
                    {
                        throw;
                    }

                    return false;
                }
            }

            return true;
        }



        #endregion

        #region GridEntry Members

        /// <summary>
        /// Wraps around GridEntry.ConvertTextToValue and supplies the same behavior.
        /// </summary>
        public object ConvertTextToValue(string text)
        {
            // Text is returned unchanged when the converter cannot read strings. Errors from
            // ConvertFromString are not caught here.
            if (this.TypeConverter.CanConvertFrom(this, typeof(string)))
            {
                return this.TypeConverter.ConvertFromString(this, text);
            }

            return text;
        }

        /// <summary>
        /// Called when the property value is double clicked by the user
        /// </summary>
        public virtual bool DoubleClickPropertyValue()
        {
            return this.NotifyValue(NOTIFY_DOUBLECLICK);
        }


        /// <summary>
        /// Wrapper for GridEntry.GetFont()
        /// </summary>
        protected Font GetFont(bool boldFont)
        {
            if (boldFont)
            {
                return this.GridEntryHost.GetBoldFont();
            }
            return this.GridEntryHost.GetBaseFont();
        }

        /// <summary>
        /// Wrapper for GridEntry.GetLabelTextWidth()
        /// </summary>
        protected int GetLabelTextWidth(string labelText, Graphics g, Font f)
        {
            // MeasureString returns a float and the cast truncates it, so a width of 41.8 becomes
            // 41.
            return (int)g.MeasureString(labelText, f).Width;
        }

        // <summary>Friendly name to maintain code clarity</summary>
        internal bool GetMultipleLines(string valueString)
        {
            return valueString.IndexOfAny(new char[] { '\n', '\r' }) > 0;
        }

        /// <summary>
        /// Wrapper for GridEntry.GetValueOwners()
        /// </summary>
        public virtual object[] GetValueOwners()
        {
            var value = this.GetValueOwner();

            // Returns null rather than an empty array when there is no owner.
            return value != null ? new object[] { value } : null;
        }

        /// <summary>
        /// Returns the Type for the property editor to use when displaying the property value
        /// </summary>
        public virtual Type GetValueType()
        {
            return this.PropertyType;
        }

        /// <summary>
        /// Wrapper for GridEntry.NonParentEquals()
        /// </summary>
        internal virtual bool NonParentEquals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            if (!(obj is GridEntryWrapper))
            {
                return false;
            }

            var peWrapper = (GridEntryWrapper)obj;

            // Compares label, type and depth but not the parent, so the same property under
            // different parents counts as equal.
            return (peWrapper.PropertyLabel.Equals(this.PropertyLabel) && (peWrapper.PropertyType == this.PropertyType) && (peWrapper.PropertyDepth == this.PropertyDepth));
        }

        /// <summary>
        /// Wrapper for GridEntry.NotifyChildValue()
        /// </summary>
        internal virtual bool NotifyChildValue(GridEntryWrapper pe, int type)
        {
            // The owner comes from the child entry, not from this entry.
            return pe.NotifyValueGivenParent(pe.GetValueOwner(), type);
        }

        /// <summary>
        /// Wrapper for GridEntry.NotifyValueGivenParent()
        /// </summary>
        internal virtual bool NotifyValueGivenParent(object obj, int type)
        {
            return false;
        }

        /// <summary>
        /// Wrapper for GridEntry.OnValueReturnKey()
        /// </summary>
        internal bool OnValueReturnKey()
        {
            return this.NotifyValue(NOTIFY_RETURNPRESSED);
        }

        /// <summary>
        /// Wrapper for GridEntry.RecreateChildren
        /// </summary>
        internal void RecreateChildren()
        {
            this.RecreateChildren(-1);
        }

        /// <summary>
        /// Wrapper for GridEntry.ResetPropertyValue()
        /// </summary>
        public virtual void ResetPropertyValue()
        {
            // The reset notification goes out before Refresh, so the refresh runs after the value
            // has been reset.
            this.NotifyValue(NOTIFY_RESET);
            this.Refresh();
        }

        /// <summary>
        /// Wrapper for GridEntry.SetFlag()
        /// </summary>
        protected virtual void SetFlag(GridEntryFlags flag, bool fVal)
        {
            // With fVal false the mask bits are cleared; with fVal true they are set.
            this.SetFlag(flag, fVal ? flag : 0);
        }

        /// <summary>
        /// Wrapper for GridEntry.SetFlag()
        /// </summary>
        protected virtual void SetFlag(GridEntryFlags flag, GridEntryFlags val)
        {
            // Clears every bit in flag, then ORs in val. For example, Flags 0x21 with flag 0x20
            // and val 0 gives 0x01. Bits in val outside flag are set as well.
            this.Flags = (this.Flags & ~flag) | val;
        }

        /// <summary>
        /// Wrapper for GridEntry.SetFlag()
        /// </summary>
        protected virtual void SetFlag(GridEntryFlags flagValid, GridEntryFlags flag, bool fVal)
        {
            // flagValid is always set, while flag follows fVal. For example, flagValid 0x10 with
            // flag 0x20 and false sets 0x10 and clears 0x20.
            this.SetFlag(flagValid | flag, flagValid | (fVal ? flag : 0));
        }

        /// <summary>
        /// Wrapper for GridEntry.ToString()
        /// </summary>
        public override string ToString()
        {
            // Invariant culture keeps the output the same on every machine, as "FullTypeName
            // Label".
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", this.GetType().FullName, this.PropertyLabel);
        }

        #endregion

        [System.Flags]
        internal enum PaintValueFlags : int
        {
            CheckShouldSerialize = 4,
            DrawSelected = 1,
            FetchValue = 2,
            None = 0,
            PaintInPlace = 8,
        }

        /// <summary>
        /// The lookup runs only while the cache is empty. After that, the MethodInfo taken from the
        /// first item's runtime type is invoked on every item passed in.
        /// </summary>
        private static MethodInfo _GetPropertyTextValueMethodInfo;     // Cached Reflection method info for GetPropertyTextValue.

        public static string GetPropertyTextValue(GridItem gridItem)
        {
            if (_GetPropertyTextValueMethodInfo == null)
            {
                // Looks up the public parameterless instance overload.
                _GetPropertyTextValueMethodInfo = gridItem.GetType().GetMethod("GetPropertyTextValue", Type.EmptyTypes);
            }
            return (string)_GetPropertyTextValueMethodInfo.Invoke(gridItem, null);
        }

    }
}
