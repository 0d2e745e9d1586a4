/*
 * Paints a tool strip separator as an etched 3D line two pixels thick and three quarters of the
 * clip rectangle long, positioned with the Center extension. With no parent strip, it fills the
 * area with magenta instead.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Views
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Vellalor.digiTICKET.Utilities.Drawing;

    internal sealed class SeparatorToolStripItem : ToolStripSeparator
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            if (e == null ) 
            { 
                throw new ArgumentNullException("e");
            }

            if (GetCurrentParent() != null)
            {
                Size size;
                Border3DSide border3DSide;

                if (GetIsVertical(GetCurrentParent()))
                {
                    // Example: a clip rectangle 24 pixels high gives a 2 by 18 line; the cast
                    // truncates, so 25 pixels also gives 18.
                    size = new Size(2, (Int32) (e.ClipRectangle.Height * 0.75));
                    border3DSide = Border3DSide.Left | Border3DSide.Right;
                }
                else
                {
                    size = new Size((Int32) (e.ClipRectangle.Width * 0.75), 2);
                    border3DSide = Border3DSide.Top | Border3DSide.Bottom;
                }

                Rectangle center = e.ClipRectangle.Center(size);
                ControlPaint.DrawBorder3D(e.Graphics, center, Border3DStyle.Etched, border3DSide);
            }
            else
            {
                e.Graphics.Clear(Color.Magenta);
            }
        }

        private static Boolean GetIsVertical(ToolStrip toolStrip)
        {
            // True for strips where the separator is drawn as a vertical line; drop-down menus and
            // VerticalStackWithOverflow layouts get a horizontal line.
            return !(toolStrip is ToolStripDropDownMenu) && toolStrip.LayoutStyle != ToolStripLayoutStyle.VerticalStackWithOverflow;
        }
    }
}
