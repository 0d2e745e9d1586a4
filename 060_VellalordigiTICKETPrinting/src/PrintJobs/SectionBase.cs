/*
 * Shared base for print sections that holds layout settings and fits a generated SVG page into a
 * bounds rectangle. It stores length, margin, border, alignment, scale mode and rotation, and five
 * of these (length, margin, both alignments and scale mode) are read from and written to XML.
 * AdjustSvg runs a fixed pipeline: the margin enlarges the page and shifts its commands, then a
 * border is drawn at the enlarged size. Next the page is scaled to the bounds, rotated about its
 * own origin, and finally positioned inside the bounds by alignment. Derived classes produce the
 * page in CreateSvg and then call AdjustSvg.
 */
namespace Vellalor.digiTICKET.Printing.PrintJobs;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Xml;

using System;
using System.Drawing;
using System.IO;
using System.Xml;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Data;
using System.Xml.Linq;
using System.Xml.Xsl;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Transformers.Xsl;

public abstract class SectionBase : PrintObjectBase, ISection
{

    #region Constants

    /// <summary>
    /// Unit scale in both directions; ScalePage sets this before reading the page size so that
    /// factors are computed at scale 1.
    /// </summary>
    protected static readonly SizeF NoScale = new SizeF(1, 1);

    private const string HORIZONTAL_ALIGNMENT = "HorizontalAlignment";
    private const string LENGTH = "Length";
    private const string MARGIN = "Margin";
    private const string SCALE_MODE = "ScaleMode";
    private const string VERTICAL_ALIGNMENT = "VerticalAlignment";

    #endregion

    #region Constructors

    /// <summary>
    /// These defaults are the same values WriteXml passes as defaults for these items.
    /// </summary>
    protected SectionBase()
    {
        Length = VariableLength.Stretch;
        Margin = PaddingF.Empty;
        HorizontalAlignment = StringAlignment.Near;
        VerticalAlignment = StringAlignment.Near;
        ScaleMode = ScaleMode.UniformFill;
    }

    #endregion

    #region Interface Implementations

    #region IChildOf<ISectionCollection>

    /// <summary>
    /// Explicit interface hook that a section collection uses to attach this section; it forwards
    /// to the base SetParent.
    /// </summary>
    void IChildOf<ISectionCollection>.SetParent(ISectionCollection parent)
    {
        SetParent(parent);
    }

    #endregion

    #endregion

    #region Properties

    public Color BorderColor { get; set; }
    public PaddingF BorderThickness { get; set; }
    public StringAlignment HorizontalAlignment { get; set; }
    public VariableLength Length { get; set; }
    public PaddingF Margin { get; set; }
    public Rotation Rotation { get; set; }
    public ScaleMode ScaleMode { get; set; }
    public StringAlignment VerticalAlignment { get; set; }

    #endregion

    #region Methods

    public abstract ISvgPage CreateSvg(Stream dataObjectStream, RectangleF bounds);

    protected virtual void AdjustSvg(ISvgPage value, RectangleF bounds)
    {
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        // Margin comes first so that the border drawn next wraps the enlarged page, margin
        // included.
        ApplyMargin(value, Margin);
        AddBorder(value, BorderColor, BorderThickness);
        // The target size is rotated before scaling, so a quarter-turned page fills the bounds
        // once it is rotated. For example, bounds of 200x100 with Rotation.Right scale the page to
        // 100x200, and the later rotation turns it back to 200x100.
        ScalePage(value, RotateSize(bounds.GetSize(), Rotation), ScaleMode);
        RotatePage(value, Rotation);
        // Alignment runs last because it needs the final scaled and rotated size to place the
        // page.
        AlignPage(value, bounds, HorizontalAlignment, VerticalAlignment);
    }

    /// <summary>
    /// Copies margin, both alignments, scale mode and length onto the target, then lets the base
    /// class copy its own state.
    /// </summary>
    protected void CopyToClone([NotNull]ISection section)
    {
        if (section == null)
        {
            throw new ArgumentNullException(nameof(section));
        }

        section.Margin = Margin;
        section.HorizontalAlignment = HorizontalAlignment;
        section.VerticalAlignment = VerticalAlignment;
        section.ScaleMode = ScaleMode;
        section.Length = Length;
        base.CopyToClone(section);
    }

    /// <summary>
    /// Each recognised element is consumed and the method returns; any other element falls through
    /// to the base class.
    /// </summary>
    protected override void SetValueFromXml(XmlReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(nameof(reader));
        }

        switch (reader.Name)
        {
            case LENGTH:
                Length = reader.ReadElementContentAs<VariableLength>(VariableLengthTypeConverter.Default);
                return;
            case MARGIN:
                Margin = reader.ReadElementContentAs<PaddingF>(new PaddingFConverter());
                return;
            case HORIZONTAL_ALIGNMENT:
                HorizontalAlignment = reader.ReadElementContentAsEnum<StringAlignment>();
                return;
            case VERTICAL_ALIGNMENT:
                VerticalAlignment = reader.ReadElementContentAsEnum<StringAlignment>();
                return;
            case SCALE_MODE:
                ScaleMode = reader.ReadElementContentAsEnum<ScaleMode>();
                return;
        }

        base.SetValueFromXml(reader);
    }

    protected override void WriteXml(XmlWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(nameof(writer));
        }

        // Length is written with its converter and no default, while the other four items also
        // receive the constructor's default values.
        writer.AddItem(LENGTH, Length, VariableLengthTypeConverter.Default);
        writer.AddItem(MARGIN, Margin, new PaddingFConverter(), PaddingF.Empty);
        writer.AddItem(HORIZONTAL_ALIGNMENT, HorizontalAlignment, StringAlignment.Near);
        writer.AddItem(VERTICAL_ALIGNMENT, VerticalAlignment, StringAlignment.Near);
        writer.AddItem(SCALE_MODE, ScaleMode, ScaleMode.UniformFill);
        base.WriteXml(writer);
    }

    #region Helpers

    private static void AddBorder(ISvgCommandCollection source, Color color, PaddingF borderThickness)
    {
        // An empty thickness draws nothing. When All is a number, one rectangle of that stroke
        // width is drawn; when All is NaN, each side with a positive thickness gets its own line.
        if (borderThickness != PaddingF.Empty)
        {
            var location = new PointF(0, 0);
            var size = source.Size;
            if (!float.IsNaN(borderThickness.All))
            {
                var borderShape = new SvgRectangle(new PointF(0, 0), size, color, borderThickness.All);
                // The rectangle is inserted at index 0, so it comes before every existing command
                // in the collection.
                source.Insert(0, borderShape);
                borderShape.Size = size;
            }
            else
            {
                // Per-side lines are appended after the content. Their coordinates run from (0,0)
                // to the page size, so the left edge is drawn from (0,0) to (0,height).
                if (borderThickness.Left > 0)
                {
                    source.Add(new SvgLine(location, new PointF(location.X, location.Y + size.Height), color, borderThickness.Left));
                }

                if (borderThickness.Top > 0)
                {
                    source.Add(new SvgLine(location, new PointF(location.X + size.Width, location.Y), color, borderThickness.Top));
                }

                if (borderThickness.Right > 0)
                {
                    source.Add(new SvgLine(new PointF(location.X + size.Width, location.Y), new PointF(location.X + size.Width, location.Y + size.Height), color, borderThickness.Right));
                }

                if (borderThickness.Bottom > 0)
                {
                    source.Add(new SvgLine(new PointF(location.X, location.Y + size.Height), new PointF(location.X + size.Width, location.Y + size.Height), color, borderThickness.Bottom));
                }
            }
        }
    }

    protected static void AlignPage([NotNull]ISvgCommandCollection source, RectangleF target, StringAlignment horizontal, StringAlignment vertical)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }

        // A zero width or height in the target throws; an infinite target dimension cannot be used
        // for alignment.
        if (target.Width == 0 || target.Height == 0)
        {
            throw new ArgumentOutOfRangeException(nameof(target), "Empty size");
        }

        if (float.IsPositiveInfinity(target.Width))
        {
            throw new ArgumentOutOfRangeException(nameof(target), "Width is infinity");
        }

        if (float.IsPositiveInfinity(target.Width))
        {
            throw new ArgumentOutOfRangeException(nameof(target), "Height is infinity");
        }

        var size = source.Size;
        PointF result = new PointF();
        // Horizontal placement, for example with target X 10, width 200 and page width 150: Near
        // gives 10, Center gives 10 + 25 = 35, and Far gives 60. A page wider than the target gets
        // an offset to the left of target.X.
        switch (horizontal)
        {
            case StringAlignment.Near:
                result.X = target.X;
                break;
            case StringAlignment.Center:
                result.X = target.X + ((target.Width - size.Width) / 2);
                break;
            case StringAlignment.Far:
                result.X = target.X + target.Width - size.Width;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(horizontal));
        }

        // Vertical placement uses the same arithmetic as horizontal placement, applied to Y and
        // height.
        switch (vertical)
        {
            case StringAlignment.Near:
                result.Y = target.Y;
                break;
            case StringAlignment.Center:
                result.Y = target.Y + ((target.Height - size.Height) / 2);
                break;
            case StringAlignment.Far:
                result.Y = target.Y + target.Height - size.Height;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(horizontal));
        }

        source.Location = new PointF(result.X, result.Y);
    }

    private static void ApplyMargin(ISvgCommandCollection source, PaddingF margin)
    {
        // The page grows by the margin totals. Each top-level command is shifted by (Left, Top),
        // so with Left 5 and Top 2 a command at (0,0) moves to (5,2).
        if (margin != PaddingF.Empty)
        {
            var size = source.Size;
            source.Size = new SizeF(size.Width + margin.Horizontal, size.Height + margin.Vertical);
            foreach (var command in source)
            {
                var location = command.Location;
                command.Location = new PointF(location.X + margin.Left, location.Y + margin.Top);
            }
        }
    }

    /// <summary>
    /// Rotates one command inside a container whose origin is offset and whose unrotated size is
    /// containerSize. A nested SvgPage first has its children rotated against its own location and
    /// size, and then the page itself is placed.
    /// </summary>
    private static void RotateCommand(ISvgCommand command, PointF offset, SizeF containerSize, Rotation rotation)
    {
        var location = command.Location;
        var size = command.Size;
        if (command is SvgPage page)
        {
            foreach (var subCommand in page)
            {
                RotateCommand(subCommand, location, size, rotation);
            }
        }

        // Commands that carry their own rotation keep their size and only move; the Inverted case
        // moves the location up by the height and passes only the width as the size.
        if (command is ISvgRotationCommand rotationCommand)
        {
            switch (rotation)
            {
                case Rotation.None:
                    { break; }
                case Rotation.Right:
                    {
                        command.Location = RotateLocation(location, SizeF.Empty, offset, containerSize, rotation);
                        break;
                    }
                case Rotation.Inverted:
                    {
                        command.Location = RotateLocation(new PointF(location.X, location.Y - size.Height), new SizeF(size.Width, 0), offset, containerSize, rotation);
                        break;
                    }
                case Rotation.Left:
                    {
                        command.Location = RotateLocation(location, size, offset, containerSize, rotation);
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException(nameof(rotation));
            }

            // The integer values of the command's rotation and the requested rotation are added
            // and wrapped modulo 360.
            rotationCommand.Rotate = (Rotation)((((int)rotationCommand.Rotate) + ((int)rotation)) % 360);
        }
        else
        {
            // Commands without their own rotation are moved, and their width and height are
            // swapped for quarter turns.
            command.Location = RotateLocation(location, size, offset, containerSize, rotation);
            command.Size = RotateSize(size, rotation);
        }
    }

    /// <summary>
    /// Maps a top-left location into the rotated container so that the item of the given size keeps
    /// its place. For example, with Right, a zero offset, container 100x50, location (10,5) and
    /// size 20x4, X = 50 − 5 − 4 = 41 and Y = 10, giving (41,10).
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
                result = new PointF(location.Y - offset.Y + offset.X, containerSize.Width - location.X - offset.X - size.Width + offset.Y);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(rotation));
        }

        return result;
    }
    /// <summary>
    /// The page is moved to the origin while it rotates, so child offsets are relative to the page
    /// itself, and its original location is restored afterwards. Alignment later sets the final
    /// location.
    /// </summary>
    private static void RotatePage(ISvgPage command, Rotation rotation)
    {
        if (rotation != Rotation.None)
        {
            var originalLocation = command.Location;
            command.Location = new PointF(0, 0);
            RotateCommand(command, command.Location, command.Size, rotation);
            command.Location = originalLocation;
        }
    }

    /// <summary>
    /// Quarter turns swap width and height; a half turn and no rotation keep the size unchanged.
    /// </summary>
    private static SizeF RotateSize(SizeF size, Rotation rotation)
    {
        SizeF rotatedSize;
        switch (rotation)
        {
            case Rotation.None:
            case Rotation.Inverted:
                rotatedSize = size;
                break;
            case Rotation.Right:
            case Rotation.Left:
                rotatedSize = new SizeF(size.Height, size.Width);
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(rotation));
        }

        return rotatedSize;
    }

    protected static void ScalePage([NotNull]ISvgCommandCollection source, SizeF target, ScaleMode mode)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }

        // None keeps the page's current scale. Fill stretches width and height independently and
        // needs finite target dimensions. UniformFill applies one factor to both axes, the smaller
        // of the two ratios.
        SizeF scale;
        switch (mode)
        {
            case ScaleMode.None:
                scale = source.Scale;
                break;
            case ScaleMode.Fill:
                {
                    if (float.IsPositiveInfinity(target.Width))
                    {
                        throw new InvalidOperationException("Cannot scale page width would be infinity");
                    }

                    if (float.IsPositiveInfinity(target.Height))
                    {
                        throw new InvalidOperationException("Cannot scale page height would be infinity");
                    }

                    source.Scale = NoScale;
                    var size = source.Size;
                    scale = new SizeF(target.Width / size.Width, target.Height / size.Height);
                    break;
                }
            case ScaleMode.UniformFill:
                {
                    source.Scale = NoScale;
                    var size = source.Size;
                    // An infinite target side becomes float.MaxValue so that the finite side
                    // decides the factor. For example, a 100x50 page in a 300-by-infinite target
                    // gets a factor of 3, and in a 200x200 target it gets min(2, 4) = 2.
                    var widthFactor = float.IsPositiveInfinity(target.Width) ? float.MaxValue : (target.Width / size.Width);
                    var heightFactor = float.IsPositiveInfinity(target.Height) ? float.MaxValue : (target.Height / size.Height);
                    var factor = Math.Min(widthFactor, heightFactor);
                    scale = new SizeF(factor, factor);
                    break;
                }
            default:
                throw new ArgumentOutOfRangeException(nameof(mode));
        }

        source.Scale = scale;
    }

    #endregion

    #endregion
}
