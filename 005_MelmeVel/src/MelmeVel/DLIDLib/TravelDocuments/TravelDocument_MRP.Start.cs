namespace MelmeVel.DLIDLib.TravelDocuments
{
    public sealed partial class TravelDocument_MRP
    {
        /// <summary>
        /// Document code that opens a passport machine-readable zone (ICAO 9303).
        /// </summary>
        internal const string STARTS_WITH = "P<";
    }
}
