using Vellalor.Activity.Definitions;
using Vellalor.Activity.Repositories;
using Vellalor.Activity.Security;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Vellalor.Activity.Instantiables
{
    /// <summary>
    /// Defines an object that implements <see cref="ISequence"/> logic from a given job.
    /// </summary>
    /// <seealso cref="IJobDef"/>
    /// <seealso cref="Repositories.IRepository"/>
    /// <seealso cref="Sequence"/>
    /// <seealso cref="Job"/>
    public interface IJob : IDisposable, ILoggable, IJobDef
    {
        /// <summary>
        /// Uses the definitions of the current <see cref="IJob"/> to execute the implemented logic
        /// </summary>
        /// <param name="initialRepository"></param>
        /// <returns></returns>
        /// <exception cref="JobExecutionException">A <see cref="Sequence"/> in the <see cref="IJob"/> failed to execute</exception>
        Task<Stream> InovkeAsync(IRepository initialRepository, ExecutionCredentials executionCredentials);

        /// <summary>
        /// Invokes the <see cref="IJob"/> synchronously.
        /// </summary>
        /// <param name="initialRepository">The initial repository.</param>
        /// <param name="executionCredentials">The execution credentials.</param>
        /// <returns></returns>
        Stream Invoke(IRepository initialRepository, ExecutionCredentials executionCredentials);

        /// <summary>
        /// The credentials passed to InovkeAsync or Invoke.
        /// </summary>
        ExecutionCredentials Credentials { get; }

        /// <summary>
        /// The repository the job uses while it runs, starting from the one passed to InovkeAsync
        /// or Invoke.
        /// </summary>
        IRepository Repository { get; }
    }
}
