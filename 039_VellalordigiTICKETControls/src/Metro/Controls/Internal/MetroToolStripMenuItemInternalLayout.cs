/*
 * Extends the tool-strip layout wrapper with menu-item values, all read through non-public
 * properties of the same instance. PaintCheck and PaintImage are derived from the two margin
 * flags, not read directly, so each access costs one or two reflective reads.
 */
using System;
using System.Drawing;
using System.Reflection;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal class MetroToolStripMenuItemInternalLayout : MetroToolStripItemInternalLayout
    {
        private readonly PropertyInfo _ArrowRectangleProperty;
        private readonly PropertyInfo _CheckRectangleProperty;
        private readonly PropertyInfo _ShowCheckMarginProperty;
        private readonly PropertyInfo _ShowImageMarginProperty;
        private readonly PropertyInfo _UseMenuLayoutProperty;

        public Rectangle ArrowRectangle
        {
            get { return (Rectangle)this._ArrowRectangleProperty.GetValue(this.Instance, null); }
        }

        public Rectangle CheckRectangle
        {
            get { return (Rectangle)this._CheckRectangleProperty.GetValue(this.Instance, null); }
        }

        public bool PaintCheck
        {
            // True when either margin shows; for example, ShowCheckMargin false and
            // ShowImageMargin true gives true.
            get { return this.ShowCheckMargin || this.ShowImageMargin; }
        }

        public bool PaintImage
        {
            // Follows ShowImageMargin alone, so a check-only margin gives PaintCheck true but
            // PaintImage false.
            get { return this.ShowImageMargin; }
        }

        public bool ShowCheckMargin
        {
            get { return (bool)this._ShowCheckMarginProperty.GetValue(this.Instance, null); }
        }

        public bool ShowImageMargin
        {
            get { return (bool)this._ShowImageMarginProperty.GetValue(this.Instance, null); }
        }

        public bool UseMenuLayout
        {
            get { return (bool)this._UseMenuLayoutProperty.GetValue(this.Instance, null); }
        }

        public MetroToolStripMenuItemInternalLayout([NotNull] object instance)
            : base(instance)
        {
            Type type = instance.GetType();
            this._ShowCheckMarginProperty = type.GetProperty("ShowCheckMargin", BindingFlags.NonPublic | BindingFlags.Instance);
            this._ShowImageMarginProperty = type.GetProperty("ShowImageMargin", BindingFlags.NonPublic | BindingFlags.Instance);
            this._ArrowRectangleProperty = type.GetProperty("ArrowRectangle", BindingFlags.NonPublic | BindingFlags.Instance);
            this._CheckRectangleProperty = type.GetProperty("CheckRectangle", BindingFlags.NonPublic | BindingFlags.Instance);
            this._UseMenuLayoutProperty = type.GetProperty("UseMenuLayout", BindingFlags.NonPublic | BindingFlags.Instance);
        }
    }
}
