using System;
using System.IO;
using System.Linq;
using System.Xml;
using Stubs.Rw420Printer;
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands;
using Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning.Commands;
using Vellalor.digiTICKET.Printing;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Transformers.Xsl;
using Vellalor.digiTICKET.Utilities.Xml;
using Xunit;

public class PrintingTests
{
    private const string LAYOUT =
        "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'>" +
        "<svg width='800' height='300'>" +
        "<text x='10' y='40' font-size='24' font-weight='Bold'><xsl:value-of select='//Number'/></text>" +
        "<line x1='0' y1='60' x2='800' y2='60' stroke-width='2'/>" +
        "<rect x='5' y='70' width='400' height='100' stroke-width='3'/>" +
        "<symbol x='10' y='200' width='400' height='80' id='Code128'><xsl:value-of select='//Number'/></symbol>" +
        "</svg></xsl:template></xsl:stylesheet>";

    public class Ticket : IXmlConvertiblePrint
    {
        public string Number;
        public void WritePrintXml(XmlWriter writer) { writer.WriteElementString("Number", Number); }
        public void WriteXml(XmlWriter writer) { WritePrintXml(writer); }
        public void ReadXml(XmlReader reader) { }
    }

    [Fact]
    public void TicketPrintsAsZplToTheRw420()
    {
        using (var printer = new Rw420PrinterHost())
        {
            LoopbackPrinterLinkProvider.Port = printer.Port;
            Vellalor.digiTICKET.Configuration.Configuration.FromXml(new StringReader("<Configuration />"));
            var section = new Section("TICKET");
            using (var xsl = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(LAYOUT)))
                section.SetStyleSheet(XslTransformer.CreateStyleSheet(xsl));
            var page = new Page();
            page.Add(section);
            var job = new PrintJob<Ticket>("Ticket");
            ((Vellalor.digiTICKET.Utilities.IChildOf<IXmlConvertiblePrint>)job).SetParent(new Ticket { Number = "A1234567" });
            job.Add(page);

            Exception error;
            Printer.EndPrint(Printer.BeginPrint((IPrintJob)job, null, null), out error);

            Assert.Null(error);
            for (var i = 0; i < 50 && !printer.Received.EndsWith("^XZ\n"); i++)
                System.Threading.Thread.Sleep(100);
            var zpl = printer.Received;
            Assert.Contains("^XA", zpl);
            Assert.Contains("^FDA1234567^FS", zpl);
            Assert.Contains("^BC", zpl);
            Assert.Contains("^GB", zpl);
            Assert.EndsWith("^XZ\n", zpl);
        }
    }

    [Fact]
    public void SvgSerializerReadsEachCommand()
    {
        var svg = "<svg width='800' height='300'><text x='1' y='2' font-size='9'>T</text><line x1='0' y1='5' x2='10' y2='5'/><symbol x='0' y='0' width='9' height='9' id='Code39'>X</symbol></svg>";
        var page = (ISvgPage)SvgSerializer.Deserialize(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(svg)));
        Assert.Equal(new[] { typeof(SvgText), typeof(SvgLine), typeof(SvgBarcode) }, page.Select(x => x.GetType()));
        Assert.Equal(BarcodeSymbology.Code39, ((SvgBarcode)page[2]).Symbology);
    }

    [Fact]
    public void BrotherStatusGivesModelAndErrors()
    {
        var reply = new byte[32];
        reply[0] = 0x80; reply[1] = 0x20; reply[4] = 0x33; reply[8] = 0x01;
        PrinterStatus status;
        Assert.True(PrinterStatus.TryParse(reply, 0, 32, out status));
        Assert.Equal(BrotherModel.Rj3050, status.Model);
        Assert.Contains("out of paper", status.ErrorInformation.GetErrors().Single().Message);
        reply[12] = 1;
        Assert.False(PrinterStatus.TryParse(reply, 0, 32, out status));
        Assert.False(PrinterStatus.TryParse(reply, 0, 31, out status));
    }

    [Theory]
    [InlineData("]LANSI 636", "ANSI 636")]
    [InlineData("]M%B123?", "%B123?")]
    [InlineData("]XABC", "]XABC")]
    [InlineData("]C", "]C")]
    public void ESeekDropsItsCodeIdentifier(string scanned, string reported)
    {
        var ascii = System.Text.Encoding.ASCII;
        Assert.Equal(reported, ascii.GetString(eSeekScannerCommands.RemoveCodeIdentifier(ascii.GetBytes(scanned), ascii)));
    }
}
