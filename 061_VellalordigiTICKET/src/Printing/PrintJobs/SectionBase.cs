/*
 * Fits a section's SVG page into a target rectangle and saves its layout settings as XML. A
 * subclass builds the page with CreateSvg. AdjustSvg then changes that page in place in a fixed
 * order: it adds the margin, draws the border, scales, rotates and finally positions it. Rotation
 * walks nested SvgPage collections recursively, moving each command and turning or resizing it.
 * WriteXml and SetValueFromXml handle the layout properties by XML element name and pass all other
 * elements to the base class.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;

using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
    public abstract class SectionBase : PrintObjectBase, IChildOf<SectionCollection>
    {
        public VariableLength Length { get; set; }
        public PaddingF Margin { get; set; }
        public StringAlignment HorizontalAlignment { get; set; }
        public StringAlignment VerticalAlignment { get; set; }
        public ScaleMode ScaleMode { get; set; }
        public Rotation Rotation { get; set; }
        public Color BorderColor { get; set; }
        public PaddingF BorderThickness { get; set; }

        #region Xml Names

        private const string HORIZONTAL_ALIGNMENT = "HorizontalAlignment";
        private const string LENGTH = "Length";
        private const string MARGIN = "Margin";
        private const string SCALE_MODE = "ScaleMode";
        private const string VERTICAL_ALIGNMENT = "VerticalAlignment";
        /// <summary>
        /// Scale factor of 1 on both axes. ScalePage resets the page's scale to this before it
        /// works out a new one, so an earlier factor is not multiplied in again.
        /// </summary>
        protected static readonly SizeF NoScale = new SizeF(1f, 1f);

        #endregion

        #region Constructors

        /// <summary>
        /// These defaults match the default values that WriteXml passes for margin, both alignments
        /// and scale mode.
        /// </summary>
        protected SectionBase()
        {
            this.Length = VariableLength.Stretch;
            this.Margin = PaddingF.Empty;
            this.HorizontalAlignment = StringAlignment.Near;
            this.VerticalAlignment = StringAlignment.Near;
            this.ScaleMode = ScaleMode.UniformFill;
        }

        #endregion

        #region IChildOf Implementation

        /// <summary>
        /// Explicit interface implementation that just forwards to this object's SetParent with the
        /// owning collection.
        /// </summary>
        void IChildOf<SectionCollection>.SetParent(SectionCollection parent)
        {
            this.SetParent(parent);
        }

        #endregion

        /// <summary>
        /// Method that actually generates the Svg Page.
        /// </summary>
        /// <param name="dataObjectStream">Stream that contains our data set of formatted data that the a section might want to use to add real data. </param>
        /// <returns>A new SvgPage that represents this section.</returns>
        internal abstract ISvgPage CreateSvg(Stream dataObjectStream, RectangleF bounds);

        /// <summary>
        /// The order matters. The margin and border are added at unscaled size, so the border is
        /// drawn around the outer edge of the margin. For quarter turns the scaling target is the
        /// bounds size with its sides swapped: bounds of 200x100 with Rotation.Right scale the page
        /// toward 100x200, which becomes 200 wide once rotated. Alignment runs last because it sets
        /// the final Location, and RotatePage puts the original Location back.
        /// </summary>
        protected virtual void AdjustSvg(ISvgPage value, RectangleF bounds)
        {
            if (ReferenceEquals(value, null))
            {
                throw new ArgumentNullException("value");
            }

            ApplyMargin(value, this.Margin);
            AddBorder(value, this.BorderColor, this.BorderThickness);
            ScalePage(value, RotateSize(bounds.GetSize(), this.Rotation), this.ScaleMode);
            RotatePage(value, this.Rotation);
            AlignPage(value, bounds, this.HorizontalAlignment, this.VerticalAlignment);
        }

        /// <summary>
        /// Copies the section layout values onto the given clone, then lets the base class copy its
        /// own state.
        /// </summary>
        protected void CopyToClone([NotNull] SectionBase section)
        {
            if (ReferenceEquals(null, section))
            {
                throw new ArgumentNullException("section");
            }

            section.Margin = this.Margin;
            section.HorizontalAlignment = this.HorizontalAlignment;
            section.VerticalAlignment = this.VerticalAlignment;
            section.ScaleMode = this.ScaleMode;
            section.Length = this.Length;

            base.CopyToClone(section);
        }

        /// <summary>
        /// Writes each layout property as an XML element. For margin, alignments and scale mode,
        /// the extra argument is the constructor default for that property.
        /// </summary>
        protected override void WriteXml(XmlWriter writer)
        {
            if (ReferenceEquals(null, writer))
            {
                throw new ArgumentNullException("writer");
            }

            writer.AddItem(LENGTH, this.Length, VariableLengthTypeConverter.Default);
            writer.AddItem(MARGIN, this.Margin, PaddingFConverter.Default, PaddingF.Empty);
            writer.AddItem(HORIZONTAL_ALIGNMENT, this.HorizontalAlignment, StringAlignment.Near);
            writer.AddItem(VERTICAL_ALIGNMENT, this.VerticalAlignment, StringAlignment.Near);
            writer.AddItem(SCALE_MODE, this.ScaleMode, ScaleMode.UniformFill);

            base.WriteXml(writer);
        }

        /// <summary>
        /// Chooses what to do from the current element's name. Names not listed here go to the base
        /// class, so inherited properties still load.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            if (ReferenceEquals(null, reader))
            {
                throw new ArgumentNullException("reader");
            }

            switch (reader.Name)
            {
                case LENGTH:
                    this.Length = reader.ReadElementContentAs<VariableLength>(VariableLengthTypeConverter.Default);
                    break;

                case MARGIN:
                    this.Margin = reader.ReadElementContentAs<PaddingF>(PaddingFConverter.Default);
                    break;

                case HORIZONTAL_ALIGNMENT:
                    this.HorizontalAlignment = reader.ReadElementContentAsEnum<StringAlignment>();
                    break;

                case VERTICAL_ALIGNMENT:
                    this.VerticalAlignment = reader.ReadElementContentAsEnum<StringAlignment>();
                    break;

                case SCALE_MODE:
                    this.ScaleMode = reader.ReadElementContentAsEnum<ScaleMode>();
                    break;

                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Does nothing when the margin is empty. Otherwise it grows the collection by
        /// margin.Horizontal and margin.Vertical and moves each direct command right by Left and
        /// down by Top. With a size of 100x50 and all sides 5, this gives 110x60 (assuming those
        /// totals add both sides), with content starting at (5,5).
        /// </summary>
        private static void ApplyMargin(ISvgCommandCollection source, PaddingF margin)
        {
            if (margin != PaddingF.Empty)
            {
                SizeF size = source.Size;
                source.Size = new SizeF(size.Width + margin.Horizontal, size.Height + margin.Vertical);

                foreach (ISvgCommand command in source)
                {
                    PointF location = command.Location;
                    command.Location = new PointF(location.X + margin.Left, location.Y + margin.Top);
                }
            }
        }

        /// <summary>
        /// Sets the collection's Scale according to the mode. Fill and UniformFill compute the
        /// factor from the current Size, after first resetting Scale to NoScale.
        /// </summary>
        protected static void ScalePage([NotNull] ISvgCommandCollection source, SizeF target, ScaleMode mode)
        {
            if (ReferenceEquals(null, source))
            {
                throw new ArgumentNullException("source");
            }

            SizeF result;

            switch (mode)
            {
                case ScaleMode.None:
                    // None keeps whatever scale the page already has.
                    result = source.Scale;
                    break;

                case ScaleMode.Fill:
                    // Fill stretches each axis on its own, so both target dimensions must be
                    // finite.
                    if (float.IsPositiveInfinity(target.Width))
                    {
                        throw new InvalidOperationException("Cannot scale page width would be infinity");
                    }

                    if (float.IsPositiveInfinity(target.Height))
                    {
                        throw new InvalidOperationException("Cannot scale page height would be infinity");
                    }

                    // Clear out the scale, so we don't get it added multiple times.
                    source.Scale = NoScale;
                    SizeF sourceSize = source.Size;

                    // This should fit exactly in the given area, stretched and squashed to fit.
                    result = new SizeF(target.Width / sourceSize.Width, target.Height / sourceSize.Height);
                    break;

                case ScaleMode.UniformFill:
                    // Clear out the scale, so we don't get it added multiple times.
                    source.Scale = NoScale;
                    sourceSize = source.Size;

                    // Get two different scales, we'll use whatever is smaller so the content fits.
                    float scaleX = float.IsPositiveInfinity(target.Width) ? float.MaxValue : target.Width / sourceSize.Width;
                    float scaleY = float.IsPositiveInfinity(target.Height) ? float.MaxValue : target.Height / sourceSize.Height;

                    // This should fit within the given area, maintining the aspect ratio.
                    float scale = Math.Min(scaleX, scaleY);
                    result = new SizeF(scale, scale);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("mode");
            }

            source.Scale = result;
        }

        /// <summary>
        /// Sets the collection's Location so that its Size sits inside the target. The target must
        /// be non-zero and finite on both axes.
        /// </summary>
        protected static void AlignPage([NotNull] ISvgCommandCollection source, RectangleF target, StringAlignment horizontal, StringAlignment vertical)
        {
            if (ReferenceEquals(null, source))
            {
                throw new ArgumentNullException("source");
            }

            if (target.Width == 0 || target.Height == 0)
            {
                throw new ArgumentOutOfRangeException("target", "Empty size");
            }

            if (float.IsPositiveInfinity(target.Width))
            {
                throw new ArgumentOutOfRangeException("target", "Width is infinity");
            }

            if (float.IsPositiveInfinity(target.Height))
            {
                throw new ArgumentOutOfRangeException("target", "Height is infinity");
            }

            SizeF size = source.Size;
            PointF offset;
            offset = new PointF();

            switch (horizontal)
            {
                case StringAlignment.Near:
                    offset.X = target.X;
                    break;
                case StringAlignment.Center:
                    // Example: target X 10, width 200, content width 120. Center gives 10 + 40 =
                    // 50, and Far gives 10 + 200 - 120 = 90.
                    offset.X = target.X + (target.Width - size.Width) / 2f;
                    break;
                case StringAlignment.Far:
                    offset.X = target.X + target.Width - size.Width;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("horizontal");
            }

            switch (vertical)
            {
                case StringAlignment.Near:
                    offset.Y = target.Y;
                    break;
                case StringAlignment.Center:
                    offset.Y = target.Y + (target.Height - size.Height) / 2f;
                    break;
                case StringAlignment.Far:
                    offset.Y = target.Y + target.Height - size.Height;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("horizontal");
            }

            source.Location = new PointF(offset.X, offset.Y);
        }

        /// <summary>
        /// Does nothing when the thickness is empty. When one uniform value is set (All is not
        /// NaN), a single rectangle covering the full size is inserted first in the command list.
        /// Otherwise each side with a positive thickness gets its own line, added after the content
        /// along that edge, from (0,0) to Size.
        /// </summary>
        private static void AddBorder(ISvgCommandCollection source, Color color, PaddingF borderThickness)
        {
            if (borderThickness != PaddingF.Empty)
            {
                PointF origin = new PointF(0f, 0f);
                SizeF size = source.Size;
                PaddingF thickness = borderThickness;
                if (!float.IsNaN(thickness.All))
                {
                    SvgRectangle rectangle = new SvgRectangle(new PointF(0f, 0f), size, color, thickness.All);
                    source.Insert(0, rectangle);
                    rectangle.Size = size;
                }
                else
                {
                    if (thickness.Left > 0f)
                    {
                        source.Add(new SvgLine(origin, new PointF(origin.X, origin.Y + size.Height), color, thickness.Left));
                    }

                    if (thickness.Top > 0f)
                    {
                        source.Add(new SvgLine(origin, new PointF(origin.X + size.Width, origin.Y), color, thickness.Top));
                    }

                    if (thickness.Right > 0f)
                    {
                        source.Add(new SvgLine(new PointF(origin.X + size.Width, origin.Y), new PointF(origin.X + size.Width, origin.Y + size.Height), color, thickness.Right));
                    }

                    if (thickness.Bottom > 0f)
                    {
                        source.Add(new SvgLine(new PointF(origin.X, origin.Y + size.Height), new PointF(origin.X + size.Width, origin.Y + size.Height), color, thickness.Bottom));
                    }
                }
            }
        }

        /// <summary>
        /// Moves the page to the origin for the duration of the rotation, so nested offsets are
        /// measured from (0,0). The original location is put back afterwards.
        /// </summary>
        private static void RotatePage(ISvgPage command, Rotation rotation)
        {
            if (rotation != Rotation.None)
            {
                PointF originalLocation = command.Location;
                command.Location = new PointF(0, 0);

                RotateCommand(command, command.Location, command.Size, rotation);

                command.Location = originalLocation;
            }
        }

        /// <summary>
        /// Works on SvgPage children first, passing this command's pre-rotation location and size
        /// as their offset and container. Commands that support rotation get a new location and a
        /// larger Rotate value. Other commands have their location moved and their width and height
        /// swapped.
        /// </summary>
        private static void RotateCommand(ISvgCommand command, PointF offset, SizeF containerSize, Rotation rotation)
        {
            SvgPage collection;

            PointF commandLocation = command.Location;
            SizeF commandSize = command.Size;


            if ((collection = command as SvgPage) != null)
            {
                foreach (ISvgCommand nestedCommand in collection)
                {
                    RotateCommand(nestedCommand, commandLocation, commandSize, rotation);
                }
            }

            ISvgRotationCommand rotationCommand =  command as ISvgRotationCommand;
            if (rotationCommand != null)
            {
                switch (rotation)
                {
                    case Rotation.None:
                        // Nothing
                        break;
                    case Rotation.Right:
                        command.Location = RotateLocation(commandLocation, SizeF.Empty, offset, containerSize, rotation);
                        break;
                    case Rotation.Inverted:
                        // For an inverted turn, the location is moved up by the command's height
                        // and only its width is passed as the size.
                        command.Location = RotateLocation(new PointF(commandLocation.X, commandLocation.Y - commandSize.Height), new SizeF(commandSize.Width, 0), offset, containerSize, rotation);
                        break;
                    case Rotation.Left:
                        command.Location = RotateLocation(commandLocation, commandSize, offset, containerSize, rotation);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("rotation");
                }

                // Adds the integer values of the current and requested rotations and wraps the sum
                // modulo 360, so repeated turns add up.
                rotationCommand.Rotate = (Rotation)(((int)rotationCommand.Rotate + (int)rotation) % 360);
            }
            else
            {
                command.Location = RotateLocation(commandLocation, commandSize, offset, containerSize, rotation);
                command.Size = RotateSize(commandSize, rotation);
            }
        }

        /// <summary>
        /// Maps a point inside a container of the given pre-rotation size to where it lands after
        /// the turn. The size argument lets the returned point be the new top-left corner of the
        /// rotated box. Example for Right with a container of 100x50, offset (0,0), location (10,5)
        /// and size 0: x = 50 - 5 = 45 and y = 10.
        /// </summary>
        private static PointF RotateLocation(PointF location, SizeF size, PointF offset, SizeF containerSize, Rotation rotation)
        {
            PointF result;

            switch (rotation)
            {
                case Rotation.None:
                    result = location;
                    break;

                case Rotation.Right:
                    result = new PointF(containerSize.Height - location.Y - offset.Y - size.Height + offset.X, location.X - offset.X + offset.Y);
                    break;

                case Rotation.Inverted:
                    result = new PointF(containerSize.Width - location.X + offset.X - size.Width + offset.X, containerSize.Height - location.Y + offset.Y - size.Height + offset.Y);
                    break;

                case Rotation.Left:
                    // Example for Left with a container of 100x50, offset (0,0), location (10,5)
                    // and size 20x10: x = 5 and y = 100 - 10 - 20 = 70.
                    result = new PointF(location.Y -offset.Y + offset.X, containerSize.Width - location.X - offset.X - size.Width + offset.Y);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("rotation");
            }

            return result;
        }

        /// <summary>
        /// Quarter turns swap the sides, so 200x100 becomes 100x200. No rotation and an inverted
        /// turn keep the size as it is.
        /// </summary>
        private static SizeF RotateSize(SizeF size, Rotation rotation)
        {
            SizeF result;

            switch (rotation)
            {
                case Rotation.None:
                case Rotation.Inverted:
                    result = size;
                    break;

                case Rotation.Right:
                case Rotation.Left:
                    result = new SizeF(size.Height, size.Width);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("rotation");
            }

            return result;
        }
    }
}
