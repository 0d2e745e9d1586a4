/*
 * Static helpers that draw arcs, arrows, ellipses, lines, polygons, rectangles, regions and a
 * dotted focus rectangle onto a System.Drawing Graphics. Most overloads take a MetroTheme with a
 * color and width or a PenDescriptor, wrap the color and width into a PenDescriptor where needed,
 * fetch a cached pen or brush from the theme, and forward to an overload that takes a Pen or Brush
 * and does the drawing. Many of these skip drawing for rectangles without area, zero-length lines,
 * invisible descriptors or pens whose alpha is zero. Antialiased shapes switch SmoothingMode for
 * the call and put the previous mode back afterwards. The focus rectangle uses a pair of checkered
 * pens cached per thread in three ThreadStatic fields and rebuilt by GetFocusPen when the colors
 * call for it.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
	using Vellalor.digiTICKET.Controls.Metro.Themes;
	using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
	using Vellalor.digiTICKET.Utilities.Annotations;

	internal static class ShapeRendering
	{
		/// <summary>
		/// Each thread has its own copy, and it starts out null on every thread, so the first focus
		/// rectangle drawn on a thread builds new pens.
		/// </summary>
		[ThreadStatic]
		private static Pen _FocusPen;

		/// <summary>
		/// Foreground color the cached focus pens were built from; it is compared by ARGB value to
		/// decide whether they must be rebuilt.
		/// </summary>
		[ThreadStatic]
		private static Color _FocusPenColor;

		/// <summary>
		/// The same checker pattern as _FocusPen with its two colors swapped; both pens are created
		/// and disposed together, so they are either both null or both set.
		/// </summary>
		[ThreadStatic]
		private static Pen _FocusPenInvert;

		#region Private Methods
		/// <summary>
		/// Returns one of two one-pixel pens textured with a 2x2 checkerboard, rebuilding both
		/// first if needed; odds chooses which phase of the pattern is returned.
		/// </summary>
		private static Pen GetFocusPen(Color backColor, Color foreColor, bool odds)
		{
			// Rebuilds when no pen exists yet, when foreColor differs in ARGB from the cached
			// color, or when the cached color and backColor both have brightness at or below 0.5;
			// that last case rebuilds on every call even if nothing changed.
			if ((_FocusPen == null) || ((_FocusPenColor.GetBrightness() <= 0.5) && (backColor.GetBrightness() <= 0.5))
				|| (_FocusPenColor.ToArgb() != foreColor.ToArgb()))
			{
				// The old pair is disposed before being replaced; disposing _FocusPenInvert
				// without its own null check relies on both pens being set together.
				if (_FocusPen != null)
				{
					_FocusPen.Dispose();
					_FocusPen = null;

					_FocusPenInvert.Dispose();
					_FocusPenInvert = null;
				}

				_FocusPenColor = foreColor;

				// The 2x2 bitmap becomes the tile of a TextureBrush, so the two diagonals repeat
				// as alternating single pixels along the drawn outline.
				Bitmap bmp = new Bitmap(2, 2);
				Color lightColor = Color.Transparent;
				Color darkColor = foreColor;

				// On a dark background the foreground becomes the light pixel and the inverted
				// background the dark one, so both pixels show; for backColor black, darkColor
				// becomes white with the alpha kept. Otherwise the light pixel stays transparent
				// and only every other pixel is painted, unless the background equals
				// Color.Transparent, where white is used.
				if (backColor.GetBrightness() <= 0.5)
				{
					lightColor = darkColor;
					darkColor = InvertColor(backColor);
				}
				else if (backColor == Color.Transparent)
				{
					lightColor = Color.White;
				}

				// Pixels (1,0) and (0,1) take the dark color and (0,0) and (1,1) the light color,
				// forming the checkerboard.
				bmp.SetPixel(1, 0, darkColor);
				bmp.SetPixel(0, 1, darkColor);
				bmp.SetPixel(0, 0, lightColor);
				bmp.SetPixel(1, 1, lightColor);

				Brush brush = new TextureBrush(bmp);
				_FocusPen = new Pen(brush, 1.0F);
				brush.Dispose();

				// The same bitmap is reused with the diagonals swapped to build the opposite phase
				// for _FocusPenInvert.
				bmp.SetPixel(1, 0, lightColor);
				bmp.SetPixel(0, 1, lightColor);
				bmp.SetPixel(0, 0, darkColor);
				bmp.SetPixel(1, 1, darkColor);

				brush = new TextureBrush(bmp);
				_FocusPenInvert = new Pen(brush, 1.0F);
				brush.Dispose();

				bmp.Dispose();
			}

			// odds false selects the inverted phase.
			if (!odds)
			{
				return _FocusPenInvert;
			}

			return _FocusPen;
		}

		/// <summary>
		/// Complements each RGB channel and keeps alpha, so every channel becomes 255 minus its
		/// value; (10, 200, 128) becomes (245, 55, 127).
		/// </summary>
		private static Color InvertColor(Color color)
		{
			return Color.FromArgb(color.A, (byte)~color.R, (byte)~color.G, (byte)~color.B);
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Wraps color and thickness into a PenDescriptor and forwards to the descriptor overload,
		/// which does the drawing.
		/// </summary>
		public static void RenderArc([NotNull] Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			float penThickness,
			Rectangle rect,
			float startAngle,
			float sweepAngle)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			var descriptor = new PenDescriptor { Color = color, Width = penThickness };
			RenderArc(graphics, theme, descriptor, rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Draws an antialiased arc only when rect has positive width and height and the descriptor
		/// is visible.
		/// </summary>
		public static void RenderArc([NotNull] Graphics graphics,
			[NotNull] MetroTheme theme,
			PenDescriptor descriptor,
			Rectangle rect,
			float startAngle,
			float sweepAngle)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (descriptor == null)
			{
				throw new ArgumentNullException("descriptor");
			}

			if ((rect.Width > 0) && (rect.Height > 0) && (descriptor.IsVisible))
			{
				// The caller's smoothing mode is saved and put back after the arc, so the Graphics
				// keeps its previous setting once this returns.
				SmoothingMode old = graphics.SmoothingMode;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.DrawArc(theme.GetCachedPen(descriptor), rect, startAngle, sweepAngle);
				graphics.SmoothingMode = old;
			}
		}

		/// <summary>
		/// Draws the arc with the given pen, skipping rectangles without area and pens whose color
		/// has zero alpha.
		/// </summary>
		public static void RenderArc([NotNull] Graphics graphics,
			[NotNull] Pen pen,
			Rectangle rect,
			float startAngle,
			float sweepAngle)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (pen == null)
			{
				throw new ArgumentNullException("pen");
			}

			if ((rect.Width > 0) && (rect.Height > 0) && (pen.Color.A > 0))
			{
				SmoothingMode old = graphics.SmoothingMode;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.DrawArc(pen, rect, startAngle, sweepAngle);
				graphics.SmoothingMode = old;
			}
		}

		/// <summary>
		/// Builds a PenDescriptor from color and thickness; the descriptor overload performs the
		/// null checks.
		/// </summary>
		public static void RenderArrow([NotNull] Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			float penThickness,
			ArrowDirection direction,
			Rectangle rectangle)
		{
			var descriptor = new PenDescriptor { Color = color, Width = penThickness };
			RenderArrow(graphics, theme, descriptor, direction, rectangle);
		}

		/// <summary>
		/// Draws the outline of a triangular arrow with the theme's cached pen, and only when the
		/// descriptor is visible.
		/// </summary>
		public static void RenderArrow([NotNull] Graphics graphics,
			[NotNull] MetroTheme theme,
			PenDescriptor descriptor,
			ArrowDirection direction,
			Rectangle bounds)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			if (descriptor == null)
			{
				throw new ArgumentNullException("descriptor");
			}

			if (descriptor.IsVisible)
			{
				RenderOutlineArrowImpl(graphics, theme.GetCachedPen(descriptor), direction, bounds);
			}
		}

		/// <summary>
		/// Draws an antialiased ellipse outline with the given pen when bounds has positive width
		/// and height.
		/// </summary>
		public static void RenderEllipse([NotNull] this Graphics graphics,
			Pen pen,
			Rectangle bounds)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if ((bounds.Width > 0) && (bounds.Height > 0))
			{
				SmoothingMode old = graphics.SmoothingMode;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;

				Rectangle theRect = bounds;
				graphics.DrawEllipse(pen, theRect);

				graphics.SmoothingMode = old;
			}
		}

		public static void RenderEllipse([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			[NotNull] PenDescriptor descriptor,
			Rectangle bounds)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			if (descriptor == null)
			{
				throw new ArgumentNullException("descriptor");
			}

			// The theme supplies a cached pen for the descriptor; the Pen overload does the size
			// check and the drawing.
			RenderEllipse(graphics, theme.GetCachedPen(descriptor), bounds);
		}

		public static void RenderEllipse([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			float penThickness,
			Rectangle bounds)
		{
			// Converts color and thickness to a PenDescriptor and forwards.
			var descriptor = new PenDescriptor { Color = color, Width = penThickness };
			RenderEllipse(graphics, theme, descriptor, bounds);
		}

		/// <summary>
		/// Fills an arrow in the owner's current foreground color, taking the brush from the cache
		/// of the owner's style theme.
		/// </summary>
		public static void RenderFilledArrow([NotNull] Graphics graphics,
			[NotNull] IMetroComponent owner,
			ArrowDirection direction,
			Rectangle bounds)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}

			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			// owner.Style.Theme is dereferenced here, after graphics is checked.
			RenderSolidArrowImpl(graphics, owner.Style.Theme.GetCachedBrush(owner.CurrentForeColor), direction, bounds);
		}

		public static void RenderFilledArrow([NotNull] Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			ArrowDirection direction,
			Rectangle bounds)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			// The brush for color comes from the theme's cache and is handed to the shared arrow
			// filler.
			RenderSolidArrowImpl(graphics, theme.GetCachedBrush(color), direction, bounds);
		}

		/// <summary>
		/// Fills an antialiased ellipse; no size check is made before FillEllipse, unlike the
		/// outline overloads.
		/// </summary>
		public static void RenderFilledEllipse([NotNull] this Graphics graphics,
			[NotNull] Brush brush,
			Rectangle bounds)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (brush == null)
			{
				throw new ArgumentNullException("brush");
			}

			SmoothingMode old = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.FillEllipse(brush, bounds);
			graphics.SmoothingMode = old;
		}

		public static void RenderFilledEllipse([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			Rectangle rectangle)
		{
			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			// Takes the theme's cached brush for color and forwards to the Brush overload.
			RenderFilledEllipse(graphics, theme.GetCachedBrush(color), rectangle);
		}

		public static void RenderFilledPolygon([NotNull] this Graphics graphics, [NotNull] MetroTheme theme, Color color, Point[] points)
		{
			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			RenderFilledPolygon(graphics, theme.GetCachedBrush(color), points);
		}

		/// <summary>
		/// Fills the polygon through the given points; points is passed to FillPolygon without
		/// checks here.
		/// </summary>
		public static void RenderFilledPolygon([NotNull] this Graphics graphics, [NotNull] Brush brush, Point[] points)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (brush == null)
			{
				throw new ArgumentNullException("brush");
			}

			graphics.FillPolygon(brush, points);
		}

		public static void RenderFilledRectangle([NotNull] this Graphics graphics, [NotNull] MetroTheme theme, Color color, Rectangle rectangle)
		{
			RenderFilledRectangle(graphics, theme.GetCachedBrush(color), rectangle);
		}

		public static void RenderFilledRectangle([NotNull] this Graphics graphics, [NotNull] Brush brush, Rectangle rectangle)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (brush == null)
			{
				throw new ArgumentNullException("brush");
			}

			// Rectangles with zero or negative width or height are not filled.
			if ((rectangle.Width > 0) && (rectangle.Height > 0))
			{
				graphics.FillRectangle(brush, rectangle);
			}
		}

		/// <summary>
		/// params lets callers list rectangles inline; the array is forwarded to the Brush
		/// overload.
		/// </summary>
		public static void RenderFilledRectangles([NotNull] this Graphics graphics, [NotNull] MetroTheme theme, Color color, params Rectangle[] rectangles)
		{
			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			RenderFilledRectangles(graphics, theme.GetCachedBrush(color), rectangles);
		}

		public static void RenderFilledRectangles([NotNull] this Graphics graphics, [NotNull] Brush brush, Rectangle[] rectangles)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (brush == null)
			{
				throw new ArgumentNullException("brush");
			}

			// All rectangles are filled in one FillRectangles call with the same brush.
			graphics.FillRectangles(brush, rectangles);
		}

		public static void RenderFilledRegion([NotNull] Graphics graphics,
			MetroTheme theme,
			Color color,
			[NotNull] Region region)
		{
			// Takes the theme's cached brush for color and forwards to the Brush overload.
			RenderFilledRegion(graphics, theme.GetCachedBrush(color), region);
		}

		public static void RenderFilledRegion([NotNull] Graphics graphics,
			[NotNull] Brush brush,
			[NotNull] Region region)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (brush == null)
			{
				throw new ArgumentNullException("brush");
			}

			if (region == null)
			{
				throw new ArgumentNullException("region");
			}

			// Regions that are empty on this Graphics are skipped.
			if (!region.IsEmpty(graphics))
			{
				graphics.FillRegion(brush, region);
			}
		}

		/// <summary>
		/// Draws a one-pixel dotted focus outline in the owner's current colors, picking the
		/// checker phase from where bounds starts.
		/// </summary>
		public static void RenderFocusRectangle([NotNull] Graphics graphics,
			[NotNull] IMetroComponent owner,
			Rectangle bounds)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			// DrawRectangle with a one-pixel pen covers width plus one pixels, so shrinking by one
			// keeps the right and bottom edges inside bounds.
			bounds.Width -= 1;
			bounds.Height -= 1;
			// Parity of X + Y picks the phase: (3, 4) sums to 7, gives 1 and selects _FocusPen,
			// while (2, 4) selects _FocusPenInvert. A negative odd sum gives -1 and also selects
			// the inverted pen.
			graphics.DrawRectangle(GetFocusPen(owner.CurrentBackColor, owner.CurrentForeColor, ((bounds.X + bounds.Y) % 2) == 1), bounds);
		}

		public static void RenderLine([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			float penThickness,
			Point point1,
			Point point2)
		{
			// Forwards the point coordinates as separate integers.
			RenderLine(graphics, theme, color, penThickness, point1.X, point1.Y, point2.X, point2.Y);
		}

		public static void RenderLine([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			Point point1,
			Point point2)
		{
			// Uses a default width of 1.0 and forwards with separate coordinates.
			RenderLine(graphics, theme, color, 1.0F, point1.X, point1.Y, point2.X, point2.Y);
		}

		public static void RenderLine([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			int x1,
			int y1,
			int x2,
			int y2)
		{
			RenderLine(graphics, theme, color, 1.0F, x1, y1, x2, y2);
		}

		public static void RenderLine([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			float penThickness,
			int x1,
			int y1,
			int x2,
			int y2)
		{
			// Visibility is checked here before forwarding, and the descriptor overload checks it
			// again.
			var descriptor = new PenDescriptor { Color = color, Width = penThickness };
			if (descriptor.IsVisible)
			{
				RenderLine(graphics, theme, descriptor, x1, y1, x2, y2);
			}
		}

		/// <summary>
		/// Draws a line with the theme's cached pen; a line whose start equals its end is not
		/// drawn.
		/// </summary>
		public static void RenderLine(
			[NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			PenDescriptor descriptor,
			Point start,
			Point end)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			if (descriptor == null)
			{
				throw new ArgumentNullException("descriptor");
			}

			if ((start != end) && (descriptor.IsVisible))
			{
				graphics.DrawLine(theme.GetCachedPen(descriptor), start, end);
			}
		}

		public static void RenderLine(
			[NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			PenDescriptor descriptor,
			int x1,
			int y1,
			int x2,
			int y2)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			if (descriptor == null)
			{
				throw new ArgumentNullException("descriptor");
			}

			// Skips a zero-length line, where both endpoints coincide, and invisible descriptors.
			if (((x1 != x2) || (y1 != y2)) && (descriptor.IsVisible))
			{
				graphics.DrawLine(theme.GetCachedPen(descriptor), x1, y1, x2, y2);
			}
		}

		public static void RenderLine([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			float penThickness,
			Line line)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			// The Line's two endpoints are passed on as four integers.
			RenderLine(graphics, theme, color, penThickness, line.X1, line.Y1, line.X2, line.Y2);
		}

		public static void RenderLine([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			PenDescriptor descriptor,
			Line line)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			if (descriptor == null)
			{
				throw new ArgumentNullException("descriptor");
			}

			RenderLine(graphics, theme, descriptor, line.X1, line.Y1, line.X2, line.Y2);
		}

		public static void RenderLine([NotNull] this Graphics graphics,
			[NotNull] Pen pen,
			Line line)
		{
			RenderLine(graphics, pen, line.X1, line.Y1, line.X2, line.Y2);
		}

		/// <summary>
		/// Draws with the given pen, skipping zero-length lines and pens whose color has zero
		/// alpha.
		/// </summary>
		public static void RenderLine([NotNull] this Graphics graphics,
			[NotNull] Pen pen,
			int x1,
			int y1,
			int x2,
			int y2)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (pen == null)
			{
				throw new ArgumentNullException("pen");
			}

			if (((x1 != x2) || (y1 != y2)) && (pen.Color.A > 0))
			{
				graphics.DrawLine(pen, x1, y1, x2, y2);
			}
		}

		public static void RenderLine([NotNull] this Graphics graphics,
			[NotNull] Pen pen,
			Point point1,
			Point point2)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (pen == null)
			{
				throw new ArgumentNullException("pen");
			}

			// Same rules as the integer overload, applied to Point values.
			if ((point1 != point2) && (pen.Color.A > 0))
			{
				graphics.DrawLine(pen, point1, point2);
			}
		}

		public static void RenderLines([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			Point[] points)
		{
			// Uses a default width of 1.0.
			RenderLines(graphics, theme, color, 1.0F, points);
		}

		public static void RenderLines([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			float penThickness,
			Point[] points)
		{
			var descriptor = new PenDescriptor { Color = color, Width = penThickness };
			RenderLines(graphics, theme, descriptor, points);
		}

		/// <summary>
		/// Draws connected segments through consecutive points with the theme's cached pen; empty
		/// arrays and invisible descriptors draw nothing.
		/// </summary>
		public static void RenderLines([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			PenDescriptor descriptor,
			[NotNull] Point[] points)
		{
			if (points == null)
			{
				throw new ArgumentNullException("points");
			}

			if ((descriptor.IsVisible) && (points.Length > 0))
			{
				graphics.DrawLines(theme.GetCachedPen(descriptor), points);
			}
		}

		public static void RenderLines([NotNull] this Graphics graphics, [NotNull] Pen pen, [NotNull] Point[] points)
		{
			if (points == null)
			{
				throw new ArgumentNullException("points");
			}

			// Also skips pens of zero width, in addition to transparent pens and empty arrays.
			if ((pen.Color.A > 0) && (pen.Width > 0) && (points.Length > 0))
			{
				graphics.DrawLines(pen, points);
			}
		}

		/// <summary>
		/// Draws each Line as its own segment; TryGetCachedVisiblePen supplies a pen only when it
		/// returns true, and otherwise nothing is drawn.
		/// </summary>
		public static void RenderLines([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			float penThickness,
			[NotNull] Line[] lines)
		{
			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			if (lines == null)
			{
				throw new ArgumentNullException("lines");
			}

			Pen pen;
			if (lines.Length > 0 && theme.TryGetCachedVisiblePen(color, penThickness, out pen))
			{
				RenderLines(graphics, pen, lines);
			}
		}

		public static void RenderLines([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			[NotNull] PenDescriptor descriptor,
			[NotNull] Line[] lines)
		{
			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			if (descriptor == null)
			{
				throw new ArgumentNullException("descriptor");
			}

			if (lines == null)
			{
				throw new ArgumentNullException("lines");
			}

			Pen pen;
			if (lines.Length > 0 && theme.TryGetCachedVisiblePen(descriptor, out pen))
			{
				RenderLines(graphics, pen, lines);
			}
		}

		/// <summary>
		/// Unlike the Point[] overloads, each Line is drawn separately, so segments need not join
		/// up; each one goes through RenderLine, which also skips zero-length lines.
		/// </summary>
		public static void RenderLines([NotNull] this Graphics graphics, [NotNull] Pen pen, [NotNull] Line[] lines)
		{
			if (lines == null)
			{
				throw new ArgumentNullException("lines");
			}

			if ((pen.Color.A > 0) && (pen.Width > 0) && (lines.Length > 0))
			{
				foreach (var line in lines)
				{
					RenderLine(graphics, pen, line);
				}
			}
		}

		/// <summary>
		/// Renders the outline arrow.
		/// </summary>
		/// <param name="graphics">The graphics.</param>
		/// <param name="pen">The pen.</param>
		/// <param name="direction">The direction.</param>
		/// <param name="bounds">The bounds.</param>
		private static void RenderOutlineArrowImpl([NotNull] Graphics graphics, [NotNull] Pen pen, ArrowDirection direction,
			Rectangle bounds)
		{
			// Builds a triangle centred in bounds with a half-size of radius, using half the
			// shorter side so the arrow fits in a square.
			if ((bounds.Width > 0) && (bounds.Height > 0))
			{
				Point[] points;

				// Example: bounds (0, 0, 12, 9) gives x = 6, y = 4, dim = 9, radius = 4 and radius
				// / 3 = 1.
				int x = bounds.X + bounds.Width / 2;
				int y = bounds.Y + bounds.Height / 2;
				int dim = Math.Min(bounds.Width, bounds.Height);
				int radius = dim / 2;

				switch (direction)
				{
					// With the example, Down gives base (2, 3) to (10, 3) and tip (6, 6); the
					// extra minus one lifts the tip one pixel.
					case ArrowDirection.Down:
						points = new[]
					{
						new Point(x - radius, y - radius / 3),
						new Point(x + radius, y - radius / 3),
						new Point(x, y + (radius - radius / 3) - 1)
					};
						break;
					// With the example, Up gives base (2, 5) to (10, 5) and tip (6, 1).
					case ArrowDirection.Up:
						points = new[]
					{
						new Point(x - radius, y + radius / 3),
						new Point(x + radius, y + radius / 3),
						new Point(x, y - (radius - radius / 3))
					};
						break;
					// Left and Right use the same layout turned sideways, with the base at x plus
					// or minus radius / 3 and the tip on the centre row.
					case ArrowDirection.Left:
						points = new[]
					{
						new Point(x + radius / 3, y - radius),
						new Point(x + radius / 3, y + radius),
						new Point(x - (radius - radius / 3), y)
					};
						break;
					case ArrowDirection.Right:
						points = new[]
					{
						new Point(x - radius / 3, y - radius),
						new Point(x - radius / 3, y + radius),
						new Point(x + (radius - radius / 3), y)
					};
						break;
					default:
						// Any other ArrowDirection value throws.
						throw new ArgumentOutOfRangeException("direction");
				}

				graphics.DrawPolygon(pen, points);
			}
		}

		public static void RenderRectangle([NotNull] this Graphics graphics,
			[NotNull] Pen pen,
			Rectangle bounds)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (pen == null)
			{
				throw new ArgumentNullException("pen");
			}

			// Nothing is drawn for a rectangle without area or a pen whose color has zero alpha.
			if ((bounds.Width > 0) && (bounds.Height > 0) && (pen.Color.A > 0))
			{
				graphics.DrawRectangle(pen, bounds);
			}
		}

		public static void RenderRectangle([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			[NotNull] PenDescriptor descriptor,
			Rectangle bounds)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			if (theme == null)
			{
				throw new ArgumentNullException("theme");
			}

			if (descriptor == null)
			{
				throw new ArgumentNullException("descriptor");
			}

			// The theme supplies the cached pen for the descriptor; the Pen overload decides
			// whether to draw.
			RenderRectangle(graphics, theme.GetCachedPen(descriptor), bounds);
		}

		public static void RenderRectangle([NotNull] this Graphics graphics,
			[NotNull] MetroTheme theme,
			Color color,
			float penThickness,
			Rectangle bounds)
		{
			// Converts color and thickness to a PenDescriptor and forwards.
			var descriptor = new PenDescriptor { Color = color, Width = penThickness };
			RenderRectangle(graphics, theme, descriptor, bounds);
		}

		/// <summary>
		/// Renders the solid arrow.
		/// </summary>
		/// <param name="graphics">The graphics.</param>
		/// <param name="brush">The brush.</param>
		/// <param name="direction">The direction.</param>
		/// <param name="bounds">The bounds.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">direction</exception>
		private static void RenderSolidArrowImpl([NotNull] Graphics graphics, [NotNull] Brush brush, ArrowDirection direction,
			Rectangle bounds)
		{
			// Same centre and radius as the outline arrow, but filled, with some base corners
			// pulled in by one pixel.
			if ((bounds.Width > 0) && (bounds.Height > 0))
			{
				Point[] points;

				int x = bounds.X + bounds.Width / 2;
				int y = bounds.Y + bounds.Height / 2;
				int dim = Math.Min(bounds.Width, bounds.Height);
				int radius = dim / 2;

				switch (direction)
				{
					// Both base ends move inward by one; with the example bounds, Down gives (3,
					// 3), (9, 3) and tip (6, 6).
					case ArrowDirection.Down:
						points = new[]
					{
						new Point(x - radius + 1, y - radius / 3),
						new Point(x + radius - 1, y - radius / 3),
						new Point(x, y + (radius - radius / 3) - 1)
					};
						break;
					// Only the right base end moves inward: (2, 5), (9, 5) and tip (6, 1) for the
					// example bounds.
					case ArrowDirection.Up:
						points = new[]
					{
						new Point(x - radius, y + radius / 3),
						new Point(x + radius - 1, y + radius / 3),
						new Point(x, y - (radius - radius / 3))
					};
						break;
					// Left and Right match the outline arrow's points exactly.
					case ArrowDirection.Left:
						points = new[]
					{
						new Point(x + radius / 3, y - radius),
						new Point(x + radius / 3, y + radius),
						new Point(x - (radius - radius / 3), y)
					};
						break;
					case ArrowDirection.Right:
						points = new[]
					{
						new Point(x - radius / 3, y - radius),
						new Point(x - radius / 3, y + radius),
						new Point(x + (radius - radius / 3), y)
					};
						break;
					default:
						throw new ArgumentOutOfRangeException("direction");
				}

				// The triangle is filled with the brush without antialiasing being switched on
				// here.
				graphics.FillPolygon(brush, points);
			}
		}
		#endregion
	}
}
