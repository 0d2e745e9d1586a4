/*
 * Exercises printing end to end and in parts. Tickets are laid out by an XSLT layout saved as a
 * local setting, rendered as SVG commands, and sent through a loopback Bluetooth factory to
 * printer hosts the tests create, whose received text is then inspected. UseRw420 or
 * UseCustomerLayout must run before a print, because they set static factory, pairing and
 * configuration state that later tests overwrite. AwaitJob or a polling loop then waits for the
 * last bytes of the job. Other tests check the SVG serializer, status parsers, provider model
 * detection, scanner trimming and small command builders on their own.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Net.Bluetooth.Stacks;
using Stubs.BluetoothLoopback;
using Stubs.RjPrinter;
using Stubs.Rw420Printer;
using System.Native;
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Controls.Hardware;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands;
using Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning.Commands;
using Vellalor.digiTICKET.Printing;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Xml;
using Xunit;
using ZebraStatus = Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands.Zpl.PrinterStatus;

public class PrintingTests
{
    /// <summary>
    /// Draws one of each SVG command the ticket test checks: the number as text, a line, a
    /// rectangle, a Code128 barcode of the number, and an image whose base64 PNG string.Format puts
    /// in place of {0}.
    /// </summary>
    private const string LAYOUT =
        "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'>" +
        "<svg width='800' height='300'>" +
        "<text x='10' y='40' font-size='24' font-weight='Bold'><xsl:value-of select='//Number'/></text>" +
        "<line x1='0' y1='60' x2='800' y2='60' stroke-width='2'/>" +
        "<rect x='5' y='70' width='400' height='100' stroke-width='3'/>" +
        "<symbol x='10' y='200' width='400' height='80' id='Code128'><xsl:value-of select='//Number'/></symbol>" +
        "<image x='500' y='200' width='16' height='16'>{0}</image>" +
        "</svg></xsl:template></xsl:stylesheet>";

    /// <summary>
    /// Writes its Number as the only element of its print XML, which the layout selects with
    /// //Number; WriteXml gives the same XML and ReadXml reads nothing.
    /// </summary>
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
            // Saves LAYOUT, with the badge image inserted, under the setting name of the Ticket
            // module's TICKET section, which is the one section the page below holds.
            UseRw420(printer, 9001, XsltHelper.GetSettingName("Ticket", "TICKET"), string.Format(LAYOUT, Badge()));
            var page = new Page();
            page.Add(new Section("TICKET"));
            // The job has no ticket data of its own, so the cast to IChildOf sets the ticket as
            // its parent, and that ticket gives the layout its Number.
            var job = new PrintJob<Ticket> { Module = "Ticket" };
            ((Vellalor.digiTICKET.Utilities.IChildOf<IXmlConvertiblePrint>)job).SetParent(new Ticket { Number = "A1234567" });
            job.Add(page);

            Exception error;
            // BeginPrint starts the job with no callback or state, EndPrint waits for it and
            // reports any failure through the out parameter, which must stay null.
            Printer.EndPrint(Printer.BeginPrint((IPrintJob)job, null, null), out error);

            Assert.Null(error);
            // The job ends by deleting the stored image.
            for (var i = 0; i < 50 && !(printer.Received.Contains("^IDR:") && printer.Received.EndsWith("^XZ\n")); i++)
                System.Threading.Thread.Sleep(100);
            // The loop above polls up to 50 times at 100 ms, about five seconds, until both the
            // image delete and the closing ^XZ have arrived, so the whole job is checked at once.
            var zpl = printer.Received;
            // The number set on the parent ticket shows up as the field data of the text command.
            Assert.Contains("^FDA1234567^FS", zpl);
            Assert.Contains("^GB820,0,2^FS", zpl);
            Assert.Contains("^BCN,82,Y,N,N,N\n^FDA1234567^FS", zpl);
            // 16 rows of 2 bytes, each "HF," (FF then zeros), repeats written as ':'.
            var image = System.Text.RegularExpressions.Regex.Match(zpl, @"^~DGR:(\w+)\.GRF,32,2,HF,:{15}\n", System.Text.RegularExpressions.RegexOptions.Multiline);
            Assert.True(image.Success);
            // The stored graphic's name is taken from the download command, so the recall command
            // can be matched against that same name.
            Assert.Contains("^XGR:" + image.Groups[1].Value + ".GRF^FS", zpl);
            Assert.EndsWith("^XZ\n", zpl);
        }
    }

    [Fact]
    public void InsertedParametersReadAgainAfterSeekingBackIntoThem()
    {
        var ascii = System.Text.Encoding.ASCII;
        // Reading returns the base text with the parameter stream's bytes inserted right after the
        // marker XY, which itself stays in place: abcXY, then 123, then def.
        var stream = new ParameterInsertingStream(new MemoryStream(ascii.GetBytes("abcXYdef")), new MemoryStream(ascii.GetBytes("123")), ascii.GetBytes("XY"));
        Assert.Equal("abcXY123def", new StreamReader(stream, ascii).ReadToEnd());

        // Position 6 lies inside the inserted 123, just after its 1, so reading resumes with 23
        // and then the rest of the base text.
        stream.Seek(6, SeekOrigin.Begin);

        Assert.Equal(6, stream.Position);
        Assert.Equal("23def", new StreamReader(stream, ascii).ReadToEnd());
    }

    /// <summary>
    /// Points every later Bluetooth connection at the host's port, selects
    /// PairedPrinterProvider.Rw420 as the paired printer, loads the customer configuration, and
    /// saves the layout as a setting with the given id and name. These are static settings, so each
    /// call replaces what an earlier test set.
    /// </summary>
    private static void UseRw420(Rw420PrinterHost printer, int settingId, string settingName, string layout)
    {
        BluetoothFactory.Factory = new LoopbackBluetoothFactory(printer.Port);
        PairedPrinterProvider.Paired = PairedPrinterProvider.Rw420;
        Vellalor.digiTICKET.Configuration.Configuration.FromXml(new StringReader(
            "<Configuration><Customer><Department>SPD</Department><City>Springfield</City><State>IL</State><DefaultCounty>Sangamon</DefaultCounty></Customer></Configuration>"));
        // The layout is a setting of the local store, as the server syncs it.
        LocalDataAccess.Save(new[] { new Setting { SettingId = settingId, Name = settingName, Value = layout } });
    }

    /// <summary>
    /// Polls the received text every 100 ms, at most 50 times, until it ends with ^XZ and a
    /// newline, then returns whatever arrived; after about five seconds a partial job is returned
    /// and the caller's assertions fail.
    /// </summary>
    private static string AwaitJob(Rw420PrinterHost printer)
    {
        for (var i = 0; i < 50 && !printer.Received.EndsWith("^XZ\n"); i++)
            System.Threading.Thread.Sleep(100);
        return printer.Received;
    }

    [Fact]
    public void TicketModulePrintsItsIncidentThroughTheCustomerLayout()
    {
        using (var printer = new Rw420PrinterHost())
        {
            UseCustomerLayout(printer);
            // The module manager prints the incident through the STANDARD layout saved just above,
            // so the expected field data is the layout's "No. " text followed by the incident
            // number.
            var manager = new Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers.PritaNixModuleManager();
            Exception error;
            manager.EndPrint(manager.BeginPrint(new Incident { IncidentNumber = "T-20817" }, null, null), out error);

            Assert.Null(error);
            Assert.Contains("^FDNo. T-20817^FS", AwaitJob(printer));
        }
    }

    // PritaNix's print job provider lays the incident out in one STANDARD section.
    private static void UseCustomerLayout(Rw420PrinterHost printer) => UseRw420(printer, 9002, XsltHelper.GetSettingName("Ticket", "STANDARD"),
        "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'>" +
        "<svg width='800' height='100'><text x='10' y='40' font-size='24'>No. <xsl:value-of select='//IncidentNumber'/></text></svg></xsl:template></xsl:stylesheet>");

    // A view with the program's tool bar, as the app's view holds the summary's tools.
    private class ToolBarView : Vellalor.digiTICKET.Controls.Mvc.Views.FormViewBase
    {
        /// <summary>
        /// The base class builds the tool bar; Bar exposes it so the test can find and click an
        /// item, and the overrides leave control creation and layout empty.
        /// </summary>
        public ToolBarView() : base(new ViewContext()) { }
        public System.Windows.Forms.ToolStrip Bar => ToolBar;
        protected override bool LayoutControlOnResize => false;
        protected override void OnCreateControls(ViewContext context) { }
        protected override void OnLayoutControls(System.Drawing.Rectangle targetBounds) { }
    }

    [Fact]
    public void TestPrinterButtonPrintsAnEmptyTicket()
    {
        using (var printer = new Rw420PrinterHost())
        {
            UseCustomerLayout(printer);
            // The app's controls are the Metro ones; the summary's extensions hold 046's item.
            Vellalor.digiTICKET.Controls.ComponentProvider.Default = new Vellalor.digiTICKET.Controls.Metro.MetroComponentProvider();
            // Single throws unless the summary items module exposes exactly one tool bar
            // extension.
            var extension = new Vellalor.digiTICKET.Modules.SummaryItems.Controllers.SummaryItems().Extensions.OfType<IToolBarExtension>().Single();
            System.Collections.Generic.IEnumerable<IVisualToolItem> items;
            Assert.True(extension.TryGetOrCreateToolBarExtensionItems(new ViewContext(), out items));
            // Setting ToolBarItemsSource fills the view's tool bar from the items the extension
            // created.
            var view = new ToolBarView { ToolBarItemsSource = items };
            // The tool bar's click binding must outlive a collection.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Clicks the only item whose tooltip is Test Printer; no incident number is given, so
            // only "No. " is left in the printed field.
            view.Bar.Items.Cast<System.Windows.Forms.ToolStripItem>().Single(x => x.ToolTipText == "Test Printer").PerformClick();

            Assert.Contains("^FDNo. ^FS", AwaitJob(printer));
        }
    }

    /// <summary>
    /// Draws a 16 by 16 bitmap, black on the left eight columns and white on the rest, and returns
    /// it as base64 PNG for the layout's image element. Every row is then the same, which the
    /// ticket test expects as one written row followed by repeats.
    /// </summary>
    private static string Badge()
    {
        using (var image = new System.Drawing.Bitmap(16, 16))
        using (var png = new MemoryStream())
        {
            using (var graphics = System.Drawing.Graphics.FromImage(image))
            {
                graphics.Clear(System.Drawing.Color.White);
                graphics.FillRectangle(System.Drawing.Brushes.Black, 0, 0, 8, 16);
            }
            image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            return Convert.ToBase64String(png.ToArray());
        }
    }

    [Fact]
    public void SvgSerializerReadsEachCommand()
    {
        // One text, one line and one symbol, where the symbol's id picks the barcode symbology.
        var svg = "<svg width='800' height='300'><text x='1' y='2' font-size='9'>T</text><line x1='0' y1='5' x2='10' y2='5'/><symbol x='0' y='0' width='9' height='9' id='Code39'>X</symbol></svg>";
        var page = (ISvgPage)SvgSerializer.Deserialize(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(svg)));
        // The page lists its commands in document order, each read as its own command type.
        Assert.Equal(new[] { typeof(SvgText), typeof(SvgLine), typeof(SvgBarcode) }, page.Select(x => x.GetType()));
        Assert.Equal(BarcodeSymbology.Code39, ((SvgBarcode)page[2]).Symbology);
    }

    [Fact]
    public void SvgSerializerKeepsSiblingsAfterANestedPage()
    {
        // The nested svg must become a child SvgPage, and the rect after it must still be read
        // into the outer page rather than dropped or placed in the nested one.
        var svg = "<svg width='100' height='50'><svg width='20' height='10'><line x1='0' y1='1' x2='5' y2='1'/></svg><rect x='1' y='1' width='2' height='2'/></svg>";
        var page = (ISvgPage)SvgSerializer.Deserialize(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(svg)));
        Assert.Equal(new[] { typeof(SvgPage), typeof(SvgRectangle) }, page.Select(x => x.GetType()));
    }

    [Fact]
    public void SvgSerializerReadsTheCommandAfterAnEmptySymbol()
    {
        // A self-closing symbol has no end tag, so the line after it must still be read as the
        // next command.
        var svg = "<svg width='100' height='50'><symbol x='0' y='0' width='9' height='9' id='Code39'/><line x1='0' y1='5' x2='10' y2='5'/></svg>";
        var page = (ISvgPage)SvgSerializer.Deserialize(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(svg)));
        Assert.Equal(new[] { typeof(SvgBarcode), typeof(SvgLine) }, page.Select(x => x.GetType()));
    }

    [Fact]
    public void SvgImageKeepsItsRotationWrittenAndReadBack()
    {
        // The stream is rewound so that Deserialize reads the written image from its start.
        var stream = SvgSerializer.Serialize(new SvgImage { RawImageData = new byte[] { 1, 2, 3 }, Rotate = Rotation.Right });
        stream.Position = 0;
        var image = (SvgImage)SvgSerializer.Deserialize(stream);
        Assert.Equal(Rotation.Right, image.Rotate);
        Assert.Equal(new byte[] { 1, 2, 3 }, image.RawImageData);
    }

    [Fact]
    public void SectionCollectionKeepsItsVerticalLayoutWrittenAndReadBack()
    {
        // The test wraps the written content in a Sections element of its own and reads it back
        // with the reader placed on that element.
        var xml = new StringWriter();
        using (var writer = XmlWriter.Create(xml))
        {
            writer.WriteStartElement("Sections");
            ((IXmlConvertible)new SectionCollection { Layout = LayoutType.Vertical }).WriteXml(writer);
            writer.WriteEndElement();
        }
        var sections = new SectionCollection();
        sections.Parameters.Clear(); // the written Parameters bring the seeded Index entry again
        using (var reader = XmlReader.Create(new StringReader(xml.ToString())))
        {
            reader.MoveToContent();
            ((IXmlConvertible)sections).ReadXml(reader);
        }
        Assert.Equal(LayoutType.Vertical, sections.Layout);
    }

    [Fact]
    public void BrotherStatusGivesModelAndErrors()
    {
        // A 32-byte reply built from the bytes set here parses to the model and one out-of-paper
        // error. Setting byte 12 as well, or passing one byte fewer, makes TryParse fail.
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

    [Fact]
    public void Rw420StatusReadsPaperOutAndHeadUp()
    {
        ZebraStatus status;
        // The reply holds three groups, each between STX and ETX and followed by CR LF, and the
        // parser reads paper out and head up from them; a lone, shortened group fails to parse.
        Assert.True(ZebraStatus.TryParse("\x02" + "030,1,0,1245,000,0,0,0,000,0,0,0\x03\r\n\x02" + "001,0,1,0,1,2,6,0,00000000,1,000\x03\r\n\x02" + "1234,0\x03\r\n", out status));
        Assert.True(status.PaperOut);
        Assert.True(status.PrintHeadUp);
        Assert.False(status.RibbonOut);
        Assert.False(ZebraStatus.TryParse("\x02" + "030,1\x03", out status));
    }

    /// <summary>
    /// Exposes the protected CreateDevice for a cached device with a fixed address and class of
    /// device. The tests set BluetoothFactory.Factory before calling it, so the device reached is
    /// their host.
    /// </summary>
    private class RjProvider : RjGenericPrinterProvider
    {
        public IPrinter Create() => CreateDevice(new CachedBluetoothDeviceInfo(new BT_ADDR_COD { Address = new BT_ADDR(0x0080252A3B4C), COD = 0x140680 }));
    }

    /// <summary>
    /// The host answers as the model given by the byte and the created printer's Name must match.
    /// For a byte the provider does not know, Create gives null and ?. turns that into a null Name.
    /// </summary>
    [Theory]
    [InlineData(0x33, "Rj3050Printer")]
    [InlineData(0x43, "Rj4230Printer")]
    [InlineData(0x32, null)]
    public void BrotherProviderPicksTheModelThePrinterReports(byte model, string driver)
    {
        using (var printer = new RjPrinterHost(model))
        {
            BluetoothFactory.Factory = new LoopbackBluetoothFactory(printer.Port);
            Assert.Equal(driver, new RjProvider().Create()?.Name);
        }
    }

    [Fact]
    public void Rw420StatusReadsCommunicationSettings()
    {
        ZebraStatus status;
        // Only the communication settings are checked here: the parser must read 9600 baud and 8
        // data bits from these groups.
        Assert.True(ZebraStatus.TryParse("\x02" + "030,0,0,1245,000,0,0,0,000,0,0,0\x03\r\n\x02" + "001,0,0,0,1,2,6,0,00000000,1,000\x03\r\n\x02" + "1234,0\x03\r\n", out status));
        Assert.Equal(9600, status.Baud);
        Assert.Equal(8, status.DataBits);
    }

    [Fact]
    public void McSharedReadStringReadsOnlyTheRequestedChars()
    {
        // ReadString must take exactly three bytes for three ASCII chars and leave the stream
        // right after them, at position 3.
        var stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes("ABCDEF"));
        Assert.Equal("ABC", Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.StreamExtends.ReadString(stream, 3, System.Text.Encoding.ASCII));
        Assert.Equal(3, stream.Position);
    }

    /// <summary>
    /// A host that leaves text without ^SR unchanged. For a request holding ^SR it writes a raw
    /// 32-byte status reply to the stream and returns the text with ^SR removed.
    /// </summary>
    private sealed class PaperOutOnceRjHost : Rw420PrinterHost
    {
        /// <summary>
        /// Counts the status requests answered, so that only the first reply reports paper out.
        /// </summary>
        private int _Requests;

        public PaperOutOnceRjHost() : base("^SR", new byte[0]) { }

        protected override string Answer(string text, Stream stream)
        {
            if (!text.Contains("^SR"))
                return text;
            var reply = new byte[32];
            reply[0] = 0x80; reply[1] = 0x20; reply[4] = 0x33;
            // Only the first status reply reports paper out.
            if (_Requests++ == 0)
                reply[8] = 0x01;
            stream.Write(reply, 0, reply.Length);
            return text.Replace("^SR", string.Empty);
        }
    }

    [Fact]
    public void BrotherProviderConnectsAgainAfterThePrinterReportsAnError()
    {
        using (var printer = new PaperOutOnceRjHost())
        {
            BluetoothFactory.Factory = new LoopbackBluetoothFactory(printer.Port);
            var provider = new RjProvider();
            // The first Create meets the paper-out reply and throws. The second gets a clean
            // status and succeeds only if the provider connects again.
            Assert.ThrowsAny<Exception>(() => provider.Create());
            Assert.Equal("Rj3050Printer", provider.Create()?.Name);
        }
    }

    /// <summary>
    /// RemoveCodeIdentifier drops a leading ] and two characters for the L and M forms; the X form,
    /// and a bare ]C with nothing after it, come back unchanged.
    /// </summary>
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

    [Theory]
    [InlineData("]AANSI 636\r\n", "ANSI 636")]
    [InlineData("ABCD", null)]
    public void SplitPortScanIsTrimmedAndReported(string received, string reported)
    {
        // OnDataReceived is non-public, so reflection calls it with the bytes a port would
        // deliver. Input with an identifier and CR LF is trimmed to the data and raised through
        // DataScanned, while plain ABCD raises nothing, so scanned stays null.
        var scanner = new Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning.eSeekSplitPortScanner("COM9");
        string scanned = null;
        scanner.DataScanned += (sender, e) => scanned = System.Text.Encoding.ASCII.GetString(e.Result);
        scanner.GetType().GetMethod("OnDataReceived", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(scanner, new object[] { System.Text.Encoding.ASCII.GetBytes(received) });
        Assert.Equal(reported, scanned);
    }

    /// <summary>
    /// A printer in use whose reads return 0 bytes and whose writes go nowhere, so any status query
    /// gets no reply.
    /// </summary>
    private sealed class SilentPrinter : PrinterBase
    {
        public SilentPrinter() : base(HardwareStates.InUse) { }
        public override string Name { get { return "Silent"; } }
        public override System.Text.Encoding Encoding { get { return System.Text.Encoding.ASCII; } }
        public override string PrinterName { get { return Name; } }
        protected override bool DeviceExists { get { return true; } }
        protected override void Open() { }
        protected override void Close() { }
        protected override int Read(byte[] buffer, int offset, int count) { return 0; }
        protected override void Write(byte[] buffer, int offset, int count) { }
        protected override int CompareTo(IPrinter other) { return 0; }
    }

    [Fact]
    public void ONeilStatusWithoutAReplyHasNoStatus()
    {
        var status = new Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.GeneralStatus();
        // With a zero timeout and no reply, Update must leave ErrorStatus null.
        status.Update(new SilentPrinter(), TimeSpan.Zero);
        Assert.Null(status.ErrorStatus);
    }

    [Fact]
    public void ONeilPageWithTearOffAndNoContentHasNoSections()
    {
        // A page with only the tear-off settings and no printed objects must yield no sections.
        var page = new Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.PrintedPage { QMarkStop = true, QMarkDotLines = 105 };
        Assert.Empty(page.GetSections());
    }

    [Fact]
    public void CpclWirelessNetworkNameReadsAsText()
    {
        // The ESSID is text, so FormatResponse gives the reply string back unchanged, both for the
        // setting and for its Current form.
        Assert.Equal<object>("Office", new Vellalor.digiTICKET.Printing.SvgRendering.Cpcl.SetGetDoCommands.WirelessLan().EssId.FormatResponse("Office"));
        Assert.Equal<object>("Office", new Vellalor.digiTICKET.Printing.SvgRendering.Cpcl.SetGetDoCommands.WirelessLan.Current().EssId.FormatResponse("Office"));
    }

    [Fact]
    public void CpclStartLineWritesTheDotsPerInch()
    {
        var commands = new Vellalor.digiTICKET.Printing.SvgRendering.Cpcl.CpclCommands(true);
        // In the expected line, 203 appears twice for the resolution, followed by 406, which is
        // 203 times the 2f argument, and then the final argument, 1, with CR LF at the end.
        Assert.Equal("!0 203 203 406 1\r\n", commands.CommandStartLine(0, Vellalor.digiTICKET.Printing.SvgRendering.Cpcl.CpclResolution.Dpi203, 2f, 1));
    }
}
