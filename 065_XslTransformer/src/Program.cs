/*
 * Applies an XSLT stylesheet to an XML document through MSXML and writes the resulting text to a
 * file in a chosen code page. Main reads arguments of the form /name=value and loads each document
 * through Load as soon as its argument is seen. It then requires all four settings before it
 * transforms anything.
 */
using System;
using System.IO;
using System.Text;
using MSXML2;


namespace XslTransformer {

   class Program {

      private const string XSL_ARG_TAG = "/xsl";
      private const string XML_ARG_TAG = "/xml";
      private const string OUT_ARG_TAG = "/out";
      private const string CODE_PAGE_ARG_TAG = "/cp";


      static void Main(string[] args) {

         if (args != null) {

            Encoding outputEncoding = null;
            DOMDocument xslt = null;
            DOMDocument xml = null;
            FileInfo outFile = null;

            foreach (var arg in args) {

               // An unknown argument is ignored, but a known tag without '=' has no pair[1], so
               // reading the value throws.
               string[] pair = arg.Split(new char[] { '=' });

               if (string.Equals(pair[0], XSL_ARG_TAG, StringComparison.OrdinalIgnoreCase)) {
                  // Surrounding double quotes are trimmed from the path. A repeated /xsl loads
                  // again, and the last one wins.
                  xslt = Load(new FileInfo(pair[1].Trim(new char[] { '"' })));
               }
               else if (string.Equals(pair[0], XML_ARG_TAG, StringComparison.OrdinalIgnoreCase)) {
                  xml = Load(new FileInfo(pair[1].Trim(new char[] { '"' })));
               }
               else if (string.Equals(pair[0], OUT_ARG_TAG, StringComparison.OrdinalIgnoreCase)) {
                  outFile = new FileInfo(pair[1].Trim(new char[] { '"' }));
               }
               else if (string.Equals(pair[0], CODE_PAGE_ARG_TAG, StringComparison.OrdinalIgnoreCase)) {
                  // The value must be a numeric code page, such as /cp=65001 for UTF-8; text that
                  // is not a number makes int.Parse throw.
                  outputEncoding = Encoding.GetEncoding(int.Parse(pair[1].Trim(new char[] { '"' })));
               }

            }

            if (xslt == null) {
               throw new InvalidOperationException("XSLT file not specified");
            }

            if (xml == null) {
               throw new InvalidOperationException("XML file not specified");
            }

            if (outFile == null) {
               throw new InvalidOperationException("Output file not specified");
            }

            if (outputEncoding == null) {
               throw new InvalidOperationException("Code page not specified");
            }
            
            string transform = xml.transformNode(xslt);

            var output = outFile.OpenWrite();

            // OpenWrite does not truncate an existing file, so without this a shorter result would
            // leave old bytes at the end.
            output.SetLength(0);

            // Disposing the writer also closes the output stream.
            using (var writer = new StreamWriter(output, outputEncoding)) {
               writer.Write(transform);
            }

         }
      }

      private static DOMDocument Load(FileInfo file) {

         if (!file.Exists) {
            throw new InvalidOperationException(string.Format("File '{0}' does not exist", file.Name));
         }

         DOMDocument doc = new DOMDocumentClass();
         // With async off, load returns only after parsing ends, so its result shows whether the
         // load succeeded.
         doc.async = false;

         if (!doc.load(file.FullName)) {
            throw new InvalidOperationException(string.Format("Unable to load '{0}'", file.Name));
         }

         return doc;
      }


   }

}
