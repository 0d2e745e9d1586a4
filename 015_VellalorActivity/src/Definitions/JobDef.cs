/*
 * Holds the parsed settings of one job: the customer environment, the optional id of the
 * log-upload sequence, the output formatter type and the sequence definitions. The constructor is
 * internal, and JobDefFormatter.Deserialize is the code here that builds one. Every property is
 * read-only once the object exists.
 */
using System;
using System.Collections.Generic;
using Vellalor.Activity.Instantiables;
using Vellalor.Activity.OuputFormatter;

namespace Vellalor.Activity.Definitions
{
    /// <summary>
    /// Defines a Job
    /// </summary>
    /// <seealso cref="Job"/>
    public class JobDef : LoggableDef, IJobDef
    {

        #region Constructors

        /// <summary>
        /// Initialize a new instance of <see cref="JobDef"/>
        /// </summary>
        /// <exception cref="ArgumentNullException">If customerEnvironment or outputFormatterType is null</exception>
        internal JobDef(ICustomerEnvironmentDef customerEnvironment, int? logUploadingSequenceId, Type outputFormatterType, IEnumerable<ISequenceDef> seqDefs, int id, string name, string loggerName)
            : base(id, name, loggerName) {
            // Only the customer environment and the formatter type are required. A null seqDefs or
            // logUploadingSequenceId is stored as is, so SeqDefs can be null when the XML had no
            // SequenceDefs element.
            CustomerEnvironment = customerEnvironment ?? throw new ArgumentNullException("customerEnvironment");
            LogUploadingSequenceId = logUploadingSequenceId;
            OutputFormatterType = outputFormatterType ?? throw new ArgumentNullException("outputFormatterType");
            SeqDefs = seqDefs;
        }

        #endregion

        #region IJobDef Members

        public ICustomerEnvironmentDef CustomerEnvironment { get; }
        public int? LogUploadingSequenceId { get; }

        public Type OutputFormatterType { get; }

        public IEnumerable<ISequenceDef> SeqDefs { get; }

        #endregion

        #region Overrides LoggableDef

        /// <summary>
        /// LoggableDef.LoggerName returns this when the logger name passed in was null or empty.
        /// </summary>
        public override string DefaultLoggerName { get => "JobLogger"; }

        #endregion
    }
}
