/*
 * Reads layout values from a tool-strip item's internal layout object through reflection. The
 * constructor looks up each property once on the instance's runtime type, as public or non-public
 * as given, and keeps the PropertyInfo. Every getter then calls GetValue on the stored instance
 * and casts the result, so values are read live on each access and never cached. The menu-item
 * subclass adds its own lookups on the same instance.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal class MetroToolStripItemInternalLayout
    {
        private readonly PropertyInfo _ContentRectangleProperty;
        private readonly PropertyInfo _ImageRectangleProperty;
        private readonly PropertyInfo _OwnerProperty;
        private readonly PropertyInfo _ParentInternalProperty;
        private readonly PropertyInfo _PreferredImageSizeProperty;
        private readonly PropertyInfo _TextFormatProperty;
        private readonly PropertyInfo _TextRectangleProperty;

        public Rectangle ContentRectangle
        {
            // The result is unboxed directly, so the reflected property must return exactly a
            // Rectangle.
            get { return (Rectangle)this._ContentRectangleProperty.GetValue(this.Instance, null); }
        }

        public Rectangle ImageRectangle
        {
            get { return (Rectangle)this._ImageRectangleProperty.GetValue(this.Instance, null); }
        }

        /// <summary>
        /// The wrapped object; it is set once in the constructor and shared with the subclass's
        /// lookups.
        /// </summary>
        protected object Instance { get; private set; }

        protected IMetroToolStripItem Owner
        {
            // The internal owner must implement IMetroToolStripItem; otherwise this cast throws
            // InvalidCastException.
            get { return (IMetroToolStripItem)this._OwnerProperty.GetValue(this.Instance, null); }
        }

        protected ToolStrip ParentInternal
        {
            get { return (ToolStrip)this._ParentInternalProperty.GetValue(this.Instance, null); }
        }

        public Size PreferredImageSize
        {
            get { return (Size)this._PreferredImageSizeProperty.GetValue(this.Instance, null); }
        }

        public TextFormatFlags TextFormat
        {
            get { return (TextFormatFlags)this._TextFormatProperty.GetValue(this.Instance, null); }
        }

        public Rectangle TextRectangle
        {
            get { return (Rectangle)this._TextRectangleProperty.GetValue(this.Instance, null); }
        }

        public MetroToolStripItemInternalLayout([NotNull] object instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            Instance = instance;

            Type type = instance.GetType();
            // GetProperty matches only the visibility named in the flags and returns null when
            // there is no match. A null PropertyInfo leaves every other wrapper property usable,
            // but reading the one that depends on it throws NullReferenceException.
            this._OwnerProperty = type.GetProperty("Owner", BindingFlags.NonPublic | BindingFlags.Instance);
            this._ImageRectangleProperty = type.GetProperty("ImageRectangle", BindingFlags.Public | BindingFlags.Instance);
            this._PreferredImageSizeProperty = type.GetProperty("PreferredImageSize", BindingFlags.Public | BindingFlags.Instance);
            this._ParentInternalProperty = type.GetProperty("ParentInternal", BindingFlags.NonPublic | BindingFlags.Instance);
            this._TextRectangleProperty = type.GetProperty("TextRectangle", BindingFlags.Public | BindingFlags.Instance);
            this._ContentRectangleProperty = type.GetProperty("ContentRectangle", BindingFlags.Public | BindingFlags.Instance);
            this._TextFormatProperty = type.GetProperty("TextFormat", BindingFlags.Public | BindingFlags.Instance);
        }
    }
}
