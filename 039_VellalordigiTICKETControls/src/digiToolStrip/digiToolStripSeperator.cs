/*
 * A toolstrip item holding a separator that paints its own etched line. The line is vertical when
 * the strip lays items out side by side, and horizontal in drop-down menus or vertical stacks. It
 * is two pixels thick, three quarters of the item's length, and centered in the paint area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.Controls.digiToolStrip
{
   public class digiToolStripSeperator : digiToolStripItem
   {
      public digiToolStripSeperator() : base(CreateSeperatorControl()) { }

      private static ToolStripSeparator CreateSeperatorControl()
      {
         return new CustomToolStripSeparator();
      }

      private sealed class CustomToolStripSeparator : ToolStripSeparator
      {
         private Boolean IsVertical
         {
            get { return this.IsDropDownMenu == false && this.ToolStrip.LayoutStyle != ToolStripLayoutStyle.VerticalStackWithOverflow; }
         }

         private Boolean IsDropDownMenu
         {
            get { return this.ToolStrip is ToolStripDropDownMenu; }
         }

         private ToolStrip ToolStrip
         {
            // Uses Parent when it is set, and otherwise Owner.
            get { return this.Parent ?? this.Owner; }
         }

         protected override void OnPaint(PaintEventArgs e)
         {
            if (e == null)
               throw new ArgumentNullException("e");

            Size seperatorLineClientSize;
            Border3DSide borderStyle;

            if (this.IsVertical)
            {
               seperatorLineClientSize = new Size(2, (Int32)(e.ClipRectangle.Height * 0.75));
               borderStyle = Border3DSide.Left | Border3DSide.Right;
            }
            else
            {
               seperatorLineClientSize = new Size((Int32)(e.ClipRectangle.Width * 0.75), 2);
               borderStyle = Border3DSide.Top | Border3DSide.Bottom;
            }

            // calculate the center rectangle
            Rectangle seperatorLineRectangle = e.ClipRectangle.Center(seperatorLineClientSize);

            // paint the seperator line
            ControlPaint.DrawBorder3D(e.Graphics, seperatorLineRectangle, Border3DStyle.Etched, borderStyle);
         }
      }
   }
}
