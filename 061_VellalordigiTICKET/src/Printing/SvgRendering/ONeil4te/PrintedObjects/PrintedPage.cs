using System;
using System.Collections.Generic;
using System.Linq;
using System.Native;
using System.IO.Ports;
using System.Drawing;
using System.Drawing.Imaging;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects
{
    /// <summary>
    /// Contains the commands for a svg page.
    /// </summary>
    class PrintedPage
    {
        /// <summary>
        /// Once the summed command Size of one section passes this value, GetNextSectionStart looks
        /// for a break point.
        /// </summary>
        const int DOCUMENT_SIZE_THRESHOLD = 4096;

        /// <summary>
        /// The number of pixels for the printer width.
        /// </summary>
        public const int PRINTER_WIDTH = 832;

        List<Command> _Commands;

        bool _QMarkStop;
        int _QMarkDotLines;

        /// <summary>
        /// Gets a value indicating whether the printed page will advance to a tear-off point if this is the final 
        /// section and it contains a qmark.
        /// </summary>
        /// <value>
        ///   <c>true</c> to advance to the tear-off point; otherwise, <c>false</c>.
        /// </value>
        public bool QMarkStop
        {
            get { return _QMarkStop; }
            set { _QMarkStop = value; }
        }

        /// <summary>
        /// Gets a value indicating the number of dot lines after the question mark to tear the paper after printing a section.
        /// </summary>
        public int QMarkDotLines
        {
            get { return _QMarkDotLines; }
            set { _QMarkDotLines = value; }
        }
        /// <summary>
        /// Returns an enumeration of the sections for the printed page, after applying data size thresholds.
        /// </summary>
        /// <returns>An enumeration of the sections for the printed page, after applying data size thresholds.</returns>
        public IEnumerable<PrintedSection> GetSections()
        {
            var result = new List<PrintedSection>();

            // Commands must be sorted before they are split, since the break search compares each
            // command's Top against the largest Bottom seen so far.
            _Commands.Sort();

            var index = 0;
            while (index < _Commands.Count)
            {
                var nextIndex = GetNextSectionStart(_Commands, index);

                // The count is measured after GetNextSectionStart, which may already have inserted
                // split command parts into _Commands.
                result.Add(new PrintedSection(_Commands, index, nextIndex - index));

                index = nextIndex;
            }

            // A section of type Lp asks the following section to back the paper up by its own
            // height. The last section has no follower, so it is skipped.
            for (var i = 0; i < result.Count - 1; i++)
            {
                if (result[i].Type == CommandType.Lp)
                {
                    result[i + 1].BackupPaper(result[i].Height);
                }
            }

            // With no commands, result is empty and there is no last section to advance.
            if (QMarkStop && result.Count > 0)
            {
                result[result.Count - 1].AdvanceToQMark(QMarkDotLines);
            }

            return result;
        }

        /// <summary>
        /// Gets the index of the next section start.
        /// </summary>
        private static int GetNextSectionStart(IList<Command> commands, int sectionStart)
        {
            var result = 0;
            var nextSectionStart = 0;

            // A section holds a run of commands of the same Type. A change of type always starts a
            // new section.
            var type = commands[sectionStart].Type;
            float maxY = 0f;

            for (var i = sectionStart; i < commands.Count; i++)
            {
                try
                {
                    var command = commands[i];

                    if (type == command.Type)
                    {
                        result += command.Size;

                        // A break is allowed only where the command begins at or below every
                        // earlier bottom, so no earlier command is cut. For example, a run of 5000
                        // bytes splits at the first command whose Top is at or below the running
                        // maxY.
                        if (result > DOCUMENT_SIZE_THRESHOLD && i > sectionStart && command.Bounds.Top >= maxY)
                        {
                            nextSectionStart = FindNextSectionStart(commands, sectionStart, i, true);
                            break;
                        }
                    }
                    else
                    {
                        nextSectionStart = i;
                        break;
                    }

                    maxY = Math.Max(command.Bounds.Bottom, maxY);
                }
                catch (Exception exception)
                {
                    throw new Exception("Failed getting next break index.", exception);
                }
            }

            // A result of 0 or sectionStart means no break was found, so the rest of the list
            // becomes one section.
            if (nextSectionStart > sectionStart)
            {
                AddBreak(commands, sectionStart, nextSectionStart);
            }
            else
            {
                nextSectionStart = commands.Count;
            }

            return nextSectionStart;
        }

        /// <summary>
        /// Adds a section break before the command at nextSectionStart, splitting the commands that cross it and
        /// moving the remaining commands up.
        /// </summary>
        /// <param name="commands">The commands.</param>
        /// <param name="sectionStart">The section start index.</param>
        /// <param name="nextSectionStart">The next section start.</param>
        private static void AddBreak(IList<Command> commands, int sectionStart, int nextSectionStart)
        {
            // Only Ez sections are split geometrically and shifted upward; other types keep their
            // coordinates.
            if (commands[sectionStart].Type == CommandType.Ez)
            {
                var intersectingCommands = GetIntersectingCommands(commands, sectionStart, nextSectionStart).ToArray();
                float bottomMostY;
                if (intersectingCommands.Length > 0)
                {
                    // Commands that cross the break are cut at the break command's Top. The lower
                    // parts are inserted just after the break index, and the following commands
                    // are moved up by the same amount.
                    bottomMostY = commands[nextSectionStart].Bounds.Top;

                    commands.InsertRange(nextSectionStart + 1, intersectingCommands.Select(x => x.Split(bottomMostY)));
                }
                else
                {
                    // With nothing crossing the break, the shift equals the lowest Bottom in the
                    // section just closed.
                    bottomMostY = 0f;

                    for (var n = sectionStart; n < nextSectionStart; n++)
                    {
                        bottomMostY = Math.Max(commands[n].Bounds.Bottom, bottomMostY);
                    }
                }

                MoveRemainingCommandsUp(commands, nextSectionStart, bottomMostY);
            }
        }

        /// <summary>
        /// Moves remaining commands up after a section break.
        /// </summary>
        private static void MoveRemainingCommandsUp(IList<Command> commands, int nextSectionStart, float breakValue)
        {
            for (var i = nextSectionStart; i < commands.Count; i++)
            {
                commands[i].MoveUp(breakValue);
            }
        }

        /// <summary>
        /// Returns an enumeration of the commands from sectionStart to nextSectionStart that will be cut by the break at
        /// the commands at nextSectionStart.
        /// </summary>
        /// <param name="commands">The commands.</param>
        /// <param name="sectionStart">The section start index.</param>
        /// <param name="nextSectionStart">The next section start.</param>
        /// <returns>An enumeration of the commands from sectionStart to nextSectionStart that will be cut by the break at
        /// the commands at nextSectionStart.</returns>
        private static IEnumerable<Command> GetIntersectingCommands(IList<Command> commands, int sectionStart, int nextSectionStart)
        {
            var result = new List<Command>();

            var breakTop = commands[nextSectionStart].Bounds.Top;

            for (var index = sectionStart; index < nextSectionStart; index++)
            {
                if (commands[index].Bounds.Bottom > breakTop)
                {
                    result.Add(commands[index]);
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the next section start.
        /// </summary>
        private static int FindNextSectionStart(IList<Command> commands, int sectionStart, int nextSectionStart, bool optimal)
        {
            var result = 0;

            var fallbackY = commands[nextSectionStart].Bounds.Top;
            var fallbackIndex = 0;

            // The search scans backward for commands that cross fallbackY and raises fallbackY to
            // their Top. The first pass considers all commands; the second pass considers only
            // those that cannot be split.
            for (var i = nextSectionStart - 1; i > sectionStart; i--)
            {
                var command = commands[i];
                if (optimal || !command.CanSplit)
                {
                    if (command.Bounds.Bottom > fallbackY)
                    {
                        fallbackY = Math.Min(fallbackY, command.Bounds.Top);
                        fallbackIndex = i;
                    }
                }
            }

            try
            {
                if (fallbackIndex > 0)
                {
                    // If the raised break line reaches the section's own top, no break remains
                    // above it. The search retries while ignoring splittable commands, and after
                    // that it breaks at the original index.
                    if (commands[sectionStart].Bounds.Top == fallbackY)
                    {
                        if (optimal)
                        {
                            result = FindNextSectionStart(commands, sectionStart, nextSectionStart, false);
                        }
                        else
                        {
                            result = nextSectionStart;
                        }
                    }
                    else
                    {
                        result = fallbackIndex;

                        // Earlier commands that share the same Top are pulled into the next
                        // section, so a row is not divided.
                        for (var i = fallbackIndex - 1; i > sectionStart; i--)
                        {
                            if (commands[i].Bounds.Top == fallbackY)
                            {
                                result = i;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    result = nextSectionStart;
                }
            }
            catch (Exception exception)
            {
                // The exception is handled here; result then stays 0, which the caller treats as
                // no break.
                Utilities.ExceptionHandler.Handle(exception);
            }

            return result;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintedPage"/> class.
        /// </summary>
        public PrintedPage()
        {
            _Commands = new List<Command>();
        }

        public PrintedPage(ISvgPage page)
            : this()
        {
            Add(page);
        }

        #region Add

        #region commands

        /// <summary>
        /// Adds the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        public void Add(Command command)
        {
            _Commands.Add(command);
        }

        /// <summary>
        /// Adds the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        public void Add(SvgText command)
        {
            if (!string.IsNullOrEmpty(command.Value))
            {
                _Commands.Add(new TextCommand(command));
            }
        }

        /// <summary>
        /// Adds the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        public void Add(SvgLine command)
        {
            // A zero height marks a horizontal line; anything else is treated as vertical.
            if (command.Size.Height == 0)
            {
                Add(new HorizontalLineCommand(command));
            }
            else
            {
                Add(new VerticalLineCommand(command));
            }
        }

        /// <summary>
        /// A rectangle is drawn as four lines. The bottom and right edges are moved inward by the
        /// stroke width so they stay inside the bounds.
        /// </summary>
        public void Add(SvgRectangle rectangle)
        {
            Add(new SvgLine { Bounds = new RectangleF(rectangle.Bounds.Left, rectangle.Bounds.Top, rectangle.Bounds.Width, 0f), StrokeWidth = rectangle.StrokeWidth });
            Add(new SvgLine { Bounds = new RectangleF(rectangle.Bounds.Left, rectangle.Bounds.Bottom - rectangle.StrokeWidth, rectangle.Bounds.Width, 0f), StrokeWidth = rectangle.StrokeWidth });
            Add(new SvgLine { Bounds = new RectangleF(rectangle.Bounds.Left, rectangle.Bounds.Top, 0f, rectangle.Bounds.Height), StrokeWidth = rectangle.StrokeWidth });
            Add(new SvgLine { Bounds = new RectangleF(rectangle.Bounds.Right - rectangle.StrokeWidth, rectangle.Bounds.Top, 0f, rectangle.Bounds.Height), StrokeWidth = rectangle.StrokeWidth });
        }

        /// <summary>
        /// Adds the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        public void Add(SvgImage command)
        {
            if (command.HasImage)
            {
                _Commands.Add(new ImageCommand(command));
            }
        }

        public void Add(ISvgCommand command)
        {
            if (command is SvgText)
            {
                Add((SvgText)command);
            }
            else if (command is SvgLine)
            {
                Add((SvgLine)command);
            }
            else if (command is SvgRectangle)
            {
                Add((SvgRectangle)command);
            }
            else if (command is SvgImage)
            {
                Add((SvgImage)command);
            }
            else
            {
                // Only text, line, rectangle and image commands are supported; any other type
                // stops the conversion.
                throw new InvalidOperationException(string.Format("Unexpected SvgCommand type \"{0}\"", command.GetType().Name));
            }
        }

        #endregion commands

        public void Add(ISvgPage page)
        {
            // The page width is forced to the printer width before its commands are converted.
            page.Size = new SizeF(PRINTER_WIDTH, page.Size.Height);

            foreach (var command in page)
            {
                Add(command);
            }
        }

        #endregion Add
    }
}
