/*
 * Runs the command-line tools in process by calling their Main through reflection. Each test works
 * in a fresh temp folder, which is deleted recursively afterwards. The image tests check format
 * conversion and the refusal of a missing input, and the XSL test checks that output replaces an
 * existing file.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tools.Tests
{
    public class ToolsTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own folder; xUnit builds a new instance
        /// for each test.
        /// </summary>
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "ToolsTests" + Guid.NewGuid().ToString("N"));

        public ToolsTests()
        {
            Directory.CreateDirectory(_Folder);
        }

        public void Dispose()
        {
            Directory.Delete(_Folder, true);
        }

        private static void RunMain(Type program, params string[] args)
        {
            // Main may be public or not, so both binding flags are given.
            var main = program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            try
            {
                // The argument array is passed as Main's single parameter.
                main.Invoke(null, new object[] { args });
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets tests assert on the tool's own exception
                // type.
                throw e.InnerException;
            }
        }

        private string PathOf(string name)
        {
            return Path.Combine(_Folder, name);
        }

        [Theory]
        [InlineData("bmp", "b.bmp")]
        [InlineData("jpg", "b.jpg")]
        public void ImageWriterConvertsPng(string format, string outName)
        {
            using (var bitmap = new Bitmap(7, 5))
            {
                // One red pixel gives the image content besides its default.
                bitmap.SetPixel(1, 1, Color.Red);
                bitmap.Save(PathOf("a.png"), ImageFormat.Png);
            }

            RunMain(typeof(ImageWriter.Program), "/in=" + PathOf("a.png"), "/out=" + PathOf(outName), "/fmt=" + format);

            using (var result = new Bitmap(PathOf(outName)))
            {
                Assert.Equal(new Size(7, 5), result.Size);
                // RawFormat of the loaded file shows which encoder the tool used.
                Assert.Equal(format == "bmp" ? ImageFormat.Bmp : ImageFormat.Jpeg, result.RawFormat);
            }
        }

        [Fact]
        public void ImageWriterRefusesMissingInput()
        {
            var error = Assert.Throws<InvalidOperationException>(() =>
                RunMain(typeof(ImageWriter.Program), "/in=" + PathOf("none.png"), "/out=" + PathOf("b.bmp"), "/fmt=bmp"));
            Assert.Contains("does not exist", error.Message);
            // The refusal happens before any output file is created.
            Assert.False(File.Exists(PathOf("b.bmp")));
        }

        [Fact]
        public void XslTransformerTransformsXml()
        {
            File.WriteAllText(PathOf("t.xsl"),
                "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">" +
                "<xsl:template match=\"/\"><out>Hello <xsl:value-of select=\"d/n\"/></out></xsl:template></xsl:stylesheet>");
            File.WriteAllText(PathOf("d.xml"), "<d><n>World</n></d>");
            // The output file already holds 200 characters; the exact match below shows the tool
            // replaces it rather than leaving a longer tail.
            File.WriteAllText(PathOf("o.xml"), new string('x', 200));

            // Code page 65001 is UTF-8.
            RunMain(typeof(XslTransformer.Program), "/xsl=" + PathOf("t.xsl"), "/xml=" + PathOf("d.xml"), "/out=" + PathOf("o.xml"), "/cp=65001");

            // A UTF-8 byte order mark may lead the file, so it is trimmed before comparing.
            Assert.Equal("<out>Hello World</out>", File.ReadAllText(PathOf("o.xml")).Trim('\uFEFF'));
        }
    }
}
