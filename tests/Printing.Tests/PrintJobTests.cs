/*
 * Checks that a PrintJobCollection, untyped or typed, behaves as a single PrintJob whose page
 * count and page array join the pages of the jobs it wraps, in their order. The constructor loads
 * a minimal customer configuration before each test. The nested Ticket writes nothing and serves
 * only as the type argument of the typed jobs.
 */
using System.IO;
using System.Xml;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Utilities.Xml;
using Xunit;

public class PrintJobTests
{
    public class Ticket : IXmlConvertiblePrint
    {
        public void WritePrintXml(XmlWriter writer) { }
        public void WriteXml(XmlWriter writer) { }
        public void ReadXml(XmlReader reader) { }
    }

    public PrintJobTests()
    {
        Vellalor.digiTICKET.Configuration.Configuration.FromXml(new StringReader(
            "<Configuration><Customer><Department>SPD</Department><City>Springfield</City><State>IL</State><DefaultCounty>Sangamon</DefaultCounty></Customer></Configuration>"));
    }

    [Fact]
    public void CombinedJobCountsThePagesOfItsJobs()
    {
        var first = new PrintJob("Ticket");
        first.Add(new Page());
        first.Add(new Page());
        var second = new PrintJob("Ticket");
        var last = new Page();
        second.Add(last);

        // Two pages from the first job and one from the second make three, and the one page of the
        // second job must come out last, at index 2.
        PrintJob combined = new PrintJobCollection(new IPrintJob[] { first, second });

        Assert.Equal(3, combined.GetPageCount());
        Assert.Equal(3, combined.GetPages().Length);
        Assert.Same(last, combined.GetPages()[2]);
    }

    [Fact]
    public void CombinedTypedJobCountsThePagesOfItsJobs()
    {
        var first = new PrintJob<Ticket> { Module = "Ticket" };
        first.Add(new Page());
        var second = new PrintJob<Ticket> { Module = "Ticket" };
        second.Add(new Page());

        PrintJob combined = new PrintJobCollection<Ticket>(new IPrintJob<Ticket>[] { first, second });

        Assert.Equal(2, combined.GetPageCount());
        Assert.Equal(2, combined.GetPages().Length);
    }
}
