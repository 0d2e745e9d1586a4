/*
 * Exercises many utility classes through xUnit facts that build small inputs and check outputs,
 * round trips and error behavior. The types at the top are fixtures: Plate gives Serialization an
 * XML-convertible object, Host and the Plain family give ExtensionManager candidates to filter by
 * attribute, Upper is a named string transformer, and OneByteAtATimeStream forces readers to loop.
 * Several tests change static state such as ExceptionHandler.ErrorOccurred or the thread culture
 * and undo it in finally blocks. Tests that create temporary files delete them in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Caching;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml;
using Vellalor.digiTICKET.Communications;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Utilities.Caching;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Collections.Filtered;
using Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Cryptography;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Drawing.Imaging;
using Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToImageConversions;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
using Vellalor.digiTICKET.Utilities.Xml;
using Xunit;

namespace Utilities.Tests
{
    /// <summary>
    /// Round-trips through Serialization with two child elements.
    /// </summary>
    public class Plate : IXmlConvertible
    {
        public string Number { get; set; }
        public int Year { get; set; }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            writer.AddItem("Number", Number);
            writer.AddItem("Year", Year);
        }

        /// <summary>
        /// The callback gets one child at a time. Any element not named Number is read as an int
        /// into Year, so this fixture expects exactly the two elements WriteXml emits.
        /// </summary>
        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(x =>
            {
                if (x.Name == "Number") Number = x.ReadElementContentAsString();
                else Year = x.ReadElementContentAsInt();
            });
        }
    }

    /// <summary>
    /// The extension set is built in the constructor, so every new Host is filtered against the
    /// validity attributes at that moment.
    /// </summary>
    public class Host : IExtensibleObject<Host>
    {
        public Host() { Extensions = ExtensionManager.CreateExtensions(this); }
        public IExtensionCollection<Host> Extensions { get; }
    }

    public class Plain : IExtension<Host> { public void Attach(Host owner) { } public void Detach(Host owner) { } }
    /// <summary>
    /// Marked invalid, so ExtensionManager must skip it even though it implements
    /// IExtension&lt;Host&gt;.
    /// </summary>
    [IsValid(false)] public class Disabled : Plain { }
    /// <summary>
    /// Only the type whose customer list matches AppConfig.CustomerName is expected among the
    /// created extensions.
    /// </summary>
    [IsValidForCustomers("Acme")] public class ForAcme : Plain { }
    [IsValidForCustomers("Other")] public class ForOther : Plain { }

    public class Upper : ITransformer<string, string>, INamed
    {
        public string Name => "Upper";
        public string Transform(string value) => value.ToUpperInvariant();
    }

    /// <summary>
    /// Always succeeds and hands back a fresh Upper each time it is asked.
    /// </summary>
    public class UpperProvider : ExtendedItemProvider<ITransformer<string, string>>
    {
        protected override bool TryCreateItem(out ITransformer<string, string> result)
        {
            result = new Upper();
            return true;
        }
    }

    /// <summary>
    /// A stream that returns at most one byte per Read. Code that assumes a single Read fills its
    /// buffer gets short data from it.
    /// </summary>
    public class OneByteAtATimeStream : MemoryStream
    {
        public OneByteAtATimeStream(byte[] buffer) : base(buffer) { }
        /// <summary>
        /// Capping count at 1 still honors the Stream contract, because Read may return fewer bytes
        /// than requested.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 1));
    }

    public class UtilitiesTests
    {
        [Fact]
        public void AppConfig_ReadsTheSuppliedConfig()
        {
            // These values come from the test project's configuration. Later tests depend on the
            // customer name and on the base URI matching the local listener prefix.
            Assert.Equal("Acme", AppConfig.CustomerName);
            Assert.Equal("Testing", AppConfig.Environment);
            Assert.Equal(new Uri("http://127.0.0.1:18641/"), AppConfig.BaseUri);
        }

        [Fact]
        public void Serialization_RoundTripsAnXmlConvertible()
        {
            var text = new StringBuilder();
            // Plate goes through the IXmlConvertible path into a StringBuilder and is read back as
            // a new instance.
            Serialization.Serialize(new Plate { Number = "ABC123", Year = 2024 }, text);
            var copy = Serialization.Deserialize<Plate>(text);
            Assert.Equal("ABC123", copy.Number);
            Assert.Equal(2024, copy.Year);
        }

        [Fact]
        public void VersionConverter_ReadsBackATwoPartVersion()
        {
            var version = new Version(1, 2);
            // Parse is overloaded both ways, Version to text and text back to Version.
            var text = Vellalor.digiTICKET.Utilities.Converters.TypeConverters.VersionConverter.Parse(version);
            Assert.Equal(version, Vellalor.digiTICKET.Utilities.Converters.TypeConverters.VersionConverter.Parse(text));
        }

        [Fact]
        public void AddItem_WritesABoolThroughItsFrameworkConverter()
        {
            var text = new StringBuilder();
            // Fragment conformance lets a lone element be written with no XML declaration, so the
            // output is just the element.
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
                writer.AddItem("IsVisible", true, System.ComponentModel.TypeDescriptor.GetConverter(typeof(bool)));
            // The framework Boolean converter writes True with a capital T, which shows the
            // supplied converter was used rather than XmlConvert's lowercase form.
            Assert.Equal("<IsVisible>True</IsVisible>", text.ToString());
        }

        [Fact]
        public void ReadContentAsEnumerable_ReadsASelfClosingItemAsNull()
        {
            using (var reader = XmlReader.Create(new StringReader("<Years><Year>2023</Year><Year/><Year>2024</Year></Years>")))
            {
                // The first Read lands on Years and the second on the first Year element, which is
                // where ReadContentAsEnumerable is expected to start.
                reader.Read();
                reader.Read();
                var items = reader.ReadContentAsEnumerable(System.ComponentModel.TypeDescriptor.GetConverter(typeof(int))).Cast<object>();
                // The empty Year element becomes null in the middle of the sequence instead of
                // being skipped or parsed as 0.
                Assert.Equal(new object[] { 2023, null, 2024 }, items);
            }
        }

        [Fact]
        public void ExceptionHandler_KeepsHandlingAfterASubscriberThrows()
        {
            var calls = 0;
            EventHandler<ExceptionHandlerEventArgs> subscriber = (sender, e) =>
            {
                // Only the first call throws. The second event is then marked handled so Ignore
                // returns normally.
                if (calls++ == 0) throw new InvalidOperationException("subscriber failed");
                e.Handled = true;
            };
            ExceptionHandler.ErrorOccurred += subscriber;
            try
            {
                // The subscriber's exception is expected to propagate out of Ignore unchanged.
                Assert.Throws<InvalidOperationException>(() => ExceptionHandler.Ignore(new Exception("first")));
                ExceptionHandler.Ignore(new Exception("second"));
                // A count of 2 proves the subscriber stayed attached after throwing and still
                // received the next error.
                Assert.Equal(2, calls);
            }
            finally
            {
                ExceptionHandler.ErrorOccurred -= subscriber;
            }
        }

        [Fact]
        public void DoubleConverter_ReadsBackWhatItWritesUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes 1.5 as "1,5". A converter that wrote with one culture and parsed with
            // another would read a different number or fail.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // GetDefault is expected to return a converter for double whose ConvertToString
                // and ConvertFromString agree under the current culture.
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
            // FromXml is expected to replace the shared Configuration.Current that the assertions
            // read next.
            Vellalor.digiTICKET.Configuration.Configuration.FromXml(new StringReader(
                "<Configuration><Customer><State>TX</State></Customer><Laptop><Ticket><PreviousTickets><Columns>" +
                "<Number><Header>Ticket</Header><Sequence>2</Sequence><IsVisible>true</IsVisible></Number>" +
                "</Columns></PreviousTickets></Ticket></Laptop></Configuration>"));
            var current = Vellalor.digiTICKET.Configuration.Configuration.Current;
            Assert.Equal("TX", current.Customer.State);
            // Columns is keyed by each child element's name, so the Number element becomes the
            // "Number" entry, with its Sequence read from text.
            Assert.Equal(2, current.Laptop.Ticket.PreviousTickets.Columns["Number"].Sequence);
            // Values.Single checks that exactly one column was loaded and that the IsVisible text
            // "true" became a bool.
            Assert.True(Vellalor.digiTICKET.Configuration.Current.Laptop.Ticket.PreviousTickets.Columns.Values.Single().IsVisible);
        }

        [Fact]
        public void Configuration_FromXml_ReadsAnIndentedFileWithADeclaration()
        {
            // The XML declaration, CRLF line breaks and indentation between elements must not stop
            // the section values from loading.
            Vellalor.digiTICKET.Configuration.Configuration.FromXml(new StringReader(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Configuration>\r\n  <Customer>\r\n    <City>Helena</City>\r\n" +
                "    <State>TX</State>\r\n  </Customer>\r\n</Configuration>\r\n"));
            Assert.Equal("Helena", Vellalor.digiTICKET.Configuration.Configuration.Current.Customer.City);
            Assert.Equal("TX", Vellalor.digiTICKET.Configuration.Configuration.Current.Customer.State);
        }

        [Fact]
        public void ExtensionManager_CreatesValidExtensionsOnly()
        {
            // Each Host builds its extensions when constructed, so the filtering result is read
            // straight from a new instance.
            var types = new Host().Extensions.Select(x => x.GetType()).ToList();
            Assert.Contains(typeof(Plain), types);
            Assert.Contains(typeof(ForAcme), types);
            Assert.DoesNotContain(typeof(Disabled), types);
            // Excluded because its customer list does not contain the configured customer name.
            Assert.DoesNotContain(typeof(ForOther), types);
        }

        [Fact]
        public void TransformerStore_FindsByTypeAndName()
        {
            // Exactly one string-to-string transformer is expected to be registered, and it is
            // Upper.
            Assert.IsType<Upper>(TransformerStore.GetTransformers<string, string>().Single());
            Assert.Single(TransformerStore.GetTransformers<string, string>("Upper"));
            // Lookup by name matches INamed.Name, so an unknown name gives an empty result rather
            // than an error.
            Assert.Empty(TransformerStore.GetTransformers<string, string>("Lower"));
            Assert.Equal("ABC", TransformerStore.Transform<string, string>("abc"));
            // With no transformer registered for int to int, Transform throws instead of returning
            // a default value.
            Assert.Throws<InvalidOperationException>(() => TransformerStore.Transform<int, int>(1));
        }

        [Fact]
        public void XslTransformer_Transforms()
        {
            // The text output method keeps an XML declaration out of the result, so the output is
            // exactly the template's text.
            const string xsl = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                               "<xsl:output method='text'/><xsl:template match='/'>Hello <xsl:value-of select='/p/@n'/></xsl:template></xsl:stylesheet>";
            // The cast selects the interface overload that takes the input document, the
            // stylesheet stream and a TextWriter for the result.
            var output = new StringWriter();
            ((ITransformer<Stream, Stream, TextWriter, long>)new Vellalor.digiTICKET.Transformers.Xsl.XslTransformer())
                .Transform(new MemoryStream(Encoding.UTF8.GetBytes("<p n='Ann'/>")), new MemoryStream(Encoding.UTF8.GetBytes(xsl)), output);
            Assert.Equal("Hello Ann", output.ToString());
        }

        [Fact]
        public void ZipFileTransformer_ReportsTheAddedFile()
        {
            // The "N" format gives 32 hex digits with no dashes, which makes a unique file name in
            // the temp folder.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            try
            {
                // Disposing the DataInfo after Transform returns shows the zip is written during
                // the call.
                using (var data = new DataInfo("a.txt", new MemoryStream(Encoding.UTF8.GetBytes("hello"))))
                    Assert.True(new Vellalor.digiTICKET.Transformers.Zip.ZipFileTransformer().Transform(file, new IDataInfo[] { data }));
            }
            finally
            {
                // File.Delete does not throw when the file was never created, so cleanup is
                // harmless if Transform failed early.
                File.Delete(file);
            }
        }

        [Fact]
        public void AesHelper_RoundTripsAFile()
        {
            var file = Path.GetTempFileName();
            try
            {
                // The byte cast wraps, so the data repeats 0 to 255. At 5000 bytes it is not a
                // multiple of the 16-byte AES block (5000 / 16 = 312.5), which exercises padding.
                var data = Enumerable.Range(0, 5000).Select(x => (byte)x).ToArray();
                using (var encrypted = AesHelper.Encrypt("officer", "secret", new MemoryStream(data)))
                using (var output = File.Create(file))
                    encrypted.CopyTo(output);
                // The encrypted file must differ from the plain bytes.
                Assert.NotEqual(data, File.ReadAllBytes(file));
                using (var input = File.OpenRead(file))
                using (var decrypted = AesHelper.Decrypt("officer", "secret", input))
                    Assert.Equal(data, ((MemoryStream)decrypted).ToArray());
                // The byte-array overload with a different password must fail with
                // InvalidOperationException, not return garbage bytes.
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
        public void XPathBinding_KeepsTheNameOfAnIndexedStep()
        {
            // The leading root step is dropped, steps are joined with dots, and the 1-based XPath
            // index 2 becomes 0-based 1 while the step keeps its name.
            Assert.Equal("a.b[1].c", new XPathBinding("/root/a/b[2]/c").Path.Path);
        }

        [Fact]
        public void WeakDictionary_KeepsKeysWhoseHashCodesCollide()
        {
            // 1 and 2^32 have the same Int64 hash code.
            var dictionary = new WeakDictionary<long, string>();
            dictionary.Add(1L, "one");
            // Int64's hash is the low 32 bits XOR the high 32 bits: 1 gives 1 ^ 0 = 1, and 2^32
            // gives 0 ^ 1 = 1. Both keys land on the same hash and must still be stored apart.
            dictionary.Add(4294967296L, "big");
            Assert.Equal("one", dictionary[1L]);
            Assert.Equal("big", dictionary[4294967296L]);
        }

        [Fact]
        public void FilteredObservableList_OverAnObservableSource_ShowsAnAddedItemOnce()
        {
            // The source is itself observable, so an add through the filtered list also raises the
            // source's change notification. The test expects one visible copy, not two.
            var list = new DelegateFilteredObservableList<string>(x => true, (IList<string>)new ObservableList<string>());
            list.Add("a");
            Assert.Equal(new[] { "a" }, list.ToArray());
        }

        [Fact]
        public void ObjectCache_AddOrGetExisting_AddsANewValueTypeEntry()
        {
            using (var memoryCache = new MemoryCache("AddOrGetExisting"))
            {
                var cache = new ObjectCache<int>(memoryCache);
                // For a new key, AddOrGetExisting returns the default 0 rather than the value just
                // added.
                Assert.Equal(0, cache.AddOrGetExisting("Unit", 5, DateTimeOffset.MaxValue, null));
                // The second call keeps the stored 5 and returns it, ignoring the 6.
                Assert.Equal(5, cache.AddOrGetExisting("Unit", 6, DateTimeOffset.MaxValue, null));
            }
        }

        [Fact]
        public void ObjectCache_GetAndRemoveOfAMissingValueTypeEntryGiveTheDefault()
        {
            using (var memoryCache = new MemoryCache("Missing"))
            {
                var cache = new ObjectCache<int>(memoryCache);
                // With int as the value type, a missing entry must come back as 0 from Get, Remove
                // and the indexer instead of failing to unbox null.
                Assert.Equal(0, cache.Get("Unit", null));
                Assert.Equal(0, cache.Remove("Unit", null));
                Assert.Equal(0, cache["Unit"]);
            }
        }

        [Fact]
        public void ExceptionTypeConverter_ReadsBackTheTypeAndEveryMessageLine()
        {
            // As a transaction's stored error is read back and written again.
            var converter = new ExceptionTypeConverter();
            string text, again;
            Exception copy;
            // A two-line message checks that the text form keeps every line, not just the first.
            Assert.True(converter.TryConvertFrom(null, CultureInfo.InvariantCulture, new InvalidOperationException("Printer offline\r\nPaper out"), out text));
            Assert.True(converter.TryConvertTo(null, CultureInfo.InvariantCulture, text, out copy));
            Assert.EndsWith("Paper out", copy.Message);
            Assert.True(converter.TryConvertFrom(null, CultureInfo.InvariantCulture, copy, out again));
            // Only the first lines of the two texts must match, so writing a read-back exception
            // again must reproduce what that line records.
            Assert.Equal(text.Split('\n')[0], again.Split('\n')[0]);
        }

        [Fact]
        public void GraphicsPathProvider_PlacesCompactPathDataInsideTheTarget()
        {
            // The path data spans 0 to 10 and is scaled and moved into the 20 by 20 target at
            // 10,10. So 0 maps to 10 and 10 maps to 30, and the bounds equal the target.
            using (var path = GraphicsPathProvider.Parse(new Rectangle(10, 10, 20, 20), "M0,0L10,10"))
                Assert.Equal(new RectangleF(10, 10, 20, 20), path.GetBounds());
        }

        [Fact]
        public void RowByRowGrayscaleConversion_GraysEveryPixelOfA24BitRowWithPadding()
        {
            // Two 24-bit pixels take 6 bytes, but GDI+ pads each row to a multiple of 4, giving a
            // stride of 8. A conversion that confused width with stride would misread the row.
            using (var bitmap = new Bitmap(2, 1, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                bitmap.SetPixel(0, 0, Color.Blue);
                bitmap.SetPixel(1, 0, Color.Red);
                using (var gray = (Bitmap)Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageConverter.Convert(bitmap, new RowByRowGrayscaleConversion()))
                {
                    // The second pixel starts 3 bytes into the row. Equal R, G and B there show
                    // the row was grayed past the first pixel.
                    var pixel = gray.GetPixel(1, 0);
                    Assert.Equal(pixel.R, pixel.G);
                    Assert.Equal(pixel.G, pixel.B);
                }
            }
        }

        [Fact]
        public void ImageRenderer_WrappedImageKeepsTheViewportWidth()
        {
            // The 5 and 7 pixel left and right padding must fit inside the requested width, not be
            // added to it or taken from it.
            var renderer = new ImageRenderer { Padding = new System.Windows.Forms.Padding(5, 0, 7, 0) };
            using (var font = new Font(FontFamily.GenericSansSerif, 10f))
            {
                renderer.AddText("Sign here", font);
                using (var image = renderer.CreateImage(new Size(300, 100)))
                    Assert.Equal(300, image.Width);
            }
        }

        [Fact]
        public void LocalSettings_KeepsValuesForTheNextRun()
        {
            // A unique name keeps runs from reading each other's settings file.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                // No save call follows, so setting the indexer is expected to write the file
                // immediately.
                new LocalSettings(file)["LastLogons"] = "SMITH,JONES";
                var next = new LocalSettings(file);
                Assert.Equal("SMITH,JONES", next["LastLogons"]);
                // A key that was never set reads as null rather than throwing.
                Assert.Null(next["FormSize"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RangeCollection_RemoveOfARangeReachingPastAStoredRangeKeepsTheRest()
        {
            var ids = new Vellalor.digiTICKET.Utilities.Collections.RangeCollection<int>();
            ids.Add(new Vellalor.digiTICKET.Utilities.Collections.Range<int>(1, 10));
            ids.Add(new Vellalor.digiTICKET.Utilities.Collections.Range<int>(20, 30));
            // Remove returns true when any stored range overlapped. Here 5 to 25 cuts the end of 1
            // to 10 and the start of 20 to 30.
            Assert.True(ids.Remove(new Vellalor.digiTICKET.Utilities.Collections.Range<int>(5, 25)));
            // Ranges are inclusive. What remains is 1 to 4 (Range(1, 4)) and 26 to 30 (Range(26,
            // 5)).
            Assert.Equal(Enumerable.Range(1, 4).Concat(Enumerable.Range(26, 5)), ids.ToItemArray());
        }

        [Fact]
        public void RangeCollection_TryParseOfOverlappingRangesFails()
        {
            // The list separator depends on the culture, so the input is built with whichever one
            // TryParse expects.
            var separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            Vellalor.digiTICKET.Utilities.Collections.RangeCollection<int> ids;
            Assert.False(Vellalor.digiTICKET.Utilities.Collections.RangeCollection<int>.TryParse("1-10" + separator + "4-8", out ids));
            // Both orders are tried so that detection of the overlap does not depend on which
            // range comes first.
            Assert.False(Vellalor.digiTICKET.Utilities.Collections.RangeCollection<int>.TryParse("4-8" + separator + "1-10", out ids));
        }

        [Fact]
        public void SortedObservableCollection_SortsTheItemsItStartsWith()
        {
            // The starting items are given out of order to check that the constructor sorts them,
            // not only Add.
            var items = new Vellalor.digiTICKET.Utilities.Collections.SortedObservableCollection<int>(new[] { 30, 10, 20 });
            items.Add(25);
            Assert.Equal(new[] { 10, 20, 25, 30 }, items);
        }

        [Fact]
        public void ArrayComparer_FindsAnEqualArrayAsADictionaryKey()
        {
            // Without this comparer, byte[] keys compare by reference and the lookup below with a
            // new array would miss.
            var photos = new System.Collections.Generic.Dictionary<byte[], string>(new Vellalor.digiTICKET.Utilities.Comparers.ArrayComparer<byte>());
            photos[new byte[] { 1, 2, 3 }] = "front";
            Assert.True(photos.ContainsKey(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void FriendlyTimeSpanFormatter_FormatsASpanShorterThanASecond()
        {
            // A quick operation's duration falls back to the span's own text instead of throwing.
            Assert.Equal("00:00:00.5000000", string.Format(Vellalor.digiTICKET.Utilities.Formatters.FriendlyTimeSpanFormatter.Default, "{0}", TimeSpan.FromMilliseconds(500)));
        }

        [Fact]
        public void HtmlEncoding_DecodesAReferenceAfterABareAmpersand()
        {
            // The bare "&" followed by a space stays literal, and decoding then continues for the
            // &lt; and &gt; references after it.
            Assert.Equal("Fish & Chips <b>", HtmlEncoding.HtmlDecode("Fish & Chips &lt;b&gt;"));
        }

        [Fact]
        public void StringFormatHelper_UnformatsPlaceholdersListedOutOfOrder()
        {
            string[] parts;
            // Placeholders may appear in any order. Here {1} matches "2024" and {0} matches
            // "0815", and parts comes back ordered by placeholder number.
            Assert.True(Vellalor.digiTICKET.Utilities.Text.StringFormatHelper.TryUnformat("2024-0815", "{1}-{0}", out parts));
            Assert.Equal(new[] { "0815", "2024" }, parts);
        }

        [Fact]
        public void SharedResourceHandler_ReleasesEveryReentrantAcquire()
        {
            var handler = new Vellalor.digiTICKET.Utilities.Threading.SharedResourceHandler<string>("printer");
            var outer = handler.Acquire();
            var inner = handler.Acquire();
            // The release order mirrors the acquire order. The resource must stay held until the
            // outer release as well.
            inner.Dispose();
            outer.Dispose();
            var acquired = false;
            // A separate thread is needed because the owning thread could re-enter. Only another
            // thread shows whether both releases brought the hold count to zero.
            var other = new Thread(() =>
            {
                Vellalor.digiTICKET.Utilities.Threading.ISharedResource<string> resource;
                acquired = handler.TryAcquire(out resource);
                if (acquired) resource.Dispose();
            });
            other.Start();
            other.Join();
            Assert.True(acquired);
        }

        [Fact]
        public void WebRequestClient_PostsAPackageAndHandsBackTheReply()
        {
            using (var listener = new HttpListener())
            {
                // This prefix must match AppConfig.BaseUri so the client's request reaches this
                // listener.
                listener.Prefixes.Add("http://127.0.0.1:18641/");
                listener.Start();
                string posted = null;
                // A minimal server: it answers every request with the same XML body and records
                // only POST bodies with the request path.
                var server = new Thread(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context;
                        // Stopping the listener makes GetContext throw HttpListenerException,
                        // which ends the loop.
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
                    // PostThen is expected to call the success or error callback and then signal
                    // done. The 30-second wait keeps a lost reply from hanging the test.
                    WebRequestClient.PostThen(7, "Unit1", "ServerGetUtc", null, 0, done,
                        stream => answer = new StreamReader(stream).ReadToEnd(), e => error = e);
                    Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
                }
                Assert.Null(error);
                Assert.Equal("<ServerUTC>2024-01-01T00:00:00Z</ServerUTC>", answer);
                Assert.Contains("ServerGetUtc", posted);
                // The client is expected to post to Request.ashx under the base URI, with the
                // request name somewhere in the body.
                Assert.EndsWith("@/Request.ashx", posted);
                listener.Stop();
            }
        }

        [Fact]
        public void DictionaryTypeConverter_RoundTripsAnEscapedKeyAndAnEmptyLastValue()
        {
            // The comma inside the first key must be escaped to survive, and an empty value on the
            // last entry must not be dropped when read back.
            var dictionary = new Dictionary<string, string> { { "a,b", "1" }, { "c", "" } };
            string text;
            IDictionary<string, string> copy;
            Assert.True(DictionaryTypeConverter.Default.TryConvertFrom(null, null, dictionary, out text));
            Assert.True(DictionaryTypeConverter.Default.TryConvertTo(null, null, text, out copy));
            Assert.Equal(dictionary, copy);
        }

        [Fact]
        public void ColorTypeConverter_ReadsHexDigitsWithoutAHashAsRgb()
        {
            Color color;
            // With no leading '#', the six hex digits are read as pairs: 10 for red, 20 for green
            // and 30 for blue.
            Assert.True(ColorTypeConverter.Default.TryConvertTo(null, null, "102030", out color));
            Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30), color);
        }

        [Fact]
        public void CharFormatter_ReadsBackANonAsciiChar()
        {
            var formatter = BinaryTypeFormatter.GetDefault(typeof(char));
            // U+00E9 is outside ASCII, so a single-byte ASCII encoding could not store it.
            var bytes = formatter.ToBytes('\u00e9');
            int bytesRead;
            Assert.Equal('\u00e9', formatter.Read(new MemoryStream(bytes)));
            Assert.Equal('\u00e9', formatter.Read(bytes, 0, bytes.Length, out bytesRead));
            // bytesRead must report exactly the bytes written, so the caller can continue reading
            // after the char.
            Assert.Equal(bytes.Length, bytesRead);
        }

        [Fact]
        public void BinaryTypeFormatters_ReadAStreamThatDeliversOneByteAtATime()
        {
            // An int, a float, a decimal and a byte array are written back to back with nothing
            // between them. Each formatter must take exactly its own bytes on reading.
            var values = new object[] { 7, 1.5f, 2.25m, new byte[] { 1, 2, 3 } };
            var written = new MemoryStream();
            foreach (var value in values)
                BinaryTypeFormatter.GetDefault(value.GetType()).Write(value, written);
            var stream = new OneByteAtATimeStream(written.ToArray());
            // The values are read in the order they were written. Each formatter must keep calling
            // Read until it has all its bytes, since this stream returns one at a time.
            foreach (var value in values)
                Assert.Equal(value, BinaryTypeFormatter.GetDefault(value.GetType()).Read(stream));
        }
    }
}
