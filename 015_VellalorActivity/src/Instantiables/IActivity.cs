using System;
using System.Threading.Tasks;

namespace Vellalor.Activity.Instantiables
{
    /// <summary>
    /// Defines a class that will implement <see cref="Sequence"/> logic determined by a given job.
    /// </summary>
    /// <seealso cref="Repositories.IRepository"/>
    /// <seealso cref="ISequence"/>
    /// <seealso cref="IJob"/>
    public interface IActivity : IDisposable
    {

        #region Public Properties
        /// <summary>
        /// Gets the <see cref="ISequence"/> of the current <see cref="IActivity"/>
        /// </summary>
        ISequence ParentSequence { get; }

        #endregion

        /// <summary>
        /// Execute the given logic as defined in the current <see cref="ISequence"/>
        /// using the provided repository
        /// </summary>
        /// <returns>
        /// A result of the invocation.
        /// </returns>
        /// <exception cref="System.Exception"/>
        Task<InvocationResult> InvokeAsync(ISequence parentInstance);
    }
}
