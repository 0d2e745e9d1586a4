/*
 * Defines a flow whose one own setting, ContainingDirectory, round-trips through XML. WriteXml
 * emits it before the base settings, and SetValueFromXml picks it up by element name and hands
 * other elements to the base. The flow adds the output data repository to the base targets,
 * reports no source repositories and passes TimeSpan.MaxValue to the base constructor.
 */
using System;
using System.Linq;
using System.Xml;
using Vellalor.Activity.ActivityFlows;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.Activity.Common.ActivityFlows
{
    public class BatchFileProcessFlowDef : ActivityFlowDef
    {
        internal const string CONTAINING_DIRECTORY = "ContainingDirectory";

        private string _containingDirectory;

        public string ContainingDirectory
        {
            get { return _containingDirectory; }
            set { _containingDirectory = value; }
        }

        protected override string[] RepositoryTargetNames
        {
            get
            {
                return base.RepositoryTargetNames
                    .Concat(new[]
                    {
                        RepositoryNames.OutputData
                    })
                    .ToArray();
            }
        }

        protected override string[] RepositorySourceNames
        {
            get
            {
                // This returns null rather than an empty array, so callers get no source list at
                // all.
                return null;
            }
        }

        public BatchFileProcessFlowDef()
            : base(TimeSpan.MaxValue)
        {
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // This is written ahead of the base settings. Reading matches on the element name, so
            // it does not depend on that order.
            writer.AddItem(CONTAINING_DIRECTORY, ContainingDirectory);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case CONTAINING_DIRECTORY:
                    this.ContainingDirectory = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }
    }
}
