using System.Collections.Generic;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Scanning
{
    /// <summary>
    /// Scan data arrives as an enumerable because one scan can decode to several objects.
    /// </summary>
    public interface IScanProcessor
    {
        /// <summary>
        /// Processes a scan based on the type of barcode scanned and
        /// displays the report data for that scan if the user's operation 
        /// points to the module's report.
        /// </summary>
        /// <returns><c>false</c> if the scan is not able to be processed at this time</returns>
        bool TryProcessScan(
            [NotNull] IEnumerable<IDecodedObject> decodedObjects);
    }
}
