/*
 * A small button that paints a centered image on its parent's background color and looks pressed
 * while the mouse is down. Each paint draws into an offscreen bitmap and then copies it to the
 * screen in one call. Mouse down and mouse up toggle _Pushed and invalidate the control. Enabling
 * or disabling the button refreshes it, so Image switches between EnabledImage and DisabledImage.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Vellalor.digiTICKET.Controls
{
   using System;
   using System.Drawing;
   using System.Windows.Forms;

   public class ImageButton : Control
   {
      #region Members...

      private Boolean _Pushed;
      /// <summary>
      /// Offscreen buffer kept between paints and replaced when the client size changes.
      /// </summary>
      private Bitmap _BmpOffscreen;

      #endregion

      #region Properties...

      public Image Image
      {
         // The image shown depends on Enabled.
         get { return this.Enabled ? this.EnabledImage : this.DisabledImage; }
         set
         {
         }
      }

      private Image _EnabledImage;

      public Image EnabledImage
      {
         get { return this._EnabledImage; }
         set { this._EnabledImage = value; }
      }

      private System.Drawing.Image _DisabledImage;

      public System.Drawing.Image DisabledImage
      {
         get { return this._DisabledImage; }
         set { this._DisabledImage = value; }
      }

      #endregion

      #region Constructor and Destructor...

      public ImageButton()
      {
         _Pushed = false;
         this.Size = new Size(21, 21);
         this.EnabledChanged += new EventHandler(ImageButton_EnabledChanged);
      }

      #endregion

      #region Events...

      /// <summary>
      /// Redraws at once so that the enabled or disabled image appears.
      /// </summary>
      private void ImageButton_EnabledChanged(object sender, EventArgs e)
      {
         Refresh();
      }

      #endregion

      #region Events (overrides)...

      protected override void OnPaint(PaintEventArgs e)
      {
         if (e == null)
            throw new ArgumentNullException("e");

         // The buffer is created at the client size, and created again when that size changes.
         if (_BmpOffscreen == null || _BmpOffscreen.Width != ClientSize.Width || _BmpOffscreen.Height != ClientSize.Height)
         {
            if (_BmpOffscreen != null)
               _BmpOffscreen.Dispose();
            _BmpOffscreen = new Bitmap(ClientSize.Width, ClientSize.Height);
         }
         Graphics g = Graphics.FromImage(_BmpOffscreen);

         try
         {
            g.Clear(BackColor);
            Color backColor;
            // Unpressed, the face takes the parent's color and blends in; pressed, it turns light
            // gray.
            if (!_Pushed)
               backColor = Parent.BackColor;
            else
               backColor = Color.LightGray;

            using (Brush backBrush = new SolidBrush(backColor))
               g.FillRectangle(backBrush, ClientRectangle);

            Image image = this.Image;
            if (image != null)
            {
               // Centering uses integer division: a 16 pixel image in the default 21 pixel button
               // starts at (21 - 16) / 2 = 2. When pressed, the image moves one pixel right and
               // down.
               int x = (Width - image.Width) / 2;
               int y = (Height - image.Height) / 2;
               Rectangle rect;
               if (!_Pushed)
               {
                  rect = new Rectangle(x, y, image.Width, image.Height);
               }
               else
               {
                  rect = new Rectangle(x + 1, y + 1, image.Width, image.Height);
               }

               using (ImageAttributes imgAttributes = new ImageAttributes())
               {
                  // The color of the image's top-left pixel is drawn as transparent, so that pixel
                  // defines the image's background.
                  imgAttributes.SetColorKey(GetBackgroundImageColor(image), GetBackgroundImageColor(image));
                  g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imgAttributes);
               }
            }
            if (_Pushed)
            {
               Rectangle rectBorder = ClientRectangle;
               // Shrunk by one so the rectangle's right and bottom edges fall inside the client
               // area.
               rectBorder.Width -= 1;
               rectBorder.Height -= 1;
               using (Pen pen = new Pen(Color.Black))
                  g.DrawRectangle(pen, rectBorder);
            }
         }
         finally
         {
            g.Dispose();
         }

         e.Graphics.DrawImage(_BmpOffscreen, 0, 0);
         base.OnPaint(e);
      }

      /// <summary>
      /// The background is not erased separately, because OnPaint covers the whole client area
      /// through the buffer.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs e)
      {
      }

      protected override void OnMouseDown(MouseEventArgs e)
      {
         _Pushed = true;
         Invalidate();
      }

      protected override void OnMouseUp(MouseEventArgs e)
      {
         _Pushed = false;
         Invalidate();
      }

      #endregion

      #region Local methods...

      /// <summary>
      /// Copies the image into a new Bitmap to read the pixel at (0, 0), then disposes the copy. It
      /// runs twice for every paint that has an image.
      /// </summary>
      private static Color GetBackgroundImageColor(Image image)
      {
         using (Bitmap b = new Bitmap(image))
         {
            return b.GetPixel(0, 0);
         }
      }

      #endregion

   }
}
