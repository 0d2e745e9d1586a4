using System.Drawing;
using System.Drawing.Drawing2D;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
	/// <summary>
	/// Provides extending functions for the Graphics class.
	/// </summary>
	public static class GraphicsExtends
	{
		/// <summary>
		/// Provides the ability to save the state of the Graphics object that can be wrapped in a using statement.
		/// </summary>
		/// <param name="source">Current Graphics object.</param>
		public static System.IDisposable SaveState([NotNull] this Graphics source)
		{
			// An extension method can be called on a null reference, so this check makes the
			// failure an ArgumentNullException here rather than a NullReferenceException inside
			// the wrapper constructor.
			if(source == null)
				throw new System.ArgumentNullException("source");
			// The caller owns the returned object and must dispose it while the Graphics is still
			// alive. Disposing it restores the state captured at this call, so settings changed
			// inside the using block are undone.
			return new GraphicsStateWrapper(source);
		}

		/// <summary>
		/// Draws a string at the specified location with the specified brush and font. Optimized for System Colors.
		/// </summary>
		/// <param name="source">Current Graphics object.</param>
		/// <param name="text">String to draw.</param> 
		/// <param name="font">Font that is used to draw the string.</param> 
		/// <param name="color">Brush that is used to color the string.</param> 
		/// <param name="x">X-coordinate of upper-left corner of the rectangle that specifies the location to draw.</param> 
		/// <param name="y">Y-coordinate of upper-left corner of the rectangle that specifies the location to draw.</param> 
		public static void DrawString([NotNull] this Graphics source, string text, Font font, Color color, float x, float y)
		{
			// The check runs before any brush is created, so a null source never leaves an
			// undisposed SolidBrush behind.
			if(source == null)
				throw new System.ArgumentNullException("source");
			// System brushes are shared objects owned by SystemBrushes and must never be disposed
			// here, so only non-system colours get a new SolidBrush, which is disposed right after
			// the call. IsSystemColor is true only for system colours such as
			// SystemColors.Control, so named colours like Color.Red and ARGB colours take the
			// SolidBrush path.
			if(color.IsSystemColor)
				source.DrawString(text, font, SystemBrushes.FromSystemColor(color), x, y);
			else using(Brush brush = new SolidBrush(color))
				source.DrawString(text, font, brush, x, y);
		}

		/// <summary>
		/// Draws a string at the specified location with the specified brush and font. Optimized for System Colors.
		/// </summary>
		/// <param name="source">Current Graphics object.</param>
		/// <param name="text">String to draw.</param> 
		/// <param name="font">Font that is used to draw the string.</param> 
		/// <param name="color">Brush that is used to color the string.</param> 
		/// <param name="point">Location to draw.</param> 
		public static void DrawString([NotNull] this Graphics source, string text, Font font, Color color, PointF point)
		{
			if(source == null)
				throw new System.ArgumentNullException("source");
			// Same rule as the x/y overload: a shared system brush is used as is, and any other
			// colour gets a brush disposed after drawing.
			if(color.IsSystemColor)
				source.DrawString(text, font, SystemBrushes.FromSystemColor(color), point);
			else using(Brush brush = new SolidBrush(color))
				source.DrawString(text, font, brush, point);
		}

		/// <summary>
		/// Draws a string at the specified location with the specified brush and font. Optimized for System Colors.
		/// </summary>
		/// <param name="source">Current Graphics object.</param>
		/// <param name="text">String to draw.</param> 
		/// <param name="font">Font that is used to draw the string.</param> 
		/// <param name="color">Brush that is used to color the string.</param> 
		/// <param name="x">X-coordinate of upper-left corner of the rectangle that specifies the location to draw.</param> 
		/// <param name="y">Y-coordinate of upper-left corner of the rectangle that specifies the location to draw.</param> 
		/// <param name="format">Controls the formatting of the text.</param> 
		public static void DrawString([NotNull] this Graphics source, string text, Font font, Color color, float x, float y, StringFormat format)
		{
			if(source == null)
				throw new System.ArgumentNullException("source");
			// The format is passed through unchanged. A shared system brush is never disposed, and
			// a created brush is always disposed, even if DrawString throws.
			if(color.IsSystemColor)
				source.DrawString(text, font, SystemBrushes.FromSystemColor(color), x, y, format);
			else using(Brush brush = new SolidBrush(color))
				source.DrawString(text, font, brush, x, y, format);
		}

		/// <summary>
		/// Draws a string at the specified location with the specified brush and font. Optimized for System Colors.
		/// </summary>
		/// <param name="source">Current Graphics object.</param>
		/// <param name="text">String to draw.</param> 
		/// <param name="font">Font that is used to draw the string.</param> 
		/// <param name="color">Brush that is used to color the string.</param> 
		/// <param name="point">Location to draw.</param> 
		/// <param name="format">Controls the formatting of the text.</param> 
		public static void DrawString([NotNull] this Graphics source, string text, Font font, Color color, PointF point, StringFormat format)
		{
			if(source == null)
				throw new System.ArgumentNullException("source");
			if(color.IsSystemColor)
				source.DrawString(text, font, SystemBrushes.FromSystemColor(color), point, format);
			else using(Brush brush = new SolidBrush(color))
				source.DrawString(text, font, brush, point, format);
		}

		/// <summary>
		/// Draws a string at the specified location with the specified brush and font. Optimized for System Colors.
		/// </summary>
		/// <param name="source">Current Graphics object.</param>
		/// <param name="text">String to draw.</param> 
		/// <param name="font">Font that is used to draw the string.</param> 
		/// <param name="color">Brush that is used to color the string.</param> 
		/// <param name="layoutRectangle">Bounding rectangle of the area to draw.</param> 
		public static void DrawString([NotNull] this Graphics source, string text, Font font, Color color, RectangleF layoutRectangle)
		{
			if(source == null)
				throw new System.ArgumentNullException("source");
			if(color.IsSystemColor)
				source.DrawString(text, font, SystemBrushes.FromSystemColor(color), layoutRectangle);
			else using(Brush brush = new SolidBrush(color))
				source.DrawString(text, font, brush, layoutRectangle);
		}

		/// <summary>
		/// Draws a string at the specified location with the specified brush and font. Optimized for System Colors.
		/// </summary>
		/// <param name="source">Current Graphics object.</param>
		/// <param name="text">String to draw.</param> 
		/// <param name="font">Font that is used to draw the string.</param> 
		/// <param name="color">Brush that is used to color the string.</param> 
		/// <param name="layoutRectangle">Bounding rectangle of the area to draw.</param> 
		/// <param name="format">Controls the formatting of the text.</param> 
		public static void DrawString([NotNull] this Graphics source, string text, Font font, Color color, RectangleF layoutRectangle, StringFormat format)
		{
			if(source == null)
				throw new System.ArgumentNullException("source");
			if(color.IsSystemColor)
				source.DrawString(text, font, SystemBrushes.FromSystemColor(color), layoutRectangle, format);
			else using(Brush brush = new SolidBrush(color))
				source.DrawString(text, font, brush, layoutRectangle, format);
		}

		/// <summary>
		/// Fills the interior of a rectangle with a Brush that is created from the specified color. Optimized for System Colors.
		/// </summary>
		/// <param name="source">Current Graphics object.</param>
		/// <param name="color">Used to fill the interior of the rectangle.</param>
		/// <param name="rect">Rectangle structure that specifies the location and size of the rectangle to fill.</param>
		public static void FillRectangle([NotNull] this Graphics source, Color color, RectangleF rect)
		{
			if(source == null)
				throw new System.ArgumentNullException("source");
			// A RectangleF with zero or negative size is passed on unchanged, and how it is filled
			// is left to Graphics.FillRectangle.
			if(color.IsSystemColor)
				source.FillRectangle(SystemBrushes.FromSystemColor(color), rect);
			else using(Brush brush = new SolidBrush(color))
				source.FillRectangle(brush, rect);
		}
		/// <summary>
		/// Fills the interior of a rectangle with a Brush that is created from the specified color. Optimized for System Colors.
		/// </summary>
		/// <param name="source">Current Graphics object.</param>
		/// <param name="color">Used to fill the interior of the rectangle.</param>
		/// <param name="x">X-coordinate of the upper-left corner of the rectangle to fill.</param>
		/// <param name="y">Y-coordinate of the upper-left corner of the rectangle to fill.</param>
		/// <param name="width">Width of the rectangle to fill.</param>
		/// <param name="height">Height of the rectangle to fill.</param>
		public static void FillRectangle([NotNull] this Graphics source, Color color, float x, float y, float width, float height)
		{
			if(source == null)
				throw new System.ArgumentNullException("source");
			// Brush ownership is the same as in DrawString: a shared system brush is never
			// disposed, and a newly created one is always disposed.
			if(color.IsSystemColor)
				source.FillRectangle(SystemBrushes.FromSystemColor(color), x, y, width, height);
			else using(Brush brush = new SolidBrush(color))
				source.FillRectangle(brush, x, y, width, height);
		}

		/// <summary>
		/// Fills the interior of a rectangle with a Brush that is created from the specified color. Optimized for System Colors.
		/// </summary>
		/// <param name="source">Current Graphics object.</param>
		/// <param name="color">Used to fill the interior of the rectangle.</param>
		/// <param name="rect">Rectangle structure that specifies the location and size of the rectangle to fill.</param>
		public static void FillRectangle([NotNull] this Graphics source, Color color, Rectangle rect)
		{
			if(source == null)
				throw new System.ArgumentNullException("source");
			if(color.IsSystemColor)
				source.FillRectangle(SystemBrushes.FromSystemColor(color), rect);
			else using(Brush brush = new SolidBrush(color))
				source.FillRectangle(brush, rect);
		}
		/// <summary>
		/// Fills the interior of a rectangle with a Brush that is created from the specified color. Optimized for System Colors.
		/// </summary>
		/// <param name="source">Current Graphics object.</param>
		/// <param name="color">Used to fill the interior of the rectangle.</param>
		/// <param name="x">X-coordinate of the upper-left corner of the rectangle to fill.</param>
		/// <param name="y">Y-coordinate of the upper-left corner of the rectangle to fill.</param>
		/// <param name="width">Width of the rectangle to fill.</param>
		/// <param name="height">Height of the rectangle to fill.</param>
		public static void FillRectangle([NotNull] this Graphics source, Color color, int x, int y, int width, int height)
		{
			if(source == null)
				throw new System.ArgumentNullException("source");
			// The integer overload follows the same brush rule, so no allocation is made for
			// system colours.
			if(color.IsSystemColor)
				source.FillRectangle(SystemBrushes.FromSystemColor(color), x, y, width, height);
			else using(Brush brush = new SolidBrush(color))
				source.FillRectangle(brush, x, y, width, height);
		}

		/// <summary>
		/// This type is reachable only through SaveState, which guarantees the Graphics passed in
		/// is not null.
		/// </summary>
		private class GraphicsStateWrapper : System.IDisposable
		{
			private Graphics _Graphics;
			private GraphicsState _GraphicsState;
			public GraphicsStateWrapper(Graphics graphics)
			{
				// The same Graphics is kept so the state is restored on the object it was saved
				// from. A GraphicsState is only meaningful to the Graphics that produced it.
				this._Graphics = graphics;
				// Save captures the transform, clip, smoothing and other rendering settings.
				// Restore returns them to this point and also drops any states saved after it, so
				// nested wrappers must be disposed in reverse order of creation.
				this._GraphicsState = graphics.Save();
			}
			public void Dispose()
			{
				// A second Dispose finds the field cleared and does nothing, so disposing twice
				// never restores a stale state.
				if(this._Graphics != null)
					this._Graphics.Restore(this._GraphicsState);
				// The fields are cleared after the restore, not before, because Restore needs both
				// the Graphics and the saved state.
				this._Graphics = null;
				this._GraphicsState = null;
			}
		}
	}
}
