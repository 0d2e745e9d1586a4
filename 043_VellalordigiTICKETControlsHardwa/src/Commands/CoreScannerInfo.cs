/*
 * Wraps one <scanner> element from a GetScanners listing and exposes its values by name. The
 * indexer checks for an XML attribute first, then the first child element of that name, returning
 * its inner text or null. The constructor reads ScannerType case-insensitively from the type
 * attribute, falling back to ScannerType.All when that attribute is missing or unrecognized.
 */
using System;
using System.Xml;

namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands
{
    internal class CoreScannerInfo
    {
        private XmlElement _Element;

        /// <summary>The scanner type - either BAR or SNAPI.</summary>
        public ScannerType ScannerType
        {
            get;
            private set;
        }

        public string this[string key]
        {
            get
            {
                return GetAttributeValue(key) ?? GetElementValue(key);
            }
        }

        public CoreScannerInfo(XmlElement element)
        {
            _Element = element;

            ScannerType scannerType;

            if (!Enum.TryParse<ScannerType>(element.GetAttribute("type"), true, out scannerType))
            {
                scannerType = ScannerType.All;
            }

            ScannerType = scannerType;
        }

        private string GetAttributeValue(string key)
        {
            return _Element.HasAttribute(key) ? _Element.GetAttribute(key) : null;
        }

        private string GetElementValue(string key)
        {
            XmlElement element = _Element[key];

            return element != null ? element.InnerText : null;
        }
    }
}
