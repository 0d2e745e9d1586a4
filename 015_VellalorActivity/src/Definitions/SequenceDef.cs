using Vellalor.Activity.Instantiables;
using System;
using System.Collections.Generic;

namespace Vellalor.Activity.Definitions
{
    /// <summary>
    /// Defines a Sequence within a job template
    /// </summary>
    /// <seealso cref="Sequence"/>
    /// <seealso cref="IActivity"/>
    public class SequenceDef : LoggableDef, ISequenceDef
    {
        #region Constructors
        
        /// <summary>
        /// Used to populate members
        /// </summary>
        internal SequenceDef(IDictionary<string, string> activitySettings, Type activityType, int? nextId, int? startupOrder, bool continueOnFail,
            bool keepAlive, ICollection<IRepositoryItemDef> inputs, ICollection<IRepositoryItemDef> outputs, int id, string name, string loggerName)
            : base(id, name, loggerName) {
            // Both activity values are required here. The parser leaves them null when a sequence
            // has no Activity element.
            ActivitySettings = activitySettings ?? throw new ArgumentNullException("activitySettings");
            ActivityType = activityType ?? throw new ArgumentNullException("activityType");
            NextId = nextId;
            StartupOrder = startupOrder;
            ContinueOnFail = continueOnFail;
            KeepAlive = keepAlive;
            // Missing Inputs or Outputs become empty lists, so later lookups never get a null
            // collection.
            Inputs = inputs ?? new List<IRepositoryItemDef>();
            Outputs = outputs ?? new List<IRepositoryItemDef>();
        }

        #endregion

        #region ISequenceDef Members

        public IDictionary<string, string> ActivitySettings { get; }
        public Type ActivityType { get; }
        public bool ContinueOnFail { get; }
        /// <summary>
        /// Gets the collection of input definitions for the current <see cref="IActivity"/>
        /// </summary>
        public ICollection<IRepositoryItemDef> Inputs { get; }
        /// <summary>
        /// Gets or sets a value indicating whether the current <see cref="Sequence"/> should be kept alive
        /// </summary>
        public bool KeepAlive { get; set; }
        /// <summary>
        /// Gets or sets the id of the <see cref="Sequence"/> that be run after the current <see cref="Sequence"/>
        /// has completed successfully. When the value is <see langword="null"/> the current <see cref="Sequence"/>
        /// will be the last <see cref="Sequence"/> in the job.
        /// </summary>
        public int? NextId { get; set; }
        /// <summary>
        /// Gets the collection of output definitions for the current <see cref="IActivity"/>
        /// </summary>
        public ICollection<IRepositoryItemDef> Outputs { get; }

        /// <summary>
        /// Gets the id of the <see cref="Sequence"/> the current <see cref="Sequence"/> must
        /// succeed after before it may be run. If this value is <see langword="null"/> this 
        /// <see cref="Sequence"/> is the first <see cref="Sequence"/> that will be run.
        /// </summary>
        public int? StartupOrder { get; }
        #endregion

        #region ILoggableDef Members

        /// <summary>
        /// Used only when no LoggerName was given in the XML or the given one is empty.
        /// </summary>
        public override string DefaultLoggerName { get => "SequenceLogger"; }

        #endregion
    }
}
