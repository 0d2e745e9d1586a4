using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml;
using Vellalor.digiTICKET.Communications;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Utilities.Cryptography;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
using Vellalor.digiTICKET.Utilities.Xml;
using Xunit;

namespace Utilities.Tests
{
    public class Plate : IXmlConvertible
    {
        public string Number { get; set; }
        public int Year { get; set; }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            writer.AddItem("Number", Number);
            writer.AddItem("Year", Year);
        }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(x =>
            {
                if (x.Name == "Number") Number = x.ReadElementContentAsString();
                else Year = x.ReadElementContentAsInt();
            });
        }
    }

    public class Host : IExtensibleObject<Host>
    {
        public Host() { Extensions = ExtensionManager.CreateExtensions(this); }
        public IExtensionCollection<Host> Extensions { get; }
    }

    public class Plain : IExtension<Host> { public void Attach(Host owner) { } public void Detach(Host owner) { } }
    [IsValid(false)] public class Disabled : Plain { }
    [IsValidForCustomers("Acme")] public class ForAcme : Plain { }
    [IsValidForCustomers("Other")] public class ForOther : Plain { }

    public class Upper : ITransformer<string, string>, INamed
    {
        public string Name => "Upper";
        public string Transform(string value) => value.ToUpperInvariant();
    }

    public class UpperProvider : ExtendedItemProvider<ITransformer<string, string>>
    {
        protected override bool TryCreateItem(out ITransformer<string, string> result)
        {
            result = new Upper();
            return true;
        }
    }

    public class UtilitiesTests
    {
        [Fact]
        public void AppConfig_ReadsTheSuppliedConfig()
        {
            Assert.Equal("Acme", AppConfig.CustomerName);
            Assert.Equal("Testing", AppConfig.Environment);
            Assert.Equal(new Uri("http://127.0.0.1:18641/"), AppConfig.BaseUri);
        }

        [Fact]
        public void Serialization_RoundTripsAnXmlConvertible()
        {
            var text = new StringBuilder();
            Serialization.Serialize(new Plate { Number = "ABC123", Year = 2024 }, text);
            var copy = Serialization.Deserialize<Plate>(text);
            Assert.Equal("ABC123", copy.Number);
            Assert.Equal(2024, copy.Year);
        }

        [Fact]
        public void DoubleConverter_ReadsBackWhatItWritesUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var converter = Vellalor.digiTICKET.Utilities.Converters.SystemTypeConverter.GetDefault(typeof(double));
                Assert.Equal(1.5, converter.ConvertFromString(converter.ConvertToString(1.5)));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Configuration_FromXml_LoadsSectionsAndKeyedColumns()
        {
            Vellalor.digiTICKET.Configuration.Configuration.FromXml(new StringReader(
                "<Configuration><Customer><State>TX</State></Customer><Laptop><Ticket><PreviousTickets><Columns>" +
                "<Number><Header>Ticket</Header><Sequence>2</Sequence><IsVisible>true</IsVisible></Number>" +
                "</Columns></PreviousTickets></Ticket></Laptop></Configuration>"));
            var current = Vellalor.digiTICKET.Configuration.Configuration.Current;
            Assert.Equal("TX", current.Customer.State);
            Assert.Equal(2, current.Laptop.Ticket.PreviousTickets.Columns["Number"].Sequence);
            Assert.True(Vellalor.digiTICKET.Configuration.Current.Laptop.Ticket.PreviousTickets.Columns.Values.Single().IsVisible);
        }

        [Fact]
        public void Configuration_FromXml_ReadsAnIndentedFileWithADeclaration()
        {
            Vellalor.digiTICKET.Configuration.Configuration.FromXml(new StringReader(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Configuration>\r\n  <Customer>\r\n    <City>Helena</City>\r\n" +
                "    <State>TX</State>\r\n  </Customer>\r\n</Configuration>\r\n"));
            Assert.Equal("Helena", Vellalor.digiTICKET.Configuration.Configuration.Current.Customer.City);
            Assert.Equal("TX", Vellalor.digiTICKET.Configuration.Configuration.Current.Customer.State);
        }

        [Fact]
        public void ExtensionManager_CreatesValidExtensionsOnly()
        {
            var types = new Host().Extensions.Select(x => x.GetType()).ToList();
            Assert.Contains(typeof(Plain), types);
            Assert.Contains(typeof(ForAcme), types);
            Assert.DoesNotContain(typeof(Disabled), types);
            Assert.DoesNotContain(typeof(ForOther), types);
        }

        [Fact]
        public void TransformerStore_FindsByTypeAndName()
        {
            Assert.IsType<Upper>(TransformerStore.GetTransformers<string, string>().Single());
            Assert.Single(TransformerStore.GetTransformers<string, string>("Upper"));
            Assert.Empty(TransformerStore.GetTransformers<string, string>("Lower"));
            Assert.Equal("ABC", TransformerStore.Transform<string, string>("abc"));
            Assert.Throws<InvalidOperationException>(() => TransformerStore.Transform<int, int>(1));
        }

        [Fact]
        public void XslTransformer_Transforms()
        {
            const string xsl = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                               "<xsl:output method='text'/><xsl:template match='/'>Hello <xsl:value-of select='/p/@n'/></xsl:template></xsl:stylesheet>";
            var output = new StringWriter();
            ((ITransformer<Stream, Stream, TextWriter, long>)new Vellalor.digiTICKET.Transformers.Xsl.XslTransformer())
                .Transform(new MemoryStream(Encoding.UTF8.GetBytes("<p n='Ann'/>")), new MemoryStream(Encoding.UTF8.GetBytes(xsl)), output);
            Assert.Equal("Hello Ann", output.ToString());
        }

        [Fact]
        public void AesHelper_RoundTripsAFile()
        {
            var file = Path.GetTempFileName();
            try
            {
                var data = Enumerable.Range(0, 5000).Select(x => (byte)x).ToArray();
                using (var encrypted = AesHelper.Encrypt("officer", "secret", new MemoryStream(data)))
                using (var output = File.Create(file))
                    encrypted.CopyTo(output);
                Assert.NotEqual(data, File.ReadAllBytes(file));
                using (var input = File.OpenRead(file))
                using (var decrypted = AesHelper.Decrypt("officer", "secret", input))
                    Assert.Equal(data, ((MemoryStream)decrypted).ToArray());
                Assert.Throws<InvalidOperationException>(() => AesHelper.Decrypt("officer", "wrong", File.ReadAllBytes(file)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SystemTypeValueConverter_ReadsTypedTextBackIntoItsType()
        {
            // As a bound input field hands its text back to a Color value.
            Assert.Equal(Color.Red, SystemTypeValueConverter.Default.ConvertBack("Red", typeof(Color), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void LocalSettings_KeepsValuesForTheNextRun()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                new LocalSettings(file)["LastLogons"] = "SMITH,JONES";
                var next = new LocalSettings(file);
                Assert.Equal("SMITH,JONES", next["LastLogons"]);
                Assert.Null(next["FormSize"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void WebRequestClient_PostsAPackageAndHandsBackTheReply()
        {
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:18641/");
                listener.Start();
                string posted = null;
                var server = new Thread(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = listener.GetContext(); } catch (HttpListenerException) { return; }
                        if (context.Request.HttpMethod == "POST")
                            posted = new StreamReader(context.Request.InputStream).ReadToEnd() + " @" + context.Request.Url.AbsolutePath;
                        var reply = Encoding.UTF8.GetBytes("<ServerUTC>2024-01-01T00:00:00Z</ServerUTC>");
                        context.Response.OutputStream.Write(reply, 0, reply.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true };
                server.Start();

                string answer = null;
                Exception error = null;
                using (var done = new ManualResetEvent(false))
                {
                    WebRequestClient.PostThen(7, "Unit1", "ServerGetUtc", null, 0, done,
                        stream => answer = new StreamReader(stream).ReadToEnd(), e => error = e);
                    Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
                }
                Assert.Null(error);
                Assert.Equal("<ServerUTC>2024-01-01T00:00:00Z</ServerUTC>", answer);
                Assert.Contains("ServerGetUtc", posted);
                Assert.EndsWith("@/Request.ashx", posted);
                listener.Stop();
            }
        }
    }
}
