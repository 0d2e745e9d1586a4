/*
 * A TextWriter that appends to a caller-supplied StringBuilder and prefixes lines with spaces for
 * the current indent level. All text passes through Write(char), which matches characters against
 * NewLine. After a complete NewLine sequence it flags the next character as the start of a line,
 * and writing that character emits the indent first. Because the indent is written lazily, Indent
 * and Unindent only affect lines begun after the call. WriteStart and WriteEnd pair up to open and
 * close a nested block, while each WriteLineIndented overload emits one line a level deeper.
 */
using System;
using System.IO;
using System.Text;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    internal class FormattedTextWriter : TextWriter
    {
        public FormattedTextWriter([NotNull] StringBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException("builder");
            }
            this._Builder = builder;
            // Four spaces per level, so at level 2 a new line starts with 8 spaces.
            this.IndentLength = 4;
        }

        public void Indent()
        {
            this._Indent++;
        }

        public void Unindent()
        {
            // Clamped at zero, so surplus Unindent or WriteEnd calls leave the level at 0.
            this._Indent = Math.Max(0, this._Indent - 1);
        }

        public override void Write(char value)
        {
            // _IsStartOfLine starts false and becomes true only after a complete NewLine sequence
            // has been written.
            if (this._IsStartOfLine)
            {
                this.WriteIndent();
                this._IsStartOfLine = false;
            }
            this._Builder.Append(value);

            // Detection is skipped when NewLine is empty, so no line start is ever flagged.
            int newLineCount = this.NewLine.Length;
            if (newLineCount > 0)
            {
                // Tracks progress through a multi-character NewLine. For CR followed by LF, a CR
                // moves the index to 1 and a following LF completes the match; any non-matching
                // character resets the index to 0.
                if (this.NewLine[this._CurrentNewLineCharIndex] == value)
                {
                    this._CurrentNewLineCharIndex++;
                    if (this._CurrentNewLineCharIndex >= newLineCount)
                    {
                        this._CurrentNewLineCharIndex = 0;
                        this._IsStartOfLine = true;
                    }
                }
                else
                {
                    this._CurrentNewLineCharIndex = 0;
                }
            }
        }

        public override void Write(char[] buffer, int index, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            // Checks that index + count stays within the buffer without computing the sum, which
            // could overflow.
            if ((buffer.Length - index) < count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            int end = index + count;
            for (int i = index; i < end; i++)
            {
                // The base TextWriter's string and array writes end up in this overload, so
                // looping over Write(char) keeps newline tracking and indentation in one place.
                this.Write(buffer[i]);
            }
        }

        public void WriteEnd(string format, params object[] arg)
        {
            // The line is finished before the level drops, so the next line is the first one
            // written one level out.
            this.WriteLine(format, arg);
            this.Unindent();
        }

        public void WriteEnd()
        {
            this.Unindent();
        }

        public void WriteEnd(string value)
        {
            this.WriteLine(value);
            this.Unindent();
        }

        private void WriteIndent()
        {
            this._Builder.Append(' ', this.IndentLength * this._Indent);
        }

        /// <summary>
        /// The added level is applied only if this line's first character is written at the start
        /// of a line. The line comes out one level deeper, and the previous level is restored
        /// afterward.
        /// </summary>
        public void WriteLineIndented(char value)
        {
            this.Indent();
            this.WriteLine(value);
            this.Unindent();
        }

        public void WriteLineIndented(char[] buffer)
        {
            this.Indent();
            this.WriteLine(buffer);
            this.Unindent();
        }

        public void WriteLineIndented(char[] buffer, int index, int count)
        {
            this.Indent();
            this.WriteLine(buffer, index, count);
            this.Unindent();
        }

        public void WriteLineIndented(bool value)
        {
            this.Indent();
            this.WriteLine(value);
            this.Unindent();
        }

        public void WriteLineIndented(int value)
        {
            this.Indent();
            this.WriteLine(value);
            this.Unindent();
        }

        public void WriteLineIndented(uint value)
        {
            this.Indent();
            this.WriteLine(value);
            this.Unindent();
        }

        public void WriteLineIndented(long value)
        {
            this.Indent();
            this.WriteLine(value);
            this.Unindent();
        }

        public void WriteLineIndented(ulong value)
        {
            this.Indent();
            this.WriteLine(value);
            this.Unindent();
        }

        public void WriteLineIndented(float value)
        {
            this.Indent();
            this.WriteLine(value);
            this.Unindent();
        }

        public void WriteLineIndented(double value)
        {
            this.Indent();
            this.WriteLine(value);
            this.Unindent();
        }

        public void WriteLineIndented(decimal value)
        {
            this.Indent();
            this.WriteLine(value);
            this.Unindent();
        }

        public void WriteLineIndented(string value)
        {
            this.Indent();
            this.WriteLine(value);
            this.Unindent();
        }

        public void WriteLineIndented(object value)
        {
            this.Indent();
            this.WriteLine(value);
            this.Unindent();
        }

        public void WriteLineIndented(string format, object arg0)
        {
            this.Indent();
            this.WriteLine(format, arg0);
            this.Unindent();
        }

        public void WriteLineIndented(string format, object arg0, object arg1)
        {
            this.Indent();
            this.WriteLine(format, arg0, arg1);
            this.Unindent();
        }

        public void WriteLineIndented(string format, object arg0, object arg1, object arg2)
        {
            this.Indent();
            this.WriteLine(format, arg0, arg1, arg2);
            this.Unindent();
        }

        public void WriteLineIndented(string format, params object[] arg)
        {
            this.Indent();
            this.WriteLine(format, arg);
            this.Unindent();
        }

        public void WriteStart(string format, params object[] arg)
        {
            // Opens a block. The header line keeps the current level, and everything after it is
            // one level deeper until a matching WriteEnd.
            this.WriteLine(format, arg);
            this.Indent();
        }

        public void WriteStart(string value)
        {
            this.WriteLine(value);
            this.Indent();
        }

        public override Encoding Encoding
        {
            get { return this._Encoding; }
        }

        public int IndentLength { get; set; }

        public override string NewLine
        {
            get { return base.NewLine; }
            set
            {
                // A partial match against the old sequence means nothing for the new one, so
                // matching restarts from the first character.
                this._CurrentNewLineCharIndex = 0;
                base.NewLine = value;
            }
        }

        private readonly StringBuilder _Builder;
        private Encoding _Encoding = digiTICKETEncoding.Default;
        private int _CurrentNewLineCharIndex;
        private int _Indent;
        private bool _IsStartOfLine;
    }
}
