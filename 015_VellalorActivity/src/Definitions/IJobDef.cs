using Vellalor.Activity.OuputFormatter;
using Vellalor.Activity.Repositories;
using System;
using System.Collections.Generic;

namespace Vellalor.Activity.Definitions
{
    /// <summary>
    /// Defines a <see cref="Instantiables.IJob"/> in a job template
    /// </summary>
    /// <seealso cref="JobDef"/>
    /// <seealso cref="Instantiables.IJob"/>
    /// <seealso cref="Instantiables.Job"/>
    public interface IJobDef : ILoggableDef
    {

        #region Public Members
        /// <summary>
        /// Gets a reference to the customer and environment the job is to run in
        /// </summary>
        ICustomerEnvironmentDef CustomerEnvironment { get; }

        /// <summary>
        /// Gets the id of the log uploader <see cref="ISequenceDef"/>. If the value is null,
        /// no job logs will be uploaded to the repository
        /// </summary>
        int? LogUploadingSequenceId { get; }

        /// <summary>
        /// Gets the formatter to use for outputted values
        /// </summary>
        Type OutputFormatterType { get; }


        /// <summary>
        /// Gets the collection of <see cref="ISequenceDef"/> for this <see cref="IJobDef"/>
        /// </summary>
        IEnumerable<ISequenceDef> SeqDefs { get; }

        #endregion
    }
}
