using System;
using System.Collections.Generic;
using Vellalor.Activity.Definitions;
using Vellalor.Activity.Repositories;
using Vellalor.Activity.Security;

namespace Vellalor.Activity.Instantiables
{
    /// <summary>
    /// Represents a sequence instance whose activity will be invoked.
    /// </summary>
    /// <seealso cref="LoggableBase&lt;Vellalor.Activity.Definitions.ISequenceDef&gt;" />
    /// <seealso cref="Vellalor.Activity.Instantiables.ISequence" />
    internal sealed class Sequence : LoggableBase<ISequenceDef>, ISequence
    {
        private IActivity _Activity;

        /// <summary>
        /// Initializes a new instance of the <see cref="Sequence"/> class.
        /// </summary>
        /// <param name="parent">The parent job.</param>
        /// <param name="sequenceDef">The sequence definition.</param>
        /// <exception cref="ArgumentNullException">Exception generated if parameter's value is null.<br/>Parameter: parent</br></exception>
        /// <exception cref="ArgumentNullException">Exception generated if parameter's value is null.<br/>Parameter: sequenceDef</br></exception>
        public Sequence(IJob parent, ISequenceDef sequenceDef)
            : base(sequenceDef)
        {
            ParentJob = parent;
        }

        /// <summary>
        /// Gets the execution credentials.
        /// </summary>
        /// <value>
        /// The credentials.
        /// </value>
        public ExecutionCredentials Credentials => ParentJob.Credentials;

        /// <summary>
        /// Gets or sets the parent job.
        /// </summary>
        /// <value>
        /// The parent job.
        /// </value>
        public IJob ParentJob { get; set; }

        /// <summary>
        /// Gets the repository.
        /// </summary>
        /// <value>
        /// The repository.
        /// </value>
        public IRepository Repository => ParentJob.Repository;

        /// <summary>
        /// Invokes the Sequence.
        /// </summary>
        public InvocationResult Invoke()
        {
            // Stays null when creation or invocation throws, because the exception is logged, not
            // rethrown; callers must handle a null result.
            InvocationResult retVal = null;

            LogStart();

            try
            {
                // Created once per instance, so a kept-alive sequence reuses the same activity on
                // later invocations.
                if (_Activity == null)
                {
                    _Activity = ActivityFactory.Create(ActivityType, ActivitySettings);
                }

                // Invoke and wait for task to finish.
                retVal = _Activity.InvokeAsync(this).Result;
                if (retVal.Error != null)
                {
                    // Routes a reported activity error through the same log path as a thrown
                    // exception.
                    throw retVal.Error;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the activity settings.
        /// </summary>
        /// <value>
        /// The activity settings.
        /// </value>
        public IDictionary<string, string> ActivitySettings => Def.ActivitySettings;

        /// <summary>
        /// Gets the type of the activity.
        /// </summary>
        /// <value>
        /// The type of the activity.
        /// </value>
        public Type ActivityType => Def.ActivityType;

        /// <summary>
        /// Returns a true or false if the Sequence should continue on fault.
        /// </summary>
        public bool ContinueOnFail => Def.ContinueOnFail;

        /// <summary>
        /// Gets the collection of inputs.
        /// </summary>
        /// <value>
        /// The inputs.
        /// </value>
        public ICollection<IRepositoryItemDef> Inputs => Def.Inputs;

        /// <summary>
        /// Gets or sets a value indicating whether [keep alive].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [keep alive]; otherwise, <c>false</c>.
        /// </value>
        public bool KeepAlive
        {
            get => Def.KeepAlive;
            // Writes through to the shared definition, so a change affects every instance built
            // from it.
            set => Def.KeepAlive = value;
        }

        /// <summary>
        /// Gets or sets the identifier of the next sequence to be invoked.
        /// </summary>
        /// <value>
        /// The next sequence identifier.
        /// </value>
        public int? NextId
        {
            get => Def.NextId;
            set => Def.NextId = value;
        }

        /// <summary>
        /// Gets the collection of outputs.
        /// </summary>
        /// <value>
        /// The outputs.
        /// </value>
        public ICollection<IRepositoryItemDef> Outputs => Def.Outputs;

        /// <summary>
        /// Gets the startup order.
        /// </summary>
        /// <value>
        /// The startup order.
        /// </value>
        public int? StartupOrder => Def.StartupOrder;

        /// <summary>
        /// Gets the log properties.
        /// </summary>
        /// <returns>An <see cref="IDictionary{TKey, TValue}"/> instance containing properties to appended to each log event created by this instance.</returns>
        protected override IDictionary<object, object> GetLogProperties()
        {
            return new Dictionary<object, object>
            {
                { "CustomerName",  ParentJob.CustomerEnvironment.Name },
                { "CustomerEnvironment", ParentJob.CustomerEnvironment.Environment },
                { "JobName", ParentJob.Name },
                { "Name", Name },
                { "SequenceId",  Id },
                { "InstanceIdentifier", InstanceIdentifier },
                { "ParentInstanceIdentifier", ParentJob.InstanceIdentifier }
            };
        }
    }
}
