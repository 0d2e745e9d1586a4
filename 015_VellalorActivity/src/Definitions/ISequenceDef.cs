using Vellalor.Activity.Instantiables;
using System;
using System.Collections.Generic;

namespace Vellalor.Activity.Definitions
{
    /// <summary>
    /// Defines a <see cref="Sequence"/> inside a job template
    /// </summary>
    /// <seealso cref="SequenceDef"/>
    /// <seealso cref="Sequence"/>
    /// <seealso cref="IActivity"/>
    public interface ISequenceDef : ILoggableDef
    {

        /// <summary>
        /// Gets the dictionary of settings used to instantiate the activity object
        /// </summary>
        IDictionary<string, string> ActivitySettings { get; }

        /// <summary>
        /// Gets the type of the activity object to instantiate when instantiating the current <see cref="IJobDef"/>
        /// </summary>
        Type ActivityType { get; }

        /// <summary>
        /// Gets a value indicating whether the current <see cref="Sequence"/> should continue implementing its <see cref="IJobDef"/> after its
        /// <see cref="Sequence"/> has stopped with an error.
        /// </summary>
        bool ContinueOnFail { get; }

        /// <summary>
        /// Gets the collection of input definitions for the current <see cref="IActivity"/>
        /// </summary>
        ICollection<IRepositoryItemDef> Inputs { get; }
        /// <summary>
        /// Gets or sets a value indicating whether the current <see cref="Sequence"/> should be kept alive
        /// </summary>
        bool KeepAlive { get; set; }
        /// <summary>
        /// Gets or sets the id of the <see cref="Sequence"/> that be run after the current <see cref="Sequence"/>
        /// has completed successfully. When the value is <see langword="null"/> the current <see cref="Sequence"/>
        /// will be the last <see cref="Sequence"/> in the job.
        /// </summary>
        int? NextId { get; set; }
        /// <summary>
        /// Gets the collection of output definitions for the current <see cref="IActivity"/>
        /// </summary>
        ICollection<IRepositoryItemDef> Outputs { get; }

        /// <summary>
        /// Gets the id of the <see cref="ISequenceDef"/> the current <see cref="ISequenceDef"/> must
        /// succeed after before it may be run. If this value is <see langword="null"/> this 
        /// <see cref="ISequenceDef"/> is the first <see cref="ISequenceDef"/> that will be run.
        /// </summary>
        int? StartupOrder { get; }
    }
}
