/*
 * Splits PDFs into one file per page. For each comma-separated citation number it opens
 * "<number>.pdf" under InputPath and writes every page to its own file, named through OutputFormat
 * or a fallback pattern. It can then delete the source. The i-th location code is paired with the
 * i-th citation, and Sections gives one name per page. Every input and output path passes through
 * ResolveInsideDirectory, so all files stay under the PDF directory.
 */
using System;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using iTextSharp.text;
using Vellalor.Activity;
using Vellalor.Activity.Instantiables;
using Vellalor.Activity.Utils.Extensions;

namespace Vellalor.Activity.Exporting.IXVEVIO.ELBEFEN.Activities
{
    public class PdfChoppingMultiple : Vellalor.Activity.Instantiables.Activity
    {
        const bool DEFAULT_KEEP_ORIGINAL = false;

        const string INPUT_CITATION_NUMBER = "CitationNumber";
        const string INPUT_LOCATION_CODE = "LocationCode"; // provide the value using to modify in OutputFormat

        public string InputPath { get; set; }
        public bool KeepOriginal { get; set; }
        public string OutputFormat { get; set; }
        public string Sections { get; set; }

        public PdfChoppingMultiple()
        {
            KeepOriginal = DEFAULT_KEEP_ORIGINAL;
        }

        /// <summary>
        /// Resolves fileName against directory, using the current directory when it is empty, and
        /// throws unless the result lies under it, ignoring case; e.g. "../x.pdf" from "out"
        /// throws, and the trailing separator on the prefix stops a sibling like "out2" matching
        /// "out".
        /// </summary>
        private static string ResolveInsideDirectory(string directory, string fileName)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);
            string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("File path is outside the PDF directory: " + fileName);
            }
            return fullPath;
        }

        protected override void OnInvoke()
        {
            // get the local file from ELBEFEN
            if (!this.TryGetSourceValue(INPUT_CITATION_NUMBER, out string citationNumber))
            {
                throw new Exception("File Is Empty");
            }

            if (!this.TryGetSourceValue(INPUT_LOCATION_CODE, out string locationCode))
            {
                throw new Exception("No filenames were set for the PDF Chopper");
            }



            // Splits are not trimmed, so "1, 2" yields " 2"; Sections must be set, since it is
            // split before InputPath is checked, and locCode needs an entry for each citation.
            var inputs = citationNumber.Split(',');
            var locCode = locationCode.Split(',');
            var sections = Sections.Split(',');

            // resolve the input path
            if (InputPath == null)
            {
                throw new Exception("Could not obtain PDF directory path");
            }

            // Citations are handled in order, and an exception stops the rest, leaving pages
            // already written on disk.
            for (int i = 0; i < inputs.Length; i++)
            {



            // get the input path for each file
            string inputFile = ResolveInsideDirectory(InputPath.FixPathSeperators(), inputs[i] + ".pdf");

            // chop the file
            PdfReader inputReader = new PdfReader(inputFile);

          
            try
            {
                for (int pageCount = 1; pageCount <= inputReader.NumberOfPages; pageCount++)
                {
                    // generate the output filename
                    // if there are any more pages left than provided headers, starting at last page set new citation
                    string outputFileName = sections.Length < pageCount ? $"{inputs[i]}_{sections.Last()}_{pageCount}.pdf" : string.Format(OutputFormat, inputs[i], locCode[i], sections[pageCount - 1]);
                    string outputFilePath = ResolveInsideDirectory(InputPath.FixPathSeperators(), outputFileName);

                    // set up writing
                    Document doc = new Document();
                    // FileMode.Create overwrites any existing file of that name, so repeated
                    // section names reuse one output path.
                    PdfCopy writer = new PdfCopy(doc, new FileStream(outputFilePath, FileMode.Create));

                    doc.Open();
                    writer.AddPage(writer.GetImportedPage(inputReader, pageCount));
                    doc.Close();
                }

            }
            finally
            {
                // clean up handles
                inputReader.Close();
            }

            // Reached only after every page is written and the reader closed, so a failure above
            // keeps the source file.
            if (!KeepOriginal)
            {
                File.Delete(inputFile);
            }
            }
        }
    }
}
