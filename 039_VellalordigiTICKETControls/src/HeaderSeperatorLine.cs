/*
 * Draws a thin 3D separator line docked along one edge of its parent and keeps its thickness
 * fixed. Dock, Padding, Margin and BorderStyle changes all lead to UpdateMinAndMaxSize. That
 * method turns the border's line count plus padding and margin into a minimum and maximum size,
 * which pin the thickness and leave the length free. OnPaint then draws the border on the two long
 * sides only. Many inherited properties are overridden only to hide them from the designer and
 * from serialization.
 */
namespace Vellalor.digiTICKET.Controls
{
   using System;
   using System.ComponentModel;
   using System.Drawing;
   using System.Drawing.Imaging;
   using System.Diagnostics.CodeAnalysis;
   using System.Windows.Forms;

   using Vellalor.digiTICKET.Utilities.Drawing;

   public class HeaderSeperatorLine : Control
   {
      private static readonly Padding _DefaultMargin = new Padding(0);
      private static readonly Padding _DefaultPadding = new Padding(0);

      /// <summary>
      /// Hidden because UpdateMinAndMaxSize sets it from the border style, padding and margin
      /// whenever one of them changes.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public override Size MinimumSize
      {
         get { return base.MinimumSize; }
         set { base.MinimumSize = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override Size MaximumSize
      {
         get { return base.MaximumSize; }
         set { base.MaximumSize = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override bool AllowDrop
      {
         get { return base.AllowDrop; }
         set { base.AllowDrop = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override AnchorStyles Anchor
      {
         get { return base.Anchor; }
         set { base.Anchor = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override Point AutoScrollOffset
      {
         get { return base.AutoScrollOffset; }
         set { base.AutoScrollOffset = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override Boolean AutoSize
      {
         get { return base.AutoSize; }
         set { base.AutoSize = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override Color BackColor
      {
         get { return base.BackColor; }
         set { base.BackColor = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override Image BackgroundImage
      {
         get { return base.BackgroundImage; }
         set { base.BackgroundImage = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override ImageLayout BackgroundImageLayout
      {
         get { return base.BackgroundImageLayout; }
         set { base.BackgroundImageLayout = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override BindingContext BindingContext
      {
         get { return base.BindingContext; }
         set { base.BindingContext = value; }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      protected override Boolean CanRaiseEvents
      {
         get { return base.CanRaiseEvents; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override ContextMenu ContextMenu
      {
         get { return base.ContextMenu; }
         set { base.ContextMenu = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override ContextMenuStrip ContextMenuStrip
      {
         get { return base.ContextMenuStrip; }
         set { base.ContextMenuStrip = value; }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public override Cursor Cursor
      {
         get { return base.Cursor; }
         set { base.Cursor = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override Font Font
      {
         get { return base.Font; }
         set { base.Font = value;	}
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override Color ForeColor
      {
         get { return base.ForeColor; }
         set { base.ForeColor = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override RightToLeft RightToLeft
      {
         get { return base.RightToLeft; }
         set { base.RightToLeft = value; }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public override string Text
      {
         get { return base.Text; }
         set { base.Text = value; }
      }

      /// <summary>
      /// SunkenInner counts as two lines, so a new line with no padding or margin is two pixels
      /// thick.
      /// </summary>
      private Border3DStyle _BorderStyle = Border3DStyle.SunkenInner;

      public Border3DStyle BorderStyle
      {
         get { return this._BorderStyle; }
         set
         {
            // Setting the same value again skips the size update.
            if (this._BorderStyle == value)
               return;

            this._BorderStyle = value;
            this.OnBorderStyleChanged(value);
         }
      }

      public override DockStyle Dock
      {
         get { return base.Dock; }
         set
         {
            // None and Fill are ignored without error, so the previous dock stays in effect. Only
            // the four edges are applied, and any other value throws.
            switch (value)
            {
               case DockStyle.None:
               case DockStyle.Fill:
                  break;
               case DockStyle.Bottom:
               case DockStyle.Left:
               case DockStyle.Right:
               case DockStyle.Top:
                  base.Dock = value;
                  break;
               default:
                  throw new ArgumentOutOfRangeException("value");
            }
         }
      }

      protected override Padding DefaultMargin
      {
         get { return _DefaultMargin; }
      }

      protected override Padding DefaultPadding
      {
         get { return _DefaultPadding; }
      }

      /// <summary>
      /// Top and Bottom give a horizontal line, and Left and Right give a vertical one.
      /// </summary>
      private Boolean IsHorizontal
      {
         get { return this.Dock == DockStyle.Top || this.Dock == DockStyle.Bottom; }
      }

      public HeaderSeperatorLine()
      {
         // Setting base.Dock still raises OnDockChanged, so the new control gets its size limits
         // from the start.
         base.Dock = DockStyle.Top;
      }

      protected override void OnDockChanged(EventArgs e)
      {
         this.UpdateMinAndMaxSize();

         base.OnDockChanged(e);
      }

      protected override void OnPaddingChanged(EventArgs e)
      {
         this.UpdateMinAndMaxSize();

         base.OnPaddingChanged(e);
      }

      protected override void OnMarginChanged(EventArgs e)
      {
         this.UpdateMinAndMaxSize();

         base.OnMarginChanged(e);
      }

      /// <summary>
      /// Gives the thickness in pixels: the border's lines plus the Padding and Margin combined. A
      /// horizontal line adds the left and right amounts, and a vertical line adds the top and
      /// bottom amounts. Example: Raised (4 lines) with Padding 1 on every side and no margin gives
      /// 4 + 2 = 6.
      /// </summary>
      private Int32 GetLineCount()
      {
         Int32 borderLineCount = GetBorderLineCount(this.BorderStyle);
         Padding padding = this.Padding.Add(this.Margin);
         Int32 paddingAndMarginLineCount = this.IsHorizontal ? padding.Horizontal : padding.Vertical;

         return borderLineCount + paddingAndMarginLineCount;
      }

      private void UpdateMinAndMaxSize()
      {
         // Without a dock there is no direction to pin, so the existing limits are left alone.
         if (this.Dock == DockStyle.None)
            return;

         Int32 lineCount = this.GetLineCount();
         // When horizontal, MinimumSize and MaximumSize both fix the height at lineCount, and the
         // maximum width of 0 leaves the width unbounded. Example with the default SunkenInner and
         // no padding or margin: MaximumSize (0, 2) and MinimumSize (2, 2).
         if (this.IsHorizontal)
         {
            // WinForms keeps MinimumSize and MaximumSize consistent with each other. If the old
            // maximum is below the new thickness, the maximum is raised first; otherwise the
            // minimum is set first. This way neither assignment is adjusted against the other's
            // stale value.
            if (this.MaximumSize.Height < lineCount)
            {
               this.MaximumSize = new Size(0, lineCount);
               this.MinimumSize = new Size(lineCount, lineCount);
            }
            else
            {
               this.MinimumSize = new Size(lineCount, lineCount);
               this.MaximumSize = new Size(0, lineCount);
            }

         }
         else
         {
            // Same as the horizontal case, with width and height swapped.
            if (this.MaximumSize.Width < lineCount)
            {
               this.MaximumSize = new Size(lineCount, 0);
               this.MinimumSize = new Size(lineCount, lineCount);
            }
            else
            {
               this.MinimumSize = new Size(lineCount, lineCount);
               this.MaximumSize = new Size(lineCount, 0);
            }
         }
      }

      /// <summary>
      /// newValue is not used, because the size is recomputed from the current BorderStyle.
      /// </summary>
      private void OnBorderStyleChanged(Border3DStyle newValue)
      {
         this.UpdateMinAndMaxSize();
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         if (e == null)
            throw new ArgumentNullException("e");

         // draw
         if (this.IsHorizontal)
         {
            // Only the long sides get a border, so the line shows as a double edge along the
            // control's length. The clip rectangle serves as the area to draw in.
            ControlPaint.DrawBorder3D(e.Graphics, e.ClipRectangle, this.BorderStyle, Border3DSide.Top | Border3DSide.Bottom);
         }
         else
         {
            ControlPaint.DrawBorder3D(e.Graphics, e.ClipRectangle, this.BorderStyle, Border3DSide.Left | Border3DSide.Right);
         }
      }

      /// <summary>
      /// Gives the number of pixel lines each style occupies, as used by GetLineCount: four for
      /// Raised, Etched, Bump, Sunken and Adjust, and two for the single inner or outer styles and
      /// Flat. Any other value throws.
      /// </summary>
      private static Int32 GetBorderLineCount(Border3DStyle value)
      {
         switch (value)
         {
            case Border3DStyle.Raised:
            case Border3DStyle.Etched:
            case Border3DStyle.Bump:
            case Border3DStyle.Sunken:
            case Border3DStyle.Adjust:
               return 4;
            case Border3DStyle.RaisedOuter:
            case Border3DStyle.SunkenOuter:
            case Border3DStyle.RaisedInner:
            case Border3DStyle.SunkenInner:
            case Border3DStyle.Flat:
               return 2;
            default:
               throw new ArgumentOutOfRangeException("value");
         }
      }
   }
}
