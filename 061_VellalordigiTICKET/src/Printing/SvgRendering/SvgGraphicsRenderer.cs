/*
 * Renders the commands of one page onto a GDI+ Graphics target and supports only single-page
 * output. It draws the page white in the header, then draws images, lines, rectangles and text.
 * Text is positioned from the font metrics for each of the four rotations. Pens are cached by
 * stroke width and fonts by family, size and style; the renderer owns these cached objects and
 * disposes them in Dispose, together with the shared text brush. The nested comparer ranks images,
 * rectangles, text and then every other command.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
	internal abstract class SvgGraphicsRenderer: SvgRenderer<Graphics>
	{
		// Private Members
		private readonly IComparer<ISvgCommand> _Comparer = new DefaultGraphicsComparer();
		/// <summary>
		/// One black brush is reused for all text and disposed in Dispose.
		/// </summary>
		private Brush _TextBrush = new SolidBrush(Color.Black);
		private IDictionary<Single, Pen> _PenCache = new Dictionary<Single, Pen>();
		/// <summary>
		/// The family key ignores case, so "Arial" and "arial" share an entry; inside it, fonts are
		/// keyed by size and then by FontStyle.
		/// </summary>
		private IDictionary<String, IDictionary<Single, IDictionary<FontStyle, Font>>> _FontCache = new Dictionary<String, IDictionary<Single, IDictionary<FontStyle, Font>>>(StringComparer.OrdinalIgnoreCase);
		
		// Protected Properties
		protected override IComparer<ISvgCommand> Comparer
		{
			get { return _Comparer; }
		}
		protected override Boolean TargetSupportsMultiplePages
		{
			// Returning false limits the target to a single page.
			get { return false; }
		}
		protected Image TargetImage { get; private set; }
		
		// Protected Methods
		protected override void RenderPageHeader(ISvgPage page, Graphics target)
		{
			if(page == null) throw new ArgumentNullException("page");
			if(target == null) throw new ArgumentNullException("target");
			
			// Draw page background
			target.Clear(Color.White);
		}
		protected override void Render(SvgImage value, Graphics target)
		{
			if(value == null) throw new ArgumentNullException("value");
			if(target == null) throw new ArgumentNullException("target");
			
			// If we don't have an image, then don't draw anything
			if(!value.HasImage) return;
			
			// Create and draw the image
			using(Image valueImage = value.GetRawImage())
			{
				// Figure out the rotation and set it's bounds
				Rectangle initial = value.Bounds.ToRectangle();
				// Rotated images are turned in memory and drawn into a rectangle with swapped
				// width and height.
				Rectangle displayRectangle;
				switch (value.Rotate)
				{
					case Rotation.None:
						displayRectangle = initial;
						break;
					
					case Rotation.Right:
						// The box moves left by its height and its size swaps; (100,50,40,20)
						// becomes (80,50,20,40).
						displayRectangle = new Rectangle(initial.X - initial.Height, initial.Y, initial.Height, initial.Width);
						valueImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
						break;
					
					case Rotation.Inverted:
						displayRectangle = initial;
						valueImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
						break;
					
					case Rotation.Left:
						// The origin stays and only the size swaps; (100,50,40,20) becomes
						// (100,50,20,40).
						displayRectangle = new Rectangle(initial.X, initial.Y, initial.Height, initial.Width);
						valueImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
						break;
					
					default:
						throw new ArgumentOutOfRangeException();
				}
				
				// Draw the image
				Rectangle sourceRectangle = new Rectangle(0, 0, valueImage.Width, valueImage.Height);
				target.DrawImage(valueImage, displayRectangle, sourceRectangle, GraphicsUnit.Pixel);
			}
		}
		protected override void Render(SvgLine value, Graphics target)
		{
			if(value == null) throw new ArgumentNullException("value");
			if(target == null) throw new ArgumentNullException("target");

			// Draw the line
			target.DrawLine(GetPen(value.StrokeWidth), value.X1, value.Y1, value.X2, value.Y2);
		}
		protected override void Render(SvgRectangle value, Graphics target)
		{
			if(value == null) throw new ArgumentNullException("value");
			if(target == null) throw new ArgumentNullException("target");
			
			// Draw the rectangle
			target.DrawRectangle(GetPen(value.StrokeWidth), value.X, value.Y, value.Width, value.Height);
		}
		protected override void Render(SvgText value, Graphics target)
		{
			if(value == null) throw new ArgumentNullException("value");
			if(target == null) throw new ArgumentNullException("target");
			
			// Setup the values
			Font font = GetFont(value);
			Single x, y;
			SizeF textSize = font.GetTextSize(value.Value).ToSizeF();
			
			// Figure out positioning
			switch(value.Rotate)
			{
				case Rotation.None:
					// Y is taken as the baseline, so the box is raised by font height minus cell
					// descent; with height 20 and descent 4, y becomes Y - 16.
					y = value.Y - (font.GetHeight(target) - font.GetCellDescent(target));
					x = value.X;
					break;
				
				case Rotation.Right:
					// For this rotation the x offset is only the cell descent.
					x = value.X - font.GetCellDescent(target);
					y = value.Y;
					break;
				
				case Rotation.Inverted:
					// Inverted text starts Width to the left of X.
					x = value.X - value.Width;
					y = value.Y;
					break;
				
				case Rotation.Left:
					// Applies the height-minus-descent offset to x instead of y.
					x = value.X - (font.GetHeight(target) - font.GetCellDescent(target));
					y = value.Y;
					break;
				
				default:
					throw new InvalidOperationException();
			}
			
			// Set the drawing target
			RectangleF targetArea = new RectangleF(x, y, textSize.Width, textSize.Height);
			
				// Setup the string format details
			using(StringFormat stringFormat = GetDefaultStringFormat())
			{
				// Draw the string
				target.DrawRotatedString(value.Value, font, (Int32)value.Rotate, _TextBrush, targetArea, stringFormat);
			}
		}
		protected override void RenderPageFooter(ISvgPage page, Graphics target)
		{
		}
		/// <summary>
		/// The drawing goes to the Graphics target itself, so there is no stream to return.
		/// </summary>
		protected override Stream GetTargetOutput(Graphics target)
		{
			return null;
		}
		
		// Private Methods
		private Pen GetPen(Single width)
		{
			// Try to get from the cache
			Pen pen;
			// The lookup matches exact Single widths, so 1 and 1.0001 create separate pens.
			if(_PenCache.TryGetValue(width, out pen)) return pen;
			
			// Create the pen
			pen = new Pen(Color.Black, width);
			
			// Cache for later calls
			_PenCache[width] = pen;
			
			// Return the value
			return pen;
		}
		
		// Protected Methods
		protected override void DestroyTarget(Graphics target)
		{
			if(target == null) throw new ArgumentNullException("target");
			
			// The Graphics is disposed before the image it may be drawing on.
			target.Dispose();
			
			if(TargetImage != null)
			{
				// Remove reference to image
				TargetImage.Dispose();
				TargetImage = null;
			}
		}
		protected override void Dispose(Boolean disposing)
		{
			// Dispose objects
			if(_TextBrush != null)
			{
				_TextBrush.Dispose();
				// Each resource is set to null after disposal, so a second Dispose call skips it.
				_TextBrush = null;
			}
			
			// Dispose font cache
			if(_FontCache != null)
			{
				// The nested SelectMany flattens all three cache levels, so every cached font is
				// disposed.
				foreach(Font font in _FontCache.Values.SelectMany(x => x.Values.SelectMany(y => y.Values)))
				{
					font.Dispose();
				}
				_FontCache = null;
			}
			
			// Dispose Pen Cache
			if(_PenCache != null)
			{
				foreach(Pen pen in _PenCache.Values)
				{
					pen.Dispose();
				}
				_PenCache = null;
			}
			
			if(TargetImage != null)
			{
				// Remove reference to image
				TargetImage.Dispose();
				TargetImage = null;
			}
			
			base.Dispose(disposing);
		}

		protected virtual Font GetFont(SvgText value)
		{
			// Get the font set
			IDictionary<Single, IDictionary<FontStyle, Font>> fontSizeSets;
			// Missing family and size levels are created empty on demand, so the font lookup below
			// always has a dictionary to check.
			if(!_FontCache.TryGetValue(value.FontFamily, out fontSizeSets))
			{
				fontSizeSets = new Dictionary<Single, IDictionary<FontStyle, Font>>();
				_FontCache[value.FontFamily] = fontSizeSets;
			}

			// Get the size set
			IDictionary<FontStyle, Font> styleSet;
			if(!fontSizeSets.TryGetValue(value.FontSize, out styleSet))
			{
				styleSet = new Dictionary<FontStyle, Font>();
				fontSizeSets[value.FontSize] = styleSet;
			}
			
			// Setup the font style for detection
			FontStyle fontStyle = value.GetFontStyle();
			
			// Now look for the font at the desired style
			Font font;
			if(!styleSet.TryGetValue(fontStyle, out font))
			{
				// Create the font
				font = new SvgTextFontProvider().GetItem(value.FontFamily, value.FontSize, fontStyle, GraphicsUnit.Pixel);
				
				// Add the font to the set
				styleSet[fontStyle] = font;
			}

			return font;
		}
		
		// Static Private Methods
		private static Single GetFontBaselineHeight(Font font, Graphics graphics)
		{
			return font.GetHeight(graphics) - font.GetCellDescent(graphics);
		}
		private static StringFormat GetDefaultStringFormat()
		{
			// NoWrap keeps text on one line and NoClip lets it draw past the target rectangle.
			return new StringFormat
			{
				Alignment = StringAlignment.Near,
				LineAlignment = StringAlignment.Near,
				FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip
			};
		}

		// Private Classes
		private class DefaultGraphicsComparer: IComparer<ISvgCommand>
		{
			// Public Methods
			public Int32 Compare(ISvgCommand x, ISvgCommand y)
			{
				// Null sorts before any command, and two nulls compare equal.
				return
					(x == null) ?
					((y == null) ? 0: -1) :
					((y == null) ? 1 : GetCompareValue(x).CompareTo(GetCompareValue(y)));
			}

			// Private Methods
			private static Int32 GetCompareValue(ISvgCommand command)
			{
				return (command is SvgImage) ? 1 : (command is SvgRectangle) ? 2 : (command is SvgText) ? 3 : 4;
			}

		}
	}
}
