/*
 * Models a tree of display nodes whose text and children come from MetroDecoratorFactory and are
 * built only on first read. Each node takes its view from its parent when constructed. Setting
 * View on a node clears its cached text and passes the new view down to any children already
 * built, so the factory recomputes text for the new view on the next read.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal.Viewer
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    #region MetroDecorator

    internal class MetroDecorator
    {
        public static readonly Color DefaultBackColor = SystemColors.Window;

        public static readonly Font DefaultFont = SystemFonts.DefaultFont;

        public static readonly Font DefaultBoldFont = new Font(DefaultFont, FontStyle.Bold);

        public static readonly Color DefaultForeColor = Color.Black;

        public static readonly MetroObjectDecoratorIcon DefaultIcon = MetroObjectDecoratorIcon.None;

        public static readonly bool DefaultMayHaveChildren = false;

        private Font _Font = DefaultFont;

        public MetroDecorator(DecoratorTypes decoratorType, MetroDecorator parent)
        {
            this.DecoratorType = decoratorType;
            // A root node gets the enum's default value rather than null. A child copies the
            // parent's view as resolved at construction time.
            this._View = parent == null ? default(DecoratorView) : parent.View;
            this.BackColor = DefaultBackColor;
            this.Font = DefaultFont;
            this.ForeColor = DefaultForeColor;
            this.Icon = DefaultIcon;
            this.MayHaveChildren = DefaultMayHaveChildren;
            this.Parent = parent;
        }

        public string AppliedBasedOnRaw { get; set; }

        public string AppliedCopyRaw { get; set; }

        public string AppliedSupportRaw { get; set; }

        internal Color BackColor { get; set; }

        public string BasedOnRaw { get; set; }

        internal IEnumerable<MetroDecorator> Children
        {
            get
            {
                this.EnsureChildren();
                return this._Children;
            }
        }

        public string CopyRaw { get; set; }

        internal DecoratorTypes DecoratorType { get; set; }

        internal Font Font
        {
            get
            {
                // An inherited node gets a new italic copy of the stored font on every read; the
                // stored font itself is never changed.
                return this.IsInherited ? AsItalic(this._Font) : this._Font;
            }
            set
            {
                this._Font = value;
            }
        }

        internal Color ForeColor { get; set; }

        internal MetroObjectDecoratorIcon Icon { get; set; }

        public string ImplicitCopyRaw { get; set; }

        internal bool IsInherited { get; set; }

        public string KeyRaw { get; set; }

        internal bool MayHaveChildren { get; set; }

        internal MetroDecorator Parent { get; private set; }

        public string Path { get; set; }

        internal object Tag { get; set; }

        internal string Text
        {
            get
            {
                this.EnsureText();
                return this._Text;
            }
        }

        internal string ToolTipText
        {
            get
            {
                // With no explicit tooltip set, the display text is used, which may trigger the
                // lazy text lookup.
                return this._ToolTipText ?? this.Text;
            }

            set
            {
                this._ToolTipText = value;
            }
        }

        public string Type
        {
            get
            {
                // Returns the runtime class name, so subclasses report their own names.
                return this.GetType().Name;
            }
        }

        internal DecoratorView View
        {
            get
            {
                return this._View ?? (this.Parent == null ? DecoratorView.Xml : this.Parent.View);
            }

            set
            {
                // The comparison uses the resolved view, so assigning the current value skips
                // clearing the text and recursing into children.
                if (this.View == value)
                {
                    return;
                }

                this._View = value;
                this.OnViewChanged(value);
            }
        }

        protected static Font AsItalic(Font value)
        {
            // Keeps the existing style flags, so a Bold font becomes Bold and Italic.
            return new Font(value, value.Style | FontStyle.Italic);
        }
        private void EnsureChildren()
        {
            if (this._Children == null)
            {
                // Built once and cached as an array. Changing MayHaveChildren after the first read
                // does not rebuild the children.
                this._Children = this.MayHaveChildren ? MetroDecoratorFactory.CreateChildren(this).ToArray() : Enumerable.Empty<MetroDecorator>();
            }
        }

        private void EnsureText()
        {
            if (this._Text == null)
            {
                // A null from the factory is cached as an empty string. This keeps the factory
                // from being called again until a view change clears the cache.
                this._Text = MetroDecoratorFactory.GetText(this.View, this) ?? string.Empty;
            }
        }

        protected virtual void OnViewChanged(DecoratorView value)
        {
            this._Text = null;
            // Children that have not been built yet need no update; they copy this node's view in
            // their constructor when they are created.
            if (this._Children != null)
            {
                foreach (var child in this._Children)
                {
                    child.View = value;
                }
            }
        }

        public override string ToString()
        {
            return this.Text;
        }

        private IEnumerable<MetroDecorator> _Children;
        private string _Text;
        private string _ToolTipText;
        private DecoratorView? _View;
    }

    #endregion
}
