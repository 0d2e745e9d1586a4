/*
 * Reads operator capture information from XML by extending the person collection. It reads
 * "Class", "Restrictions" and "Endorsements" elements as JurisdictionCodesCaptureInfos children
 * kept in its own list, and hands every other element to PersonCaptureInfos. ChildObjectProperties
 * then exposes the person-level children followed by these operator-level ones. ObjectType ties
 * the collection to DecodedOperator.
 */
namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects.CaptureInfos
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using Vellalor.digiTICKET.Utilities.Xml;

    public class OperatorCaptureInfos : PersonCaptureInfos
    {
        /// <summary>
        /// This list is the class's own and is separate from the base class's private list of the
        /// same name, so each level keeps only the children it parsed.
        /// </summary>
        public OperatorCaptureInfos(string path)
            : base(path)
        {
            m_childObjectProperties = new List<CaptureInfoCollection>();
        }

        /// <summary>
        /// The default path is "Operator"; the other constructor lets a caller set a different
        /// path.
        /// </summary>
        public OperatorCaptureInfos()
            : this(@"Operator")
        { }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch(reader.Name)
            {
                case CLASS:
                    // The element name is taken before ReadContentAs reads the content and is then
                    // set as the child's Path. For example, a "Restrictions" element yields a
                    // child whose Path is "Restrictions".
                    var classCaptureInfosPath = reader.Name;
                    var classCaptureInfos = reader.ReadContentAs<JurisdictionCodesCaptureInfos>();
                     classCaptureInfos.Path = classCaptureInfosPath;
                    m_childObjectProperties.Add(classCaptureInfos);
                    break;
                case RESTRICTIONS:
                    var restrictionsCaptureInfosPath = reader.Name;
                    var restrictionsCaptureInfos = reader.ReadContentAs<JurisdictionCodesCaptureInfos>();
                    restrictionsCaptureInfos.Path = restrictionsCaptureInfosPath;
                    m_childObjectProperties.Add(restrictionsCaptureInfos);
                    break;
                case ENDORSEMENTS:
                    var endorsementsCaptureInfosPath = reader.Name;
                    var endorsementsCaptureInfos = reader.ReadContentAs<JurisdictionCodesCaptureInfos>();
                    endorsementsCaptureInfos.Path = endorsementsCaptureInfosPath;
                    m_childObjectProperties.Add(endorsementsCaptureInfos);
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override IEnumerable<CaptureInfoCollection> ChildObjectProperties
        {
            get
            {
                // The base children come first and this class's children follow, each group in the
                // order its elements appeared in the XML.
                return base.ChildObjectProperties.Concat(m_childObjectProperties);
            }
        }

        private static String[] _PropertyNames =
                { 
                    "Person", "ExpirationDate", "IdNumber", "IdType", "Issuer", "Endorsements", "Restrictions", "Class", "JurisdictionVersion"
                };

        private const string CLASS = "Class";
        private const string RESTRICTIONS = "Restrictions";
        private const string ENDORSEMENTS = "Endorsements";

        /// <summary>
        /// Filled only by SetValueFromXml. A repeated element adds a second child with the same
        /// Path.
        /// </summary>
        private readonly List<CaptureInfoCollection> m_childObjectProperties;
        
        public override System.Type ObjectType
        {
            get { return typeof(DecodedOperator); }
        }

    }
}
