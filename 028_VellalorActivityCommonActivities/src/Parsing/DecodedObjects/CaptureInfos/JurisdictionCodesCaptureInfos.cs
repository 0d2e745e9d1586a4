/*
 * Describes how captured jurisdiction code data maps onto DecodedJurisdictionCodes: it reports
 * that object type, returns null for its child collections, and uses the path "JurisdictionCodes"
 * when constructed without one.
 */
using Vellalor.digiTICKET.Data.RemoteData.ReferenceData;

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects.CaptureInfos
{
    public class JurisdictionCodesCaptureInfos : CaptureInfoCollection
    {
        private static string[] _PropertyNames = { "Codes", "Description" };

        protected override System.Collections.Generic.IEnumerable<CaptureInfoCollection> ChildObjectProperties
        {
            get
            {
                return null;
            }
        }

        public override System.Type ObjectType
        {
            get
            {
                return typeof(DecodedJurisdictionCodes);
            }
        }

        public JurisdictionCodesCaptureInfos(string path)
            : base(path)
        { }

        public JurisdictionCodesCaptureInfos()
            : this("JurisdictionCodes")
        { }
    }
}
