/*
 * Turns SVG path data into GDI+ GraphicsPath objects, and builds rounded-rectangle paths. Parse
 * relies on a chain of TryParse overloads. The string overload walks the uppercased characters,
 * the command overload picks a command class by its letter, and further overloads read points,
 * numbers and flags, each reporting the index just past what it consumed. The resulting
 * IPathCommand list is replayed in order, and each command gets its predecessor so it can start
 * from that command's EndPoint. The finished path is then stretched onto the target rectangle.
 * CreateRounded builds a closed rounded outline that DrawRounded strokes and FillRounded fills,
 * and both dispose it afterwards.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Globalization;
	using Vellalor.digiTICKET.Utilities.Annotations;

	/// <summary>
	///   The <see cref="GraphicsPathProvider" />
	///   class provides support methods that parse SVG paths and return a
	///   <see cref="GraphicsPath" />
	///   instances that are scaled to match a specified rectangle.
	/// </summary>
	public static class GraphicsPathProvider
	{
		#region Constants and Fields

		/// <summary>
		/// Kept in upper case because the input is uppercased before scanning, so "Infinity" or
		/// "infinity" in the data match too.
		/// </summary>
		private static readonly char[] _Infinity = "INFINITY".ToCharArray();

		private static readonly char[] _Nan = "NAN".ToCharArray();

		#endregion

		#region Public Methods

		/// <summary>
		///   Parses the specified SVG path data and returns a
		///   <see cref="GraphicsPath" />
		///   instance that was scaled to match the specified target bounds.
		/// </summary>
		/// <param name="targetBounds">
		///   The <see cref="Rectangle" />
		///   that describes the destination area into which the parsed path should be scaled.
		/// </param>
		/// <param name="value">
		///   The SVG path data string to be parsed.
		/// </param>
		/// <returns>
		///   A reference to the resulting <see cref="GraphicsPath" /> instance.
		/// </returns>
		/// <exception cref="InvalidOperationException">
		///   Failed to parse the specified SVG path data string.
		/// </exception>
		public static GraphicsPath Parse(Rectangle targetBounds, string value)
		{
			// Declared before the try so the catch block can dispose the partly built path if
			// replaying or transforming throws.
			var path = default(GraphicsPath);
			var commands = default(IEnumerable<IPathCommand>);
			// A null string or any token that cannot be read makes TryParse return false, which is
			// reported as InvalidOperationException rather than a partial path.
			if (TryParse(value, out commands))
			{
				path = new GraphicsPath();
				try
				{
					// The first command receives null here; of the command classes, only
					// MoveToCommand does not read previousCommand, so data is expected to begin
					// with M.
					var previousCommand = default(IPathCommand);
					foreach (var current in commands)
					{
						// Order matters: H, V and Z commands set their own EndPoint while being
						// added, so the next command sees the right current point only because
						// commands are replayed in sequence.
						current.AddCommand(path, previousCommand);
						previousCommand = current;
					}

					// The bounds include the zero-length lines that MoveToCommand adds, so every
					// move point counts toward the extent being scaled.
					var pathBounds = path.GetBounds();
					// Width and height are scaled independently, so the aspect ratio is not kept.
					// Example: path bounds (10,10,20,40) into target (0,0,100,100) give factors 5
					// and 2.5, and offsets 0-10*5=-50 and 0-10*2.5=-25, mapping x=10 to 0 and x=30
					// to 100.
					var width = targetBounds.Width / pathBounds.Width;
					var height = targetBounds.Height / pathBounds.Height;
					// The offset moves the scaled path's origin onto the target's corner, in
					// target units.
					var matrix = new Matrix(
						width,
						0,
						0,
						height,
						targetBounds.X - pathBounds.X * width,
						targetBounds.Y - pathBounds.Y * height);

					try
					{
						path.Transform(matrix);
					}
					finally
					{
						if (matrix != null)
						{
							matrix.Dispose();
						}
					}
				}
				catch
				{
					// The path is disposed here and the exception rethrown, so on failure the
					// caller never receives a GraphicsPath it would have to dispose.
					path.Dispose();
					throw;
				}
			}
			else
			{
				throw new InvalidOperationException("Unable to parse path");
			}

			// On success the caller owns the returned path and is responsible for disposing it.
			return path;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Produces the full command list or null; a single unreadable token discards everything
		/// parsed so far.
		/// </summary>
		private static bool TryParse(string value, out IEnumerable<IPathCommand> result)
		{
			result = null;
			if (value != null)
			{
				var commands = new List<IPathCommand>();
				var index = 0;
				// Uppercasing makes command letters and the INFINITY/NAN keywords match in any
				// case, so a lower-case letter is handled exactly like its upper-case form.
				var chars = value.ToUpper(CultureInfo.InvariantCulture).ToCharArray();
				var length = value.Length;
				// Setting commands to null doubles as the failure flag that stops the loop and
				// makes the method return false.
				while (commands != null && index < length)
				{
					var current = default(IPathCommand);

					// The index passed in must point directly at a command letter; parsing of the
					// previous command leaves at most one separator skipped, so any other
					// character found there ends parsing with failure.
					if (TryParse(chars, index, out index, out current))
					{
						commands.Add(current);
					}
					else
					{
						commands = null;
					}
				}

				result = commands;
			}

			return result != null;
		}

		/// <summary>
		/// Dispatches on the letter at index, then reads that command's arguments in order; any
		/// failing argument leaves result null and returns false.
		/// </summary>
		private static bool TryParse(char[] value, int index, out int nextIndex, out IPathCommand result)
		{
			result = null;
			nextIndex = index;
			// Safe to read because the calling loop only calls this while index is below the
			// length.
			var token = value[nextIndex];
			switch (token)
			{
				case 'M':
					{
						// Steps past the command letter so the argument readers start on the first
						// operand or the whitespace before it.
						++nextIndex;
						var point = default(PointF);
						if (TryParse(value, nextIndex, out nextIndex, out point))
						{
							result = new MoveToCommand(point);
						}

						break;
					}

				case 'L':
					{
						++nextIndex;
						var point = default(PointF);
						if (TryParse(value, nextIndex, out nextIndex, out point))
						{
							result = new LineToCommand(point);
						}

						break;
					}

				case 'H':
					{
						++nextIndex;
						var value2 = default(float);
						if (TryParse(value, nextIndex, out nextIndex, out value2))
						{
							result = new HorizontalLineToCommand(value2);
						}

						break;
					}

				case 'V':
					{
						++nextIndex;
						var value2 = default(float);
						if (TryParse(value, nextIndex, out nextIndex, out value2))
						{
							result = new VerticalLineToCommand(value2);
						}

						break;
					}

				case 'C':
					{
						++nextIndex;
						var point1 = default(PointF);
						var point2 = default(PointF);
						var endPoint = default(PointF);
						if (TryParse(value, nextIndex, out nextIndex, out point1)
						    && TryParse(value, nextIndex, out nextIndex, out point2)
						    && TryParse(value, nextIndex, out nextIndex, out endPoint))
						{
							result = new CubicBezierCurveCommand(point1, point2, endPoint);
						}

						break;
					}

				case 'S':
					{
						++nextIndex;
						var value2 = default(PointF);
						var endPoint = default(PointF);
						if (TryParse(value, nextIndex, out nextIndex, out value2)
						    && TryParse(value, nextIndex, out nextIndex, out endPoint))
						{
							result = new SmoothCubicBezierCurveCommand(value2, endPoint);
						}

						break;
					}

				case 'Q':
					{
						++nextIndex;
						var controlPoint = default(PointF);
						var endPoint = default(PointF);
						if (TryParse(value, nextIndex, out nextIndex, out controlPoint)
						    && TryParse(value, nextIndex, out nextIndex, out endPoint))
						{
							result = new QuadraticBezierCurveCommand(controlPoint, endPoint);
						}

						break;
					}

				case 'T':
					{
						// Reached only while parsing, so T data raises NotSupportedException
						// instead of returning false, and Parse passes it on.
						throw new NotSupportedException();
					}

				case 'A':
					{
						++nextIndex;
						var size = default(PointF);
						var rotationAngle = default(float);
						var largeFlag = default(bool);
						var sweepFlag = default(bool);
						var endPoint = default(PointF);
						// Arc arguments are read as radii pair, rotation in degrees, large-arc
						// flag, sweep flag, then end point; the radii come back as a PointF and
						// are repacked into a SizeF.
						if (TryParse(value, nextIndex, out nextIndex, out size)
						    && TryParse(value, nextIndex, out nextIndex, out rotationAngle)
						    && TryParse(value, nextIndex, out nextIndex, out largeFlag)
						    && TryParse(value, nextIndex, out nextIndex, out sweepFlag)
						    && TryParse(value, nextIndex, out nextIndex, out endPoint))
						{
							result = new ArcCommand(new SizeF(size.X, size.Y), rotationAngle, largeFlag, sweepFlag, endPoint);
						}

						break;
					}

				case 'Z':
					{
						// Z takes no operands, so only the letter is consumed; whitespace after it
						// is not skipped.
						++nextIndex;

						result = new CloseCommand();
						break;
					}
			}

			return result != null;
		}

		/// <summary>
		/// Reads "x,y", "x y" or "x , y": whitespace is skipped before x, and after x whitespace
		/// and one optional comma are skipped. Example "10,20": x reads 10 and its trailing comma
		/// is consumed, so the comma check is false and y reads 20.
		/// </summary>
		private static bool TryParse(char[] value, int index, out int nextIndex, out PointF result)
		{
			result = PointF.Empty;
			var parsed = false;

			var length = value.Length;
			while (index < length && char.IsWhiteSpace(value[index]))
			{
				index++;
			}

			var x = default(float);
			// nextIndex is written by this call even when it fails, so the caller's index reflects
			// the failed read.
			if (TryParse(value, index, out nextIndex, out x))
			{
				index = nextIndex;

				while (index < length && char.IsWhiteSpace(value[index]))
				{
					index++;
				}

				if (value[index] == ',')
				{
					index++;
				}

				var y = default(float);
				if (TryParse(value, index, out nextIndex, out y))
				{
					result = new PointF(x, y);
					parsed = true;
				}
			}

			return parsed;
		}

		/// <summary>
		/// Returns true only when nextIndex was set; -1 marks failure and result then stays NaN.
		/// Only a leading '-' is recognised as a sign.
		/// </summary>
		private static bool TryParse(char[] value, int index, out int nextIndex, out float result)
		{
			nextIndex = -1;
			result = float.NaN;
			var length = value.Length;

			while (index < length && char.IsWhiteSpace(value[index]))
			{
				index++;
			}

			if (index < length)
			{
				var sign = false;
				if (value[index] == '-')
				{
					sign = true;
					index++;
				}

				switch (value[index])
				{
					case 'I':
						// Unlike plain numbers, no separator after INFINITY is skipped, so the
						// next reader must cope with whatever follows.
						if (value.SequentialEquals(index, _Infinity, 0, _Infinity.Length))
						{
							nextIndex = index + _Infinity.Length;
							result = sign ? float.NegativeInfinity : float.PositiveInfinity;
						}

						break;
					case 'N':
						// A negative NaN is rejected by requiring sign to be false.
						if (!sign && value.SequentialEquals(index, _Nan, 0, _Nan.Length))
						{
							nextIndex = index + _Nan.Length;
							result = float.NaN;
						}

						break;
					default:
						var separated = false;
						var n = index;
						// Scans digits plus at most one '.', with no exponent part; the assignment
						// inside the condition records the first dot and blocks any second one.
						for (; n < length && (char.IsDigit(value[n]) || (!separated && (separated = value[n] == '.'))); ++n)
						{
						}

						var size = n - index;
						// A lone "." is rejected by requiring two characters when a dot was seen.
						// Example: "-12.5," scans "12.5" (size 4), parses 12.5, skips the comma
						// and negates to -12.5; ".5" and "5." are accepted.
						if (size >= (separated ? 2 : 1)
						    && float.TryParse(new string(value, index, size), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
						{
							// nextIndex skips one following separator, a space or comma, but no
							// other character.
							nextIndex = n < length && (char.IsWhiteSpace(value[n]) || value[n] == ',') ? n + 1 : n;
							result *= sign ? -1 : 1;
						}

						break;
				}
			}

			return nextIndex > -1;
		}

		/// <summary>
		/// Reads an arc flag as the single character '0' or '1'. Only whitespace before it is
		/// skipped and nothing after it, so flags and the following operands must be separated by
		/// whitespace, not commas.
		/// </summary>
		private static bool TryParse(char[] value, int index, out int nextIndex, out bool result)
		{
			nextIndex = -1;
			result = false;

			var length = value.Length;
			while (index < length && char.IsWhiteSpace(value[index]))
			{
				index++;
			}

			if (index < length)
			{
				switch (value[index])
				{
					case '0':
						nextIndex = index + 1;
						result = false;
						break;
					case '1':
						nextIndex = index + 1;
						result = true;
						break;
				}
			}

			return nextIndex > -1;
		}

		/// <summary>
		/// The pen exists only for this one call and is disposed right after drawing.
		/// </summary>
		private static void DrawPath(Graphics graphics, GraphicsPath path, Color color, float thickness)
		{
			using (var pen = new Pen(color, thickness))
			{
				graphics.DrawPath(pen, path);
			}
		}

		private static void FillPath(Graphics graphics, GraphicsPath path, Color color)
		{
			using (Brush brush = new SolidBrush(color))
			{
				graphics.FillPath(brush, path);
			}
		}

		/// <summary>
		///   Draws the outline of a rectangle with round corners.
		/// </summary>
		/// <param name="graphics">
		///   A reference to the <see cref="Graphics" /> instance.
		/// </param>
		/// <param name="rectangle">
		///   The <see cref="Rectangle" /> to be drawn.
		/// </param>
		/// <param name="radius">
		///   The radius of the corner rounding.
		/// </param>
		/// <param name="color">
		///   The <see cref="Color" />
		///   to be used in drawing the outline of the specified rectangle.
		/// </param>
		/// <param name="thickness">
		///   The thickness of the outline.
		/// </param>
		public static void DrawRounded(
			Graphics graphics,
			Rectangle rectangle,
			float radius,
			Color color,
			float thickness)
		{
			// The temporary path is disposed after stroking, so callers keep no GDI+ handle.
			using (var path = CreateRounded(rectangle, radius))
			{
				DrawPath(graphics, path, color, thickness);
			}
		}

		/// <summary>
		///   Fills the interior of a rectangle using round corners.
		/// </summary>
		/// <param name="graphics">
		///   A reference to the <see cref="Graphics" /> instance.
		/// </param>
		/// <param name="rectangle">
		///   The <see cref="Rectangle" /> whose interior should be filled.
		/// </param>
		/// <param name="radius">
		///   The radius of the corner rounding.
		/// </param>
		/// <param name="color">
		///   The <see cref="Color" />
		///   to be used in filling the rectangles.
		/// </param>
		public static void FillRounded(Graphics graphics, Rectangle rectangle, float radius, Color color)
		{
			using (var path = CreateRounded(rectangle, radius))
			{
				FillPath(graphics, path, color);
			}
		}

		/// <summary>
		///   Creates a
		///   <see cref="GraphicsPath" />
		///   instance that describes a rectangle using round corners.
		/// </summary>
		/// <param name="rectangle">
		///   The <see cref="Rectangle" /> whose points should be stored in the resulting path.
		/// </param>
		/// <param name="radius">
		///   The radius of the corner rounding.
		/// </param>
		/// <returns>
		///   A reference to the new <see cref="GraphicsPath" /> instance.
		/// </returns>
		public static GraphicsPath CreateRounded(Rectangle rectangle, float radius)
		{
			// The figure is traced counter-clockwise on screen, starting at the lower left edge:
			// each straight edge is shortened by radius at both ends and followed by a quarter arc
			// in a dia-sized square in the next corner. GraphicsPath joins consecutive segments of
			// a figure, so the edges and arcs form one outline.
			var path = new GraphicsPath();
			try
			{
				// Example: rectangle (0,0,100,50) with radius 10 gives dia 20, so the left edge
				// runs from (0,40) to (0,10) and the top-left arc sits in the square (0,0,20,20),
				// sweeping 90 degrees from 180.
				var dia = radius * 2;

				path.AddLine(rectangle.Left, rectangle.Bottom - radius, rectangle.Left, rectangle.Top + radius);
				path.AddArc(rectangle.Left, rectangle.Top, dia, dia, 180, 90);

				path.AddLine(rectangle.Left + radius, rectangle.Top, rectangle.Right - radius, rectangle.Top);
				path.AddArc(rectangle.Right - dia, rectangle.Top, dia, dia, 270, 90);

				path.AddLine(rectangle.Right, rectangle.Top + radius, rectangle.Right, rectangle.Bottom - radius);
				path.AddArc(rectangle.Right - dia, rectangle.Bottom - dia, dia, dia, 0, 90);

				path.AddLine(rectangle.Right - radius, rectangle.Bottom, rectangle.Left + radius, rectangle.Bottom);
				path.AddArc(rectangle.Left, rectangle.Bottom - dia, dia, dia, 90, 90);

				// Closing the figure adds the final join from the bottom-left arc back to the
				// starting point of the left edge.
				path.CloseFigure();
			}
			catch
			{
				path.Dispose();
				throw;
			}

			return path;
		}

		#endregion

		/// <summary>
		/// EndPoint is the current point left by a command, which the next command uses as its
		/// start.
		/// </summary>
		private interface IPathCommand
		{
			#region Public Properties

			PointF EndPoint { get; }

			#endregion

			#region Public Methods

			void AddCommand([NotNull] GraphicsPath path, IPathCommand previousCommand);

			#endregion
		}

		/// <summary>
		/// The setter is protected so H and V commands can fill in their end point only when they
		/// know the previous one.
		/// </summary>
		private abstract class ToPointCommand : IPathCommand
		{
			private PointF _EndPoint;

			protected ToPointCommand(PointF point)
			{
				EndPoint = point;
			}

			public PointF EndPoint
			{
				get { return _EndPoint; }
				protected set { _EndPoint = value; }
			}

			public abstract void AddCommand(GraphicsPath path, IPathCommand previousCommand);
		}

		private class MoveToCommand : ToPointCommand
		{
			public MoveToCommand(PointF point)
				: base(point)
			{
			}

			public override void AddCommand(GraphicsPath path, IPathCommand previousCommand)
			{
				if (path == null)
				{
					throw new ArgumentNullException("path");
				}

				// A new figure is started and a zero-length line marks its first point, since
				// GraphicsPath has no separate move operation.
				path.StartFigure();
				path.AddLine(EndPoint, EndPoint);
			}
		}

		private class LineToCommand : ToPointCommand
		{
			public LineToCommand(PointF point)
				: base(point)
			{
			}

			public override void AddCommand(GraphicsPath path, IPathCommand previousCommand)
			{
				if (path == null)
				{
					throw new ArgumentNullException("path");
				}

				if (previousCommand == null)
				{
					throw new ArgumentNullException("previousCommand");
				}

				path.AddLine(previousCommand.EndPoint, EndPoint);
			}
		}

		private class HorizontalLineToCommand : LineToCommand
		{
			/// <summary>
			/// Absolute coordinate along the x axis; y is copied from the previous command during
			/// AddCommand.
			/// </summary>
			private readonly float _Value;

			public HorizontalLineToCommand(float value)
				: base(PointF.Empty)
			{
				_Value = value;
			}

			public override void AddCommand(GraphicsPath path, IPathCommand previousCommand)
			{
				if (previousCommand == null)
				{
					throw new ArgumentNullException("previousCommand");
				}

				// EndPoint is PointF.Empty until this runs, so the command's end point is valid
				// only after it has been added to a path.
				EndPoint = new PointF(_Value, previousCommand.EndPoint.Y);
				base.AddCommand(path, previousCommand);
			}
		}

		private class VerticalLineToCommand : LineToCommand
		{
			private readonly float _Value;

			public VerticalLineToCommand(float value)
				: base(PointF.Empty)
			{
				_Value = value;
			}

			public override void AddCommand(GraphicsPath path, IPathCommand previousCommand)
			{
				if (previousCommand == null)
				{
					throw new ArgumentNullException("previousCommand");
				}

				// Keeps the previous x and replaces only y with the stored absolute value.
				EndPoint = new PointF(previousCommand.EndPoint.X, _Value);
				base.AddCommand(path, previousCommand);
			}
		}

		private class CubicBezierCurveCommand : ToPointCommand
		{
			private PointF _ControlPoint1;

			private PointF _ControlPoint2;

			public PointF ControlPoint1
			{
				get { return _ControlPoint1; }
				private set { _ControlPoint1 = value; }
			}

			public PointF ControlPoint2
			{
				get { return _ControlPoint2; }
				private set { _ControlPoint2 = value; }
			}

			public CubicBezierCurveCommand(PointF controlPoint1, PointF controlPoint2, PointF endPoint)
				: base(endPoint)
			{
				ControlPoint1 = controlPoint1;
				ControlPoint2 = controlPoint2;
			}

			public override void AddCommand(GraphicsPath path, IPathCommand previousCommand)
			{
				if (path == null)
				{
					throw new ArgumentNullException("path");
				}

				if (previousCommand == null)
				{
					throw new ArgumentNullException("previousCommand");
				}

				path.AddBezier(previousCommand.EndPoint, ControlPoint1, ControlPoint2, EndPoint);
			}
		}

		private class SmoothCubicBezierCurveCommand : ToPointCommand
		{
			private PointF _ControlPoint2;

			public PointF ControlPoint2
			{
				get { return _ControlPoint2; }
				private set { _ControlPoint2 = value; }
			}

			public SmoothCubicBezierCurveCommand(PointF controlPoint2, PointF endPoint)
				: base(endPoint)
			{
				ControlPoint2 = controlPoint2;
			}

			public override void AddCommand(GraphicsPath path, IPathCommand previousCommand)
			{
				// The first control point reflects the previous cubic curve's second control point
				// about the current point, or is the current point after any other command.
				var start = previousCommand.EndPoint;
				var controlPoint1 = start;
				var cubic = previousCommand as CubicBezierCurveCommand;
				var smooth = previousCommand as SmoothCubicBezierCurveCommand;
				if (cubic != null || smooth != null)
				{
					var reflected = cubic != null ? cubic.ControlPoint2 : smooth.ControlPoint2;
					controlPoint1 = new PointF(2 * start.X - reflected.X, 2 * start.Y - reflected.Y);
				}

				path.AddBezier(start, controlPoint1, ControlPoint2, EndPoint);
			}
		}

		private class QuadraticBezierCurveCommand : ToPointCommand
		{
			private PointF _ControlPoint;

			public PointF ControlPoint
			{
				get { return _ControlPoint; }
				private set { _ControlPoint = value; }
			}

			public QuadraticBezierCurveCommand(PointF controlPoint, PointF endPoint)
				: base(endPoint)
			{
				ControlPoint = controlPoint;
			}

			public override void AddCommand(GraphicsPath path, IPathCommand previousCommand)
			{
				// Q commands are accepted by the parser but adding them to a path raises
				// NotSupportedException, so Parse fails at replay time and disposes the path.
				throw new NotSupportedException();
			}
		}

		private class ArcCommand : ToPointCommand
		{
			private SizeF _Size;

			private float _Angle;

			private bool _Large;

			private bool _Positive;

			public SizeF Size
			{
				get { return _Size; }
				private set { _Size = value; }
			}

			public float Angle
			{
				get { return _Angle; }
				private set { _Angle = value; }
			}

			public bool IsLarge
			{
				get { return _Large; }
				private set { _Large = value; }
			}

			public bool IsPositive
			{
				get { return _Positive; }
				private set { _Positive = value; }
			}

			public ArcCommand(SizeF size, float angle, bool isLarge, bool isPositive, PointF endPoint)
				: base(endPoint)
			{
				Size = size;

				Angle = angle;
				IsLarge = isLarge;
				IsPositive = isPositive;
			}

			public override void AddCommand(GraphicsPath path, IPathCommand previousCommand)
			{
				// The end-point arc is converted to a centre, start angle and sweep on a unit
				// circle, which is then scaled to the radii, rotated and moved to the centre.
				var start = previousCommand.EndPoint;
				// Negative radii are used as their magnitude; a zero radius degrades the arc to a
				// straight line to the end point.
				var rx = Math.Abs((double)Size.Width);
				var ry = Math.Abs((double)Size.Height);
				if (rx == 0 || ry == 0)
				{
					path.AddLine(start, EndPoint);
					return;
				}

				// An arc ending where it starts adds nothing to the path.
				if (start == EndPoint)
				{
					return;
				}

				var phi = Angle * Math.PI / 180;
				var cos = Math.Cos(phi);
				var sin = Math.Sin(phi);
				var dx = (start.X - EndPoint.X) / 2.0;
				var dy = (start.Y - EndPoint.Y) / 2.0;
				// Rotates the half-difference of the endpoints by -Angle, giving the
				// midpoint-relative start in the ellipse's own axes.
				var x1 = cos * dx + sin * dy;
				var y1 = -sin * dx + cos * dy;
				var lambda = x1 * x1 / (rx * rx) + y1 * y1 / (ry * ry);
				// Radii too small to span the endpoints are scaled up uniformly. Example: start
				// (0,0), end (4,0), radius 1 give x1=-2 and lambda 4, so both radii double to 2.
				if (lambda > 1)
				{
					rx *= Math.Sqrt(lambda);
					ry *= Math.Sqrt(lambda);
				}

				var num = rx * rx * ry * ry - rx * rx * y1 * y1 - ry * ry * x1 * x1;
				var den = rx * rx * y1 * y1 + ry * ry * x1 * x1;
				// The centre lies on the side chosen by the flags: the sign is negative when
				// IsLarge equals IsPositive. The Max guards against a slightly negative ratio from
				// rounding.
				var coef = Math.Sqrt(Math.Max(0, num / den)) * (IsLarge == IsPositive ? -1 : 1);
				var cxp = coef * rx * y1 / ry;
				var cyp = -coef * ry * x1 / rx;
				var cx = cos * cxp - sin * cyp + (start.X + EndPoint.X) / 2.0;
				var cy = sin * cxp + cos * cyp + (start.Y + EndPoint.Y) / 2.0;
				var theta = Math.Atan2((y1 - cyp) / ry, (x1 - cxp) / rx);
				// Example: start (0,0), end (2,0), radius 1, angle 0 give centre (1,0), theta pi
				// and delta -pi; with IsPositive the sweep becomes +pi, a half circle.
				var delta = Math.Atan2((-y1 - cyp) / ry, (-x1 - cxp) / rx) - theta;
				if (IsPositive && delta < 0)
				{
					delta += 2 * Math.PI;
				}
				else if (!IsPositive && delta > 0)
				{
					delta -= 2 * Math.PI;
				}

				using (var arc = new GraphicsPath())
				using (var matrix = new Matrix())
				{
					// The arc is drawn on the unit circle centred at the origin, so the start and
					// sweep angles convert directly to degrees.
					arc.AddArc(-1f, -1f, 2f, 2f, (float)(theta * 180 / Math.PI), (float)(delta * 180 / Math.PI));
					// Matrix operations prepend by default, so points are first scaled by the
					// radii, then rotated by Angle, then moved to the centre.
					matrix.Translate((float)cx, (float)cy);
					matrix.Rotate(Angle);
					matrix.Scale((float)rx, (float)ry);
					arc.Transform(matrix);
					// Connecting makes the arc continue the current figure instead of starting a
					// new one.
					path.AddPath(arc, true);
				}
			}
		}

		private class CloseCommand : IPathCommand
		{
			private PointF _EndPoint;

			public PointF EndPoint
			{
				get { return _EndPoint; }
				private set { _EndPoint = value; }
			}

			public void AddCommand(GraphicsPath path, IPathCommand previousCommand)
			{
				// Copies the previous end point, so a command after Z starts from there and not
				// from the figure's first point.
				EndPoint = previousCommand.EndPoint;
				// Closes every open figure in the path, not only the most recent one.
				path.CloseAllFigures();
			}
		}
	}
}
