/*
 * Declares a drawing target shaped after System.Drawing.Graphics, with the same state properties
 * and drawing overloads. Pens, brushes and fonts are passed as IDrawingPen, IDrawingBrush and
 * IDrawingFont. Icons and images stay System.Drawing types, named through the SystemIcon and
 * SystemImage aliases. The interface extends IDisposable, so whoever creates a surface must
 * dispose it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using SystemIcon = System.Drawing.Icon;
using SystemImage = System.Drawing.Image;
using SystemPen = System.Drawing.Pen;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
	internal interface IDrawingSurface : IDisposable
	{
		#region Properties

		/// <summary>
		/// Mirrors Graphics: the bounding box of the clip region, while VisibleClipBounds also
		/// intersects it with the visible area of the target.
		/// </summary>
		RectangleF ClipBounds { get; }

		CompositingMode CompositingMode { get; set; }

		CompositingQuality CompositingQuality { get; set; }

		/// <summary>
		/// DpiX and DpiY are read-only and give the target's horizontal and vertical dots per inch.
		/// </summary>
		float DpiX { get; }

		float DpiY { get; }

		InterpolationMode InterpolationMode { get; set; }

		/// <summary>
		/// As on Graphics, when either clip-empty flag is true, drawing calls leave nothing
		/// visible.
		/// </summary>
		bool IsClipEmpty { get; }

		bool IsVisibleClipEmpty { get; }

		/// <summary>
		/// Combined with PageUnit, this scales world units to device pixels. For example,
		/// Millimeter with a scale of 1 at 300 dpi maps one unit to about 11.8 pixels (300 / 25.4).
		/// </summary>
		float PageScale { get; set; }

		GraphicsUnit PageUnit { get; set; }

		PixelOffsetMode PixelOffsetMode { get; set; }

		PointF RenderingOrigin { get; set; }

		SmoothingMode SmoothingMode { get; set; }

		/// <summary>
		/// Graphics accepts values from 0 to 12 here and applies them to antialiased text.
		/// </summary>
		int TextContrast { get; set; }

		TextRenderingHint TextRenderingHint { get; set; }

		/// <summary>
		/// On Graphics, reading Transform returns a copy, so a changed Matrix takes effect only
		/// once it is assigned back.
		/// </summary>
		Matrix Transform { get; set; }

		RectangleF VisibleClipBounds { get; }

		#endregion

		#region Methods

		void Clear( Color color );

		/// <summary>
		/// Mirrors Graphics.DrawArc, whose angles are in degrees measured clockwise from the
		/// x-axis.
		/// </summary>
		void DrawArc( IDrawingPen pen, RectangleF rect, float startAngle, float sweepAngle );

		void DrawArc( IDrawingPen pen, float x, float y, float width, float height, float startAngle, float sweepAngle );

		void DrawBezier( IDrawingPen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4 );

		void DrawBezier( IDrawingPen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4 );

		void DrawBeziers( IDrawingPen pen, PointF[] points );

		void DrawClosedCurve( IDrawingPen pen, PointF[] points );

		/// <summary>
		/// Tension follows Graphics cardinal splines: 0 draws straight segments between the points,
		/// and larger values bend the curve more.
		/// </summary>
		void DrawClosedCurve( IDrawingPen pen, PointF[] points, float tension, FillMode fillmode );

		void DrawCurve( IDrawingPen pen, PointF[] points );

		void DrawCurve( IDrawingPen pen, PointF[] points, float offset, int numberOfSegments );

		void DrawCurve( IDrawingPen pen, PointF[] points, float offset, int numberOfSegments, float tension );

		void DrawCurve( IDrawingPen pen, PointF[] points, float tension );

		void DrawEllipse( IDrawingPen pen, RectangleF rect );

		void DrawEllipse( IDrawingPen pen, float x, float y, float width, float height );

		void DrawIcon( SystemIcon icon, float x, float y );

		void DrawIcon( SystemIcon icon, RectangleF targetRect );

		/// <summary>
		/// Mirrors Graphics: the icon keeps its own size inside targetRect instead of being
		/// stretched to it.
		/// </summary>
		void DrawIconUnstretched( SystemIcon icon, RectangleF targetRect );

		void DrawImage( SystemImage image, float x, float y );

		void DrawImage( SystemImage image, PointF point );

		void DrawImage( SystemImage image, RectangleF rect );

		void DrawImage( SystemImage image, float x, float y, float width, float height );

		/// <summary>
		/// As on Graphics, destPoints holds the upper-left, upper-right and lower-left corners of a
		/// destination parallelogram. Only srcRect, measured in srcUnit, is copied there.
		/// </summary>
		void DrawImage( SystemImage image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit );

		void DrawImage( SystemImage image, RectangleF destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttr );
		void DrawImage( SystemImage image, RectangleF destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit );

		void DrawImage( SystemImage image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttr );

		void DrawImage( SystemImage image, PointF[] destPoints );

		void DrawImage( SystemImage image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit );

		void DrawImage( SystemImage image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit );

		/// <summary>
		/// As on Graphics, these overloads keep the image's physical size and use only the
		/// location, ignoring any width and height given.
		/// </summary>
		void DrawImageUnscaled( SystemImage image, PointF point );

		void DrawImageUnscaled( SystemImage image, float x, float y );

		void DrawImageUnscaled( SystemImage image, float x, float y, float width, float height );

		void DrawImageUnscaled( SystemImage image, RectangleF rect );

		/// <summary>
		/// Draws without scaling and cuts off whatever falls outside rect.
		/// </summary>
		void DrawImageUnscaledAndClipped( SystemImage image, RectangleF rect );

		void DrawLine( IDrawingPen pen, float x1, float y1, float x2, float y2 );

		void DrawLine( IDrawingPen pen, PointF pt1, PointF pt2 );

		void DrawLines( IDrawingPen pen, PointF[] points );

		void DrawPie( IDrawingPen pen, float x, float y, float width, float height, float startAngle, float sweepAngle );

		void DrawPie( IDrawingPen pen, RectangleF rect, float startAngle, float sweepAngle );

		void DrawPolygon( IDrawingPen pen, PointF[] points );

		void DrawRectangle( IDrawingPen pen, float x, float y, float width, float height );

		void DrawRectangle( IDrawingPen pen, RectangleF rect );

		void DrawRectangles( IDrawingPen pen, RectangleF[] rects );

		void DrawString( string s, IDrawingFont font, IDrawingBrush brush, PointF point );

		void DrawString( string s, IDrawingFont font, IDrawingBrush brush, PointF point, StringFormat format );

		/// <summary>
		/// With a layout rectangle, Graphics wraps the text inside it and clips the lines that do
		/// not fit.
		/// </summary>
		void DrawString( string s, IDrawingFont font, IDrawingBrush brush, RectangleF layoutRectangle );

		void DrawString( string s, IDrawingFont font, IDrawingBrush brush, RectangleF layoutRectangle, StringFormat format );

		void DrawString( string s, IDrawingFont font, IDrawingBrush brush, float x, float y );

		void DrawString( string s, IDrawingFont font, IDrawingBrush brush, float x, float y, StringFormat format );

		void FillClosedCurve( IDrawingBrush brush, PointF[] points );

		/// <summary>
		/// FillMode picks Alternate or Winding, which decides whether regions enclosed by
		/// self-intersecting curves are filled.
		/// </summary>
		void FillClosedCurve( IDrawingBrush brush, PointF[] points, FillMode fillmode );

		void FillClosedCurve( IDrawingBrush brush, PointF[] points, FillMode fillmode, float tension );

		void FillEllipse( IDrawingBrush brush, float x, float y, float width, float height );

		void FillEllipse( IDrawingBrush brush, RectangleF rect );

		void FillPie( IDrawingBrush brush, RectangleF rect, float startAngle, float sweepAngle );

		void FillPie( IDrawingBrush brush, float x, float y, float width, float height, float startAngle, float sweepAngle );

		void FillPolygon( IDrawingBrush brush, PointF[] points );

		void FillPolygon( IDrawingBrush brush, PointF[] points, FillMode fillMode );

		void FillRectangle( IDrawingBrush brush, RectangleF rect );
		void FillRectangle( IDrawingBrush brush, float x, float y, float width, float height );

		#endregion
	}
}
