/*
 * Read-only description of one repository input or output, which JobDefFormatter builds from an
 * Xput element.
 */
using Vellalor.Activity.Repositories;

namespace Vellalor.Activity.Definitions
{
    /// <summary>
    /// Defines a Repository Item in the job template
    /// </summary>
    /// <seealso cref="Vellalor.Activity.Repositories.IRepository"/>
    public class RepositoryItemDef : IRepositoryItemDef
    {

        #region Constructors

        /// <summary>
        /// Public callers can set only the name, the key and the job-output flag; IsRequired and
        /// MakeUnique then stay false.
        /// </summary>
        public RepositoryItemDef(string name, string actualKey, bool isJobOutput) {
            Name = name;
            ActualKey = actualKey;
            IsJobOutput = isJobOutput;
        }

        internal RepositoryItemDef(string name, string actualKey, bool isJobOutput, bool isRequired) : this(name, actualKey, isJobOutput) {
            IsRequired = isRequired;
        }

        /// <summary>
        /// Each internal overload chains to the next shorter one and adds one flag, so the
        /// five-argument form sets every property.
        /// </summary>
        internal RepositoryItemDef(string name, string actualKey, bool isJobOutput, bool isRequired, bool makeUnique) : this(name, actualKey, isJobOutput, isRequired) {
            MakeUnique = makeUnique;
        }

        #endregion

        #region Public Properties

        public string ActualKey { get; }
        public bool IsJobOutput { get; }
        public bool IsRequired { get; }
        public bool MakeUnique { get; }
        public string Name { get; }

        #endregion

    }
}
