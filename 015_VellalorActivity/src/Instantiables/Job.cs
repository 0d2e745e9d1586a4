using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Vellalor.Activity.Definitions;
using Vellalor.Activity.OuputFormatter;
using Vellalor.Activity.Repositories;
using Vellalor.Activity.Security;
using Vellalor.Activity.Utils;

namespace Vellalor.Activity.Instantiables
{
    /// <summary>
    /// Represents a Job instance which is composed of a set of sequences.
    /// </summary>
    /// <seealso cref="Vellalor.Activity.Instantiables.LoggableBase&lt;Vellalor.Activity.Definitions.IJobDef&gt;" />
    /// <seealso cref="Vellalor.Activity.Instantiables.IJob" />
    public sealed class Job : LoggableBase<IJobDef>, IJob
    {
        private Repositories.IRepository _Repository;
        /// <summary>
        /// Holds only live sequences, keyed by sequence id; the initial chains run in parallel and
        /// add and remove entries concurrently.
        /// </summary>
        private readonly ConcurrentDictionary<int, ISequence> _Sequences;

        /// <summary>
        /// Initializes a new instance of the <see cref="Job"/> class.
        /// </summary>
        /// <param name="jobDef">The job definition.</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentException">Exception generated if parameter's value does not meet criteria.<br/>Parameter: jobDef</br></exception>
        public Job(IJobDef jobDef)
            : base(jobDef)
        {
            _Sequences = new ConcurrentDictionary<int, ISequence>();
        }

        /// <summary>
        /// Gets the execution credentials.
        /// </summary>
        /// <value>
        /// The credentials.
        /// </value>
        public ExecutionCredentials Credentials { get; private set; }

        /// <summary>
        /// Gets or sets the repository.
        /// </summary>
        /// <value>
        /// The repository.
        /// </value>
        public IRepository Repository
        {
            // Created lazily on first access, so a job invoked without an initial repository still
            // has one that sequences can share.
            get { return _Repository ?? (_Repository = new Repository()); }
            set { _Repository = value; }
        }

        /// <summary>
        /// Inovkes the Job asynchronously.
        /// </summary>
        /// <param name="initialRepository">The initial repository.</param>
        /// <param name="executionCredentials">The execution credentials.</param>
        /// <returns>The job output.</returns>
        public async Task<Stream> InovkeAsync(IRepository initialRepository, ExecutionCredentials executionCredentials)
        {
            Stream retVal = null;

            // Set before any sequence starts, because sequences read credentials and repository
            // through their parent job.
            Credentials = executionCredentials;
            if (initialRepository != null)
            {
                Repository = initialRepository;
            }

            LogStart();

            try
            {
                // First phase to identify intial sequence
                var tasks = GetInitialSequenceIds(SeqDefs).Select(x => Task.Factory.StartNew(() => InvokeSequence(x, true))).ToArray();

                // Second phase for waiting all initial sequences completion
                await Task.WhenAll(tasks);

                // Third phase for waiting keep alive sequences to finish
                SpinWait.SpinUntil(() => !_Sequences.Any(x => x.Value.KeepAlive));

                // Fourth phase to clean up all remaining sequences (no longer kept alive)
                foreach (var sequence in _Sequences)
                {
                    CleanupSequence(sequence.Value, true);
                }

                // Final phase to capture job output
                retVal = GetOutputStream(Repository, OutputFormatterType);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                // The stream is read for logging here and rewound when seekable, so the caller
                // receives it positioned at its start.
                if (retVal != null && retVal.Length > 0)
                {
                    LogEnd(Utils.Serialization.Deserialize(retVal).ToString());
                    if (retVal.CanSeek)
                    {
                        retVal.Seek(0, SeekOrigin.Begin);
                    }
                }
                else
                {
                    LogEnd();
                }

                // Flush any logs that have not been sent to NLog defined targets
                LogManager.Flush();
                // Shutting NLog down before the log-uploading sequence runs means that sequence
                // starts after every pending entry has been flushed, but its own log calls may go
                // nowhere.
                LogManager.Shutdown();

                // Runs even when the job failed, so logs are uploaded in every case; the false
                // argument stops it from following NextId.
                if (LogUploadingSequenceId != null)
                {
                    // Any exception from the upload sequence escapes the finally block and
                    // replaces the returned stream.
                    var task = Task.Factory.StartNew(() => InvokeSequence((int)LogUploadingSequenceId, false));
                    await Task.WhenAll(task);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Invokes the Job synchronously.
        /// </summary>
        /// <param name="initialRepository">The initial repository.</param>
        /// <param name="executionCredentials">The execution credentials.</param>
        /// <returns>The job output.</returns>
        public Stream Invoke(IRepository initialRepository, ExecutionCredentials executionCredentials)
        {
            Stream retVal = null;

            Credentials = executionCredentials;
            if (initialRepository != null)
            {
                Repository = initialRepository;
            }

            LogStart();

            try
            {
                // Start the initial sequences and wait for their completion
                var tasks = GetInitialSequenceIds(SeqDefs).Select(x => Task.Factory.StartNew(() => InvokeSequence(x, true))).ToArray();
                // As in the async path, the upload sequence runs only in the finally block.
                Task.WaitAll(tasks);

                // Wait for keep alive sequences to finish
                SpinWait.SpinUntil(() => !_Sequences.Any(x => x.Value.KeepAlive));

                // Clean up all remaining sequences
                foreach (var sequence in _Sequences)
                {
                    CleanupSequence(sequence.Value, true);
                }

                // Capture job output
                retVal = GetOutputStream(Repository, OutputFormatterType);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                if (retVal != null && retVal.Length > 0)
                {
                    LogEnd(Utils.Serialization.Deserialize(retVal).ToString());
                    if (retVal.CanSeek)
                    {
                        retVal.Seek(0, SeekOrigin.Begin);
                    }
                }
                else
                {
                    LogEnd();
                }

                // Flush any logs that have not been sent to NLog defined targets
                LogManager.Flush();
                LogManager.Shutdown();

                if (LogUploadingSequenceId != null)
                {
                    var task = Task.Factory.StartNew(() => InvokeSequence((int)LogUploadingSequenceId, false));
                    Task.WaitAll(task);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets the customer environment definition.
        /// </summary>
        /// <value>
        /// The customer environment definition.
        /// </value>
        public ICustomerEnvironmentDef CustomerEnvironment => Def.CustomerEnvironment;

        /// <summary>
        /// Gets the log uploading sequence id.
        /// </summary>
        /// <value>
        /// The log uploading sequence id.
        /// </value>
        public int? LogUploadingSequenceId => Def.LogUploadingSequenceId;

        /// <summary>
        /// Gets the type of the output formatter.
        /// </summary>
        /// <value>
        /// The type of the output formatter.
        /// </value>
        public Type OutputFormatterType => Def.OutputFormatterType;

        /// <summary>
        /// Gets a collection containing the sequences' definitions that make up the Job.
        /// </summary>
        /// <value>
        /// The sequence definitions.
        /// </value>
        public IEnumerable<ISequenceDef> SeqDefs => Def.SeqDefs;

        /// <summary>
        /// Cleans up the sequence based on its KeepAlive property or if forceKill was enabled.
        /// </summary>
        /// <param name="sequence">The sequence to clean up.</param>
        /// <param name="forceKill">if set to <c>true</c> the sequence will be forced closed.</param>
        private void CleanupSequence(ISequence sequence, bool forceKill)
        {
            // Non-short-circuit OR; with forceKill true a kept-alive sequence is removed and
            // disposed too.
            if (!sequence.KeepAlive | forceKill)
            {
                _Sequences.TryRemove(sequence.Id, out var value);
                value?.Dispose();
            }
        }

        private Sequence CreateSequence(int id)
        {
            // Ids are assumed unique; with duplicates only the first matching definition is used.
            var def = SeqDefs.FirstOrDefault(x => x.Id == id);
            if (def == null)
            {
                throw new KeyNotFoundException(string.Format("Unable to locate sequence definition with id = {0}", id));
            }

            return new Sequence(this, def);
        }

        /// <summary>
        /// Gets the log properties.
        /// </summary>
        /// <returns>An <see cref="IDictionary{TKey, TValue}"/> instance containing properties to appended to each log event created by this instance.</returns>
        protected override IDictionary<object, object> GetLogProperties()
        {
            return new Dictionary<object, object>
            {
                { "CustomerName", CustomerEnvironment.Name },
                { "CustomerEnvironment", CustomerEnvironment.Environment },
                { "JobName", Name },
                { "JobId", Id },
                { "InstanceIdentifier", InstanceIdentifier }
            };
        }

        /// <summary>
        /// Attempts to Get the Output Stream. See
        /// <see cref="IOutputFormatter">IOuputFormatter</see>
        /// for details on output.
        /// </summary>
        private Stream GetOuputStream()
        {
            // Rewinds only seekable streams, unlike GetOutputStream, which seeks unconditionally.
            Stream retVal = null;

            // Grab any repository items registered for job output
            var outputItems = Repository.Where(x => x.Value.IsJobOutput).ToArray();
            if (outputItems.Any())
            {
                // Attempt to grab the output formatter via activator
                if (Activator.CreateInstance(OutputFormatterType) is IOutputFormatter formatter)
                {
                    retVal = formatter.Format(outputItems);
                }
            }

            if (retVal != null && retVal.CanSeek)
            {
                retVal.Seek(0, SeekOrigin.Begin);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the output stream.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="outputFormatterType">Type of the output formatter.</param>
        private Stream GetOutputStream(Repositories.IRepository repository, Type outputFormatterType)
        {
            Stream retVal = null;

            // Grab any repository items registered for job output
            var outputItems = repository.Where(x => x.Value.IsJobOutput).ToArray();
            if (outputItems.Any())
            {
                // Attempt to grab the output formatter via activator
                var formatter = Activator.CreateInstance(outputFormatterType) as IOutputFormatter;
                if (formatter != null)
                {
                    retVal = formatter.Format(outputItems);
                    // Seek throws on a non-seekable stream, and that exception lands in the
                    // caller's catch and loses the output.
                    retVal.Seek(0, SeekOrigin.Begin);
                }
            }

            return retVal;
        }

        private void InvokeSequence(int sequenceId, bool continueWithNext)
        {
            var seqId = sequenceId;
            // Ids of zero or below end the chain; a missing NextId maps to 0. A NextId cycle loops
            // forever.
            while (seqId > 0)
            {
                // GetOrAdd reuses a kept-alive instance, so its created activity and state carry
                // over between runs.
                var sequence = _Sequences.GetOrAdd(seqId, CreateSequence);
                var result = InvokeSequence(sequence);
                // Stops after a failed step unless that sequence has ContinueOnFail set; a null
                // result here throws a NullReferenceException.
                seqId = continueWithNext && (result.Success || sequence.ContinueOnFail) ? sequence.NextId ?? 0 : 0;
            }
        }

        private InvocationResult InvokeSequence(ISequence sequence)
        {
            if (sequence == null)
            {
                throw new ArgumentNullException(nameof(sequence));
            }

            var retVal = sequence.Invoke();

            // Cleanup Sequence as long as it wasn't keep alive
            if (!sequence.KeepAlive && _Sequences.TryRemove(sequence.Id, out var instance))
            {
                sequence.Dispose();
            }

            return retVal;
        }

        /// <summary>
        /// Helper method in retrieving the identifiers of the initial sequences.
        /// </summary>
        /// <param name="sequenceDefs">The sequence defs.</param>
        /// <returns>The identifiers of the starting sequences, ordered by startup order.</returns>
        private static IEnumerable<int> GetInitialSequenceIds(IEnumerable<ISequenceDef> sequenceDefs)
        {
            // Lets grab our starting sequences based on StartupOrder Property
            var retVal = sequenceDefs.Where(x => x.StartupOrder != null && x.StartupOrder > 0).OrderBy(x => x.StartupOrder).Select(x => x.Id).ToArray();

            if (!retVal.Any())
            {
                throw new InvalidOperationException("No Initial Sequence defined, Job cannot be started");
            }

            return retVal;
        }
    }
}
