/*
 * Declares the base contract shared by Metro components: a component with position, rendering and
 * theme-relay behaviour that also exposes colours, border and padding settings, visibility and
 * enabled state, coordinate conversion, invalidation and layout suspension. MetroParent returns
 * this same interface type, so a component tree can be walked without knowing concrete control
 * classes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroComponent : IComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged
    {
        Color BackColor { get; set; }

        BorderColors BorderColor { get; set; }

        Padding BorderThickness { get; set; }

        event System.EventHandler VisibleChanged;

        [Localizable(true)]
        bool Enabled { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        bool Focused { get; }

        Color ForeColor { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        bool IsDisposed { get; }

        [Localizable(true)]
        Padding Margin { get; set; }

        Padding MetroBorderThickness { get; set; }

        Padding MetroPadding { get; set; }

        IMetroComponent MetroParent { get; }

        Padding Padding { get; set; }

        [DefaultValue(RightToLeft.No)]
        [Localizable(true)]
        RightToLeft RightToLeft { get; set; }

        MetroStyle Style { get; }

        bool Visible { get; set; }

        Rectangle GetBounds(MetroBoundsPortion portion);

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Size GetPreferredSize(Size proposedSize);

        void Invalidate();

        void Invalidate(Rectangle r);

        Point PointToClient(Point p);

        Point PointToScreen(Point p);

        Rectangle RectangleToClient(Rectangle r);

        Rectangle RectangleToScreen(Rectangle r);

        void Render(Graphics graphics, bool renderBackground);

        void RenderBackground(Graphics graphics);

        /// <summary>
        /// Pairs with SuspendLayout, which is called first. The signatures match WinForms Control,
        /// whose layout work stays deferred until the matching resume.
        /// </summary>
        void ResumeLayout();

        void SuspendLayout();
    }
}
