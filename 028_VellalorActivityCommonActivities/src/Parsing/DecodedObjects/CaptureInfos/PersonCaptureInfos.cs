/*
 * Reads person capture information from XML. "Name", "Address", "Height" and "Weight" elements are
 * read into their own capture-info collection types and kept as child collections, each with Path
 * set to its element name. Every other element goes to CaptureInfoCollection.
 * ChildObjectProperties exposes those children, and OperatorCaptureInfos extends the class with
 * further child elements. ObjectType ties the collection to DecodedPerson.
 */
namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects.CaptureInfos
{
    using System;
    using System.Xml;
    using Vellalor.digiTICKET.Utilities.Xml;
    using System.Collections.Generic;

    public class PersonCaptureInfos : CaptureInfoCollection
    {
        public PersonCaptureInfos(string path)
            : base(path)
        {
            // Created in the constructor so that SetValueFromXml can add to it while the XML is
            // read.
            m_childObjectProperties = new List<CaptureInfoCollection>();
        }

        public PersonCaptureInfos()
            : this(@"Person")
        { }

        /// <summary>
        /// Element names are compared case-sensitively, so only the four exact names create child
        /// collections. Any other element, such as "Age" or "Gender", goes to the base class.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case NAME:
                    // The element name is saved before ReadContentAs reads the content and becomes
                    // the child's Path. For example, an "Address" element gives an
                    // AddressCaptureInfos with Path "Address".
                    var nameCaptureInfosPath = reader.Name;
                    var nameCaptureInfos = reader.ReadContentAs<NameCaptureInfos>();
                    nameCaptureInfos.Path = nameCaptureInfosPath;
                    m_childObjectProperties.Add(nameCaptureInfos);
                    break;
                case ADDRESS:
                    var addressCaptureInfosPath = reader.Name;
                    var addressCaptureInfos = reader.ReadContentAs<AddressCaptureInfos>();
                    addressCaptureInfos.Path = addressCaptureInfosPath;
                    m_childObjectProperties.Add(addressCaptureInfos);
                    break;
                case HEIGHT:
                    var heightCaptureInfosPath = reader.Name;
                    var heightCaptureInfos = reader.ReadContentAs<HeightCaptureInfos>();
                    heightCaptureInfos.Path = heightCaptureInfosPath;
                    m_childObjectProperties.Add(heightCaptureInfos);
                    break;
                case WEIGHT:
                    var weightCaptureInfosPath = reader.Name;
                    var weightCaptureInfos = reader.ReadContentAs<WeightCaptureInfos>();
                    weightCaptureInfos.Path = weightCaptureInfosPath;
                    m_childObjectProperties.Add(weightCaptureInfos);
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
                // Returns only the children parsed at this level. The base class's
                // ChildObjectProperties is not included here, unlike in OperatorCaptureInfos.
                return m_childObjectProperties;
            }
        }

        private static String[] _PropertyNames =
                { 
                    "Name", "Address", "Age", "Birthdate", "Ssn", "EyeColor", "Gender", "HairColor", "Race", "Height", "Weight"
                };

        private const string NAME = "Name";
        private const string ADDRESS = "Address";
        private const string HEIGHT = "Height";
        private const string WEIGHT = "Weight";

        /// <summary>
        /// Children are added in the order their elements appear in the XML, and a repeated element
        /// adds another entry.
        /// </summary>
        private readonly List<CaptureInfoCollection> m_childObjectProperties;

        public override System.Type ObjectType
        {
            get { return typeof(DecodedPerson); }
        }

    }
}
