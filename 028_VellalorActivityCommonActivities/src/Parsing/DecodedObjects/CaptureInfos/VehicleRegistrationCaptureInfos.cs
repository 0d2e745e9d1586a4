/*
 * Capture settings for a registered vehicle that build a DecodedRegisteredVehicle. They extend the
 * vehicle capture settings with nested person settings for each Owner element. While the XML is
 * read, every Owner element becomes its own PersonCaptureInfos child. Any other element is handled
 * by the base class. ChildObjectProperties then returns the base children followed by the
 * collected owners, so both are handled the same way downstream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects.CaptureInfos
{
    using System.IO;

    public class VehicleRegistrationCaptureInfos : VehicleCaptureInfos
    {
        #region Private Fields

        private const string OWNER = "Owner";

        private static string[] _PropertyNames = new[]
                                                     {
                                                         "Owner",
                                                         "VIN",
                                                         "RecordNumber",
                                                         "Decal",
                                                         "RegDate",
                                                         "ExpDate",
                                                         "FirstRegDate",
                                                         "RegType",
                                                         "RegState"
                                                     };

        /// <summary>
        /// Child collections found while reading XML, in document order; each Owner element adds
        /// one entry, so repeated Owner elements give repeated entries.
        /// </summary>
        private readonly List<CaptureInfoCollection> _ChildObjectProperties;

        #endregion

        #region Public Constructors

        public VehicleRegistrationCaptureInfos(string path)
            : base(path)
        {
            this._ChildObjectProperties = new List<CaptureInfoCollection>();
        }

        /// <summary>
        /// With no path given, the path defaults to "VehicleRegistration".
        /// </summary>
        public VehicleRegistrationCaptureInfos()
            : this("VehicleRegistration")
        {
        }

        #endregion

        #region Public Properties

        public override Type ObjectType
        {
            get
            {
                return typeof(DecodedRegisteredVehicle);
            }
        }

        #endregion

        #region Protected Properties

        protected override IEnumerable<CaptureInfoCollection> ChildObjectProperties
        {
            get
            {
                // Base children come first, then the owners collected here in the order they were
                // read.
                return base.ChildObjectProperties.Concat(this._ChildObjectProperties);
            }
        }

        #endregion

        #region Protected Methods

        protected override void SetValueFromXml(XmlReader reader)
        {
            string name;
            PersonCaptureInfos infos;

            var nodeName = reader.Name;

            switch (nodeName)
            {
                // Only an element named exactly "Owner" (case-sensitive) is read as nested person
                // settings.
                case OWNER:
                    // The element name is taken before the content is read, and it becomes the
                    // child's Path, so the nested settings are addressed as "Owner".
                    name = reader.Name;
                    infos = reader.ReadContentAs<PersonCaptureInfos>();
                    infos.Path = name;
                    this._ChildObjectProperties.Add(infos);
                    break;
                default:
                    // Every other element name is left to the base class's handling.
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        #endregion
    }
}
