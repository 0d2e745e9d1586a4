/*
 * Draws theme-tinted images into rectangles and supplies the helpers for that drawing. Each
 * image's own foreground is taken to be black, and the theme's cached ImageAttributes map that
 * black to the requested fore color. The Render overloads fill in defaults (transparent back
 * color, no rotation, or an aligned rectangle from ShapeHelper.IntersectAlign) and all end in the
 * seven-argument overload. That overload paints the background, rotates a copy if asked, then
 * draws with or without recoloring.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
  internal static class ImageRendering
  {
    /// <summary>
    /// Returns a new image that the caller must dispose. The clone is cleared first so the
    /// recolored drawing replaces the source pixels instead of blending over them.
    /// </summary>
    public static Image ApplyImageAttributes(Image image, ImageAttributes attributes)
    {
      var result = (Image)image.Clone();
      using (var g = Graphics.FromImage(result))
      {
        g.Clear(Color.Transparent);
        var destRect = new Rectangle(Point.Empty, image.Size);
        g.DrawImage(image, destRect, 0, 0, destRect.Width, destRect.Height, GraphicsUnit.Pixel, attributes);
      }
      return result;
    }

    /// <summary>
    /// Every image is treated as black-foreground, whatever its content.
    /// </summary>
    static Color GetForeColor(Image image)
    {
      return Color.Black;
    }

    /// <summary>
    /// Unlike TryGetImageAttributes, this asks the theme even when foreColor is already black.
    /// </summary>
    public static ImageAttributes GetImageAttributes(Image image, MetroTheme theme, Color foreColor)
    {
      if (image == null)
        throw new ArgumentNullException("image");

      var imageForeColor = GetForeColor(image);
      return theme.GetCachedImageAttributes(imageForeColor, foreColor);
    }

    public static bool ImageHasAlpha([NotNull] Image image)
    {
      if (image == null)
        throw new ArgumentNullException("image");

      // Tests the HasAlpha bit of the GDI+ image flags.
      return (image.Flags & (int)ImageFlags.HasAlpha) > 0;
    }

    public static void Render([NotNull] Graphics graphics,
      [NotNull] MetroTheme theme,
      Color foreColor,
      [NotNull] Image image,
      ContentAlignment alignment,
      Rectangle destRect)
    {
      if (theme == null)
        throw new ArgumentNullException("theme");

      if (image == null)
        throw new ArgumentNullException("image");

      if (graphics == null)
        throw new ArgumentNullException("graphics");

      // Alignment is resolved once here, so the core overload receives a final rectangle.
      Render(graphics, theme, foreColor, Color.Transparent, image, ShapeHelper.IntersectAlign(destRect, image.Size, alignment), RotateFlipType.RotateNoneFlipNone);
    }

    public static void Render([NotNull] Graphics graphics,
      [NotNull] MetroTheme theme,
      Color foreColor,
      Color backColor,
      [NotNull] Image image,
      ContentAlignment alignment,
      Rectangle destRect)
    {
      if (theme == null)
        throw new ArgumentNullException("theme");

      if (image == null)
        throw new ArgumentNullException("image");

      if (graphics == null)
        throw new ArgumentNullException("graphics");

      Render(graphics, theme, foreColor, backColor, image, ShapeHelper.IntersectAlign(destRect, image.Size, alignment), RotateFlipType.RotateNoneFlipNone);
    }

    public static void Render([NotNull] Graphics graphics, [NotNull] MetroTheme theme, Color foreColor, [NotNull] Image image, Rectangle destRect)
    {
      Render(graphics, theme, foreColor, Color.Transparent, image, destRect, RotateFlipType.RotateNoneFlipNone);
    }

    public static void Render([NotNull] Graphics graphics, [NotNull] MetroTheme theme, Color foreColor, Color backColor, [NotNull] Image image, Rectangle destRect)
    {
      Render(graphics, theme, foreColor, backColor, image, destRect, RotateFlipType.RotateNoneFlipNone);
    }

    public static void Render([NotNull] Graphics graphics,
      [NotNull] MetroTheme theme,
      Color foreColor,
      [NotNull] Image image,
      Rectangle destRect,
      RotateFlipType rotation)
    {
      Render(graphics, theme, foreColor, Color.Transparent, image, destRect, rotation);
    }

    public static void Render([NotNull] Graphics graphics,
      [NotNull] MetroTheme theme,
      Color foreColor,
      Color backColor,
      [NotNull] Image image,
      Rectangle destRect,
      RotateFlipType rotation)
    {
      if (theme == null)
        throw new ArgumentNullException("theme");

      if (image == null)
        throw new ArgumentNullException("image");

      if (graphics == null)
        throw new ArgumentNullException("graphics");

      Image rotated = null;
      try
      {
        Brush brush;
        // The background is filled only for images with an alpha channel, and only when the theme
        // yields a brush for backColor. This lets transparent pixels show that color.
        if (ImageHasAlpha(image) && theme.TryGetCachedVisibleBrush(backColor, out brush))
          graphics.FillRectangle(brush, destRect);

        // RotateFlipType has eight distinct values, each handled below, so the default branch is
        // hit only by values outside the enum.
        switch (rotation)
        {
          case RotateFlipType.RotateNoneFlipNone:
            rotated = image;
            break;
          case RotateFlipType.Rotate90FlipNone:
          case RotateFlipType.Rotate180FlipNone:
          case RotateFlipType.Rotate270FlipNone:
          case RotateFlipType.RotateNoneFlipX:
          case RotateFlipType.Rotate90FlipX:
          case RotateFlipType.Rotate180FlipX:
          case RotateFlipType.Rotate270FlipX:
            // Rotation works on a clone so the caller's image is left unchanged. For example, a
            // 16x32 image rotated by Rotate90FlipNone becomes a 32x16 clone, and that clone's size
            // sets the source rectangle below.
            rotated = (Image)image.Clone();
            rotated.RotateFlip(rotation);
            break;
          default:
            throw new ArgumentOutOfRangeException("rotation", rotation, null);
        }

        ImageAttributes attributes;
        if (TryGetImageAttributes(rotated, theme, foreColor, out attributes))
        {
          graphics.DrawImage(rotated, destRect, 0, 0,
            rotated.Width,
            rotated.Height,
            GraphicsUnit.Pixel,
            attributes);
        }
        else if (rotated.Size == destRect.Size)
        {
          graphics.DrawImageUnscaled(rotated, destRect);
        }
        else
        {
          graphics.DrawImage(rotated, destRect);
        }
      }
      finally
      {
        // Only the clone made for rotation is disposed, never the caller's image.
        if (rotated != null && !ReferenceEquals(image, rotated))
          rotated.Dispose();
      }
    }

    /// <summary>
    /// Yields attributes only when foreColor differs from black. For example, a Black foreColor
    /// returns false, and Render then draws the image as-is. It also returns false if the theme's
    /// cache returns null.
    /// </summary>
    static bool TryGetImageAttributes(Image image, MetroTheme theme, Color foreColor, out ImageAttributes result)
    {
      result = null;
      if (image != null)
      {
        var imageForeColor = GetForeColor(image);
        if (!MetroComparerProvider<Color>.Default.Equals(imageForeColor, foreColor))
        {
          result = theme.GetCachedImageAttributes(imageForeColor, foreColor);
        }
      }

      return result != null;
    }
  }
}
