/*
 * Writes one run of printer commands to the stream, wrapped in the header and footer that the
 * run's command type needs. The constructor copies a slice of a shared command list and records
 * the tallest bottom edge as the section's height. AdvanceToQMark and BackupPaper set options that
 * only the Ez header reads, so they must be called before Write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects
{
    internal class PrintedSection
    {
        private const string ESCAPE = "\x1b";
        /// <summary>
        /// The doubled brace writes one literal "{". The options text is inserted before the colon.
        /// </summary>
        private const string EZ_START_PRINT_COMMAND = ESCAPE + "EZ{{PRINT{0}:\r\n";

        private bool _AdvanceToQMark;
        private int _QmarkDotLines;

        private float _BackupPaperDotLines;

        public float Height { get; private set; }

        public CommandType Type { get; private set; }

        public Command[] Commands { get; private set; }

        public PrintedSection(List<Command> commands, int startIndex, int length)
        {
            // The section's type comes from the first command alone.
            Type = commands[startIndex].Type;
            Commands = new Command[length];
            commands.CopyTo(startIndex, Commands, 0, length);

            // With a length of zero, Max has no elements and throws.
            Height = Commands.Max(x => x.Bounds.Bottom);
        }

        public void AdvanceToQMark(int dotLines)
        {
            _AdvanceToQMark = true;
            _QmarkDotLines = dotLines;
        }

        public void BackupPaper(float dotLines)
        {
            _BackupPaperDotLines = dotLines;
        }

        private void WriteHeader(PrinterStream stream)
        {
            switch (Type)
            {
                case CommandType.Ez:
                    WriteEzHeader(stream);
                    break;

                case CommandType.Lp:
                    WriteLpHeader(stream);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void WriteFooter(PrinterStream stream)
        {
            switch (Type)
            {
                case CommandType.Ez:
                    WriteEzFooter(stream);
                    break;

                //Nothing special required for Lp right now...
                case CommandType.Lp:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// With a backup of 12.7 and a q-mark advance of 40, this returns ",BACK12,QSTOPT40",
        /// because the cast drops the fraction. With neither set, it returns ",QSTOPN".
        /// </summary>
        private string GetGlobalEzOptions()
        {
            string retVal = string.Empty;

            // BACK is added only for a positive value, so zero or a negative value leaves it out.
            if (_BackupPaperDotLines > 0)
                retVal += string.Format(",BACK{0}", (int)_BackupPaperDotLines);

            if (_AdvanceToQMark)
            {
                retVal += string.Format(",QSTOPT{0}", _QmarkDotLines);
            }
            else
            {
                retVal += ",QSTOPN";
            }

            return retVal;
        }

        private void WriteEzHeader(PrinterStream stream)
        {
            stream.Write(string.Format(EZ_START_PRINT_COMMAND, GetGlobalEzOptions()));
        }

        private void WriteCommands(PrinterStream stream)
        {
            foreach (Command command in Commands)
                command.Write(stream);
        }

        /// <summary>
        /// The header must come before the commands, and the footer must come after them. For Ez,
        /// the footer's "}" closes the brace that the header opened.
        /// </summary>
        public void Write(PrinterStream stream)
        {
            WriteHeader(stream);
            WriteCommands(stream);
            WriteFooter(stream);
        }

        private static void WriteEzFooter(PrinterStream stream)
        {
            stream.Write("}"); //End CMD_PRINT
        }

        private static void WriteLpHeader(PrinterStream stream)
        {
            // This header opens and closes its own empty braces before "{LP}", so no footer is
            // needed.
            stream.Write(ESCAPE + "EZ" + "{}" + "{LP}");
        }
    }
}
