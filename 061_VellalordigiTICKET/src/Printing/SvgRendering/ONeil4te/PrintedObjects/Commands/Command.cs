using System;
using System.Drawing;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands
{
    /// <summary>
    /// One printed object of a page at its place in printer dots. Commands sort top to bottom,
    /// then left to right. A page break through a command splits it: a command that cannot be split
    /// stays whole above the break and its lower part is left empty.
    /// </summary>
    internal abstract class Command : IComparable<Command>
    {
        protected Command(RectangleF bounds)
        {
            Bounds = bounds;
        }

        public RectangleF Bounds { get; protected set; }

        public abstract CommandType Type { get; }

        public abstract bool CanSplit { get; }

        /// <summary>
        /// The number of bytes the command writes.
        /// </summary>
        public int Size
        {
            get { return GetCommandSize(); }
        }

        protected abstract void WriteCommand(PrinterStream stream);

        protected abstract int GetCommandSize();

        protected abstract Command Clone();

        protected abstract void Clear();

        public void Write(PrinterStream stream)
        {
            WriteCommand(stream);
        }

        public void MoveUp(float value)
        {
            Bounds = new RectangleF(Bounds.X, Bounds.Y - value, Bounds.Width, Bounds.Height);
        }

        /// <summary>
        /// Returns the part below y and keeps the part above it.
        /// </summary>
        public Command Split(float y)
        {
            var result = Clone();
            if (CanSplit)
            {
                result.Bounds = RectangleF.FromLTRB(Bounds.Left, y, Bounds.Right, Bounds.Bottom);
                Bounds = RectangleF.FromLTRB(Bounds.Left, Bounds.Top, Bounds.Right, y);
            }
            else
            {
                result.Clear();
            }
            return result;
        }

        public int CompareTo(Command other)
        {
            var result = Bounds.Top.CompareTo(other.Bounds.Top);
            return result != 0 ? result : Bounds.Left.CompareTo(other.Bounds.Left);
        }
    }
}
