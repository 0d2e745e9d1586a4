/*
 * Holds one export result as deserialized from the web API, with the payload kept as Base64 text.
 */
using System;
using System.IO;
using System.Web.Script.Serialization;
using Vellalor.Activity.Utils;

namespace Vellalor.Activity.Common.digiTICKET.Activities.Exporting.Types
{
    public class AutoExportDataLite
    {
        public string Base64Content { get; set; }

        /// <summary>
        /// Decodes Base64Content again on every read and returns a new stream at position zero. A
        /// null value throws an ArgumentNullException, and malformed text throws a FormatException.
        /// </summary>
        public MemoryStream Content
        {
            get
            {
                var byteArray = Convert.FromBase64String(Base64Content);
                return new MemoryStream(byteArray);
            }
        }
        public string Name { get; set; }
        public string XmlKey { get; set; }
    }
}
