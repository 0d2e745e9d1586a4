/*
 * Defines a repeating activity flow by a repetition count and a flag for persisting the
 * repository, layered on the base flow definition built with the maximum TimeSpan. Both settings
 * round-trip through XML under the element names held in the constants, and the reader hands any
 * other element to the base.
 */
using System;
using System.Xml;

using Vellalor.Activity.ActivityFlows;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.Activity.Common.ActivityFlows
{
    public class RepetitionFlowDef : ActivityFlowDef
    {
        #region Constants

        private const string PERSIST_RESPOSITORY = "PersistRepository";
        internal const string REPETITIONS = "Repetitions";
        #endregion

        #region Variables

        private bool _PersistRepository;
        /// <summary>
        /// Stays zero unless it is set or read from XML, since the constructor leaves it alone.
        /// </summary>
        private int _Repetitions;
        #endregion

        #region Properties

        public bool PersistRepository
        {
            get { return _PersistRepository; }
            set { _PersistRepository = value; }
        }
        public int Repetitions
        {
            get { return _Repetitions; }
            set { _Repetitions = value; }
        }


        /// <summary>
        /// Both repository name lists are null, so the flow declares no sources or targets of its
        /// own.
        /// </summary>
        protected override string[] RepositorySourceNames
        {
            get { return null; }
        }

        protected override string[] RepositoryTargetNames
        {
            get { return null; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <remarks>
        /// <para>No timeout.</para>
        /// </remarks>
        public RepetitionFlowDef()
            : base(TimeSpan.MaxValue)
        {
            this.PersistRepository = false;
        }
        #endregion

        #region IXmlConvertible Implementation


        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case PERSIST_RESPOSITORY:
                    // Accepts xsd boolean text such as "true", "false", "1" or "0"; other content
                    // throws.
                    this.PersistRepository = reader.ReadElementContentAsBoolean();
                    break;
                case REPETITIONS:
                    this.Repetitions = reader.ReadElementContentAsInt();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }


        protected override void WriteXml(XmlWriter writer)
        {
            // Writes the flow's own elements before those of the base class, so they come first in
            // the output.
            writer.AddItem(PERSIST_RESPOSITORY, this.PersistRepository);
            writer.AddItem(REPETITIONS, this.Repetitions);
            base.WriteXml(writer);
        }
        #endregion
    }
}
