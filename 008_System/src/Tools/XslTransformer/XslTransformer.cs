using System.IO;
using System.Text;
#if PocketPC
using System.Windows;
using System.Windows.Forms;
#elif Smartphone
using System.Windows;
using System.Windows.Forms;
#elif WindowsCE
using System.Windows;
using System.Windows.Forms;
#else
using System.Windows;
using System.Windows.Forms;
#endif

namespace System.Tools.XslTransformer
{
    internal static class XslTransformer
    {
        private const string EXECUTABLE_NAME = "XslTransformer.exe";

        public static void Invoke(string xslFile, string xmlFile, Encoding encoding, TextWriter output)
        {
            if (xslFile == null) throw new ArgumentNullException("xslFile");
            if (!File.Exists(xslFile)) throw new ArgumentException("File does not exist", "xslFile");
            if (xmlFile == null) throw new ArgumentNullException("xmlFile");
            if (!File.Exists(xmlFile)) throw new ArgumentException("File does not exist", "xmlFile");
            if (encoding == null) throw new ArgumentNullException("encoding");
            if (output == null) throw new ArgumentNullException("output");

            var tmpFile = new FileInfo(Path.GetTempFileName());
            try
            {
                var arguments = string.Format(
                    "/xsl=\"{0}\" /xml=\"{1}\" /out=\"{2}\" /cp={3}",
                    xslFile, xmlFile, tmpFile.FullName, encoding.CodePage
                );
                EmbeddedToolHelper.Invoke(EXECUTABLE_NAME, arguments);

                tmpFile.Refresh();
                if (!tmpFile.Exists) throw new InvalidOperationException("Transformed file does not exist");

                using (var fs = tmpFile.OpenRead())
                using (var sr = new StreamReader(fs, encoding))
                {
                    if (sr.Peek() == -1) throw new InvalidOperationException("Transformed file is empty");

                    char[] buffer = new char[2048];
                    int len = 0;
                    while ((len = sr.Read(buffer, 0, buffer.Length)) > 0) output.Write(buffer, 0, len);
                }
            }
            finally
            {
                tmpFile.Refresh();
                if (tmpFile.Exists)
                {
                    tmpFile.Delete();
                }
            }
        }
    }
}
