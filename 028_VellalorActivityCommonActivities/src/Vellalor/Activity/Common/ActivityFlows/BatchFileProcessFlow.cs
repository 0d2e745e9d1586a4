namespace Vellalor.Activity.Common.ActivityFlows
{
    using global::Vellalor.Activity.ActivityFlows;
    using global::Vellalor.Activity.Repositories;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;

    public class BatchFileProcessFlow : ActivityFlow<BatchFileProcessFlowDef>
    {
        private Queue<string> _xmlFileNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchFileProcessFlow"/> class.
        /// </summary>
        /// <param name="activityFlowDef">The activity flow def.</param>
        public BatchFileProcessFlow(BatchFileProcessFlowDef activityFlowDef)
            : base(activityFlowDef)
        {
            // The folder is listed once, at construction; files added later are not picked up, and
            // an empty folder leaves nothing to dequeue.
            _xmlFileNames = new Queue<string>(Directory.GetFiles(this.Def.ContainingDirectory));
        }

        /// <summary>
        /// Invokes the activity flow using the specified repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        public override void Invoke(IRepository repository)
        {
            repository = repository ?? new Repository();
            if (_xmlFileNames.Count == 0)
            {
                base.OnCompleted(false, null);
                return;
            }
            // Each call consumes exactly one path, so every file is processed once, in the order
            // returned by the directory listing.
            string filepath = _xmlFileNames.Dequeue();
            repository.Add("Filepath", filepath);
            base.Invoke(repository);
        }

        /// <summary>
        /// Called when [completed].
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <param name="error">The error.</param>
        protected override void OnCompleted(bool value, Exception error)
        {
            if (error == null)
            {
                if (_xmlFileNames.Any())
                {
                    // The same repository is reused for the next file, so the Filepath entry from
                    // the previous run is added again.
                    Invoke(this.Repository);
                }
                else
                {
                    // Reached only after the last file finishes without error, so completion is
                    // reported once for the whole folder.
                    base.OnCompleted(false, error);
                }
            }
            else
            {
                // The error is stored before completion is reported, and the remaining files are
                // left unprocessed.
                Repository["Error"] = error;
                base.OnCompleted(false, error);
            }
        }
    }
}
