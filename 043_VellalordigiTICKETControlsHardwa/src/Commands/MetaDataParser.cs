/*
 * Parses XML strings returned by the CoreScanner API into typed results using the Try pattern.
 * Each method catches its own exceptions, logs them as inconsequential, and reports failure
 * through a false return and reset out values. TryParseBarcodeData extracts decoded bytes and the
 * symbology from a barcode event, and TryParseScanners turns a GetScanners listing into
 * CoreScannerInfo objects. Both load the XML with the resolver cleared, so no external resources
 * are resolved.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands
{
    internal static class MetaDataParser
    {
        private const string SAMPLE_GET_SCANNERS = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><scanners><scanner type=\"SNAPI\"><scannerID>1</scannerID><serialnumber>7114000503308   </serialnumber><GUID>9008A01BB72BA34BB519806B63701AAA</GUID><VID>1504</VID><PID>6400</PID><modelnumber>DS6707-SR20001ZZR </modelnumber><DoM>27APR07</DoM><firmware>NBRPUAM8</firmware></scanner><scanners>";

        public static bool TryParseBarcodeData(string xmlData, out SymbologyType symbology, out byte[] value)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(xmlData);

                XmlElement eventData = document.DocumentElement;

                if (eventData == null)
                {
                    throw new InvalidOperationException("Unable to locate DocumentElement");
                }

                // Only the first datalabel and the first datatype are used. GetElementsByTagName
                // searches all descendants, so their depth under the root does not matter.
                XmlNodeList dataLabelNodes = eventData.GetElementsByTagName("datalabel");

                if (dataLabelNodes.Count == 0)
                {
                    throw new InvalidOperationException("Unable to locate datalabel");
                }

                XmlNode datalabelNode = dataLabelNodes.Item(0);

                if (datalabelNode == null)
                {
                    throw new InvalidOperationException("Unable to locate data label item");
                }

                List<byte> values = new List<byte>();
                // The label text is a space-separated list of tokens; repeated spaces yield no
                // empty tokens. Each token is parsed by BinaryHexTypeConverter.Parse, and its
                // bytes are appended in order.
                string[] parts = datalabelNode.InnerText.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string valueData in parts.Where(x => !String.IsNullOrEmpty(x)))
                {
                    values.AddRange(BinaryHexTypeConverter.Parse(valueData));
                }

                // value is set before the datatype is read. If the datatype lookup or parse fails,
                // the catch resets it to null and the method returns false even though the bytes
                // were decoded.
                value = values.ToArray();

                XmlNodeList datatypeNodes = eventData.GetElementsByTagName("datatype");

                if (datatypeNodes.Count == 0)
                {
                    throw new InvalidOperationException("Unable to locate datatype");
                }

                XmlNode datatypeNode = datatypeNodes.Item(0);

                if (datatypeNode == null)
                {
                    throw new InvalidOperationException("Unable to locate data type item");
                }

                // Int32.Parse rejects non-numeric text. The number is then cast without checking
                // that SymbologyType defines it, so an unknown code still succeeds as a raw enum
                // value.
                symbology = (SymbologyType)Int32.Parse(datatypeNode.InnerText);
            }
            catch (Exception exception)
            {
                // On failure both outs are reset, with NOT_APP as the symbology. Success is judged
                // only by value being non-null.
                value = null;
                symbology = SymbologyType.NOT_APP;

                exception.Handle(ErrorImportance.Inconsequential);
            }

            return value != null;
        }

        /// <summary>Parses an array of the scanner information.</summary>
        public static bool TryParseScanners(string xmlData, out CoreScannerInfo[] scannerInformation)
        {
            scannerInformation = null;

            // Null or empty input returns false without parsing or logging.
            if (!String.IsNullOrEmpty(xmlData))
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.LoadXml(xmlData);

                    XmlElement documentElement = document.DocumentElement;

                    if (documentElement == null)
                    {
                        throw new InvalidOperationException("Unable to locate DocumentElement");
                    }

                    // The root must be named exactly scanners (case-sensitive); otherwise the
                    // whole listing is rejected.
                    if (documentElement.Name != "scanners")
                    {
                        throw new InvalidOperationException("Invalid xml");
                    }

                    List<CoreScannerInfo> results = new List<CoreScannerInfo>();

                    // Each scanner element at any depth becomes a CoreScannerInfo in document
                    // order. A root with none yields an empty array and true.
                    foreach (XmlElement element in documentElement.GetElementsByTagName("scanner"))
                    {
                        results.Add(new CoreScannerInfo(element));
                    }

                    scannerInformation = results.ToArray();
                }
                catch (Exception exception)
                {
                    scannerInformation = null;

                    exception.Handle(ErrorImportance.Inconsequential);
                }
            }

            bool success = scannerInformation != null;

            return success;
        }
    }
}
