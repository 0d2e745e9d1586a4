/*
 * Builds one text command when it is created: the font name is resolved once, and coordinates are
 * truncated to whole dots when the command is written. A null or empty value writes nothing and
 * counts zero bytes. Clear nulls the value, so the empty part left below a page break drops out.
 */
using System.Drawing;
using System.Text;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands
{
    /// <summary>
    /// Text in the printer font nearest the text's family, weight and size.
    /// </summary>
    internal class TextCommand : Command
    {
        private const string TEXT_COMMAND = "@{0},{1}:{2}|{3}|\r\n"; //{0} = Y, {1} = X, {2} = Font, {3} = Text

        private readonly string _FontName;
        private string _Value;

        public override CommandType Type { get { return CommandType.Ez; } }
        public override bool CanSplit { get { return false; } }

        private string CommandText
        {
            // Top 120.7, Left 35.2, font F and value "Hi" give "@120,35:F|Hi|\r\n". The casts
            // truncate, and Y comes before X.
            get { return string.IsNullOrEmpty(_Value) ? null : string.Format(TEXT_COMMAND, (int)Bounds.Top, (int)Bounds.Left, _FontName, _Value); }
        }

        private TextCommand(RectangleF bounds, string fontName, string value) : base(bounds)
        {
            _FontName = fontName;
            _Value = value;
        }

        public TextCommand(SvgText text)
            : this(text.Bounds, ONeilFontInfo.GetPrinterFontInfo(text.FontSize, text.FontFamily, text.FontWeight).PrinterFontName, text.Value)
        { }

        protected override void WriteCommand(PrinterStream stream)
        {
            var commandText = CommandText;
            if (commandText != null)
            {
                stream.Write(commandText);
            }
        }

        protected override int GetCommandSize()
        {
            var commandText = CommandText;
            // Size counts ASCII bytes of the same text that WriteCommand sends.
            return commandText == null ? 0 : Encoding.ASCII.GetByteCount(commandText);
        }

        protected override Command Clone()
        {
            return new TextCommand(Bounds, _FontName, _Value);
        }

        protected override void Clear()
        {
            _Value = null;
        }
    }
}
