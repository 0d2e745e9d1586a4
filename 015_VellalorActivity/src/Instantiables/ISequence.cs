using System;
using Vellalor.Activity.Repositories;
using Vellalor.Activity.Security;
using Vellalor.Activity.Definitions;

namespace Vellalor.Activity.Instantiables {
    /// <summary>
    /// Defines an object that instantiates an instance of <see cref="Activities.Activity"/> and 
    /// implements its logic.
    /// </summary>
    /// <seealso cref="ISequenceDef"/>
    /// <seealso cref="Repositories.IRepository"/>
    /// <seealso cref="IJob"/>
    /// <seealso cref="Sequence"/>
    /// <seealso cref="Activities.Activity"/>
    public interface ISequence : IDisposable, ILoggable, ISequenceDef
    {
        /// <summary>
        /// Executes the <see cref="Activities.Activity"/> using the given <see cref="Repositories.IRepository"/> as its initial state.
        /// The <see cref="Activities.Activity"/> will transform the initial <see cref="Repositories.IRepository"/>'s state during
        /// execution.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="JobExecutionException">The instance failed to implement its logic</exception>
        InvocationResult Invoke();

        /// <summary>
        /// Gets the <see cref="Vellalor.Activity.Security.ExecutionCredentials"/> that for this instance.
        /// </summary>
        ExecutionCredentials Credentials { get; }

        /// <summary>
        /// Gets the <see cref="Instantiables.IJob"/> that spawned this instance
        /// </summary>
        IJob ParentJob { get; set; }

        /// <summary>
        /// Gets the <see cref="Repositories.IRepository"/> that is used in this invocation
        /// </summary>
        IRepository Repository { get; }
    }
}
