/*
 * Version-3 US parser that reads its variant fields with the version-2 rules.
 */
using DriverLicense;

namespace MelmeVel.DLIDLib.Military
{
    public sealed class MilitaryID_TeslinUS3 : MilitaryID_TeslinUS2
    {
        // Constructor
        internal MilitaryID_TeslinUS3(DlidHeader mtext, string rawData) : base(mtext, rawData)
        {
            // Both base constructors skip reading because GetType is this class, so this call
            // reads the fields exactly once.
            base.ReadVariantFields();
        }
    }
}
