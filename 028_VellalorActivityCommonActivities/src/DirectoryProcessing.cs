/*
 * Hands out the files of one directory, one per invocation, under the "FilePath" target, and once
 * they run out sends the parent sequence to DirectoryEmptySequenceId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.Activity.Instantiables;

namespace Vellalor.Activity.Common.Activities
{
    public class DirectoryProcessing : Instantiables.Activity
    {
        private const string OUTPUT_FILE_PATH = "FilePath";

        /// <summary>
        /// Filled on the first invocation only, from the top level of Directory; later invocations
        /// keep dequeuing from that snapshot, so files added afterwards are not seen by this
        /// instance.
        /// </summary>
        private Queue<string>? fileNameQueue;

        public string Directory { get; set; } = null!;
        public int? DirectoryEmptySequenceId { get; set; }

        protected override void OnInvoke()
        {
            if (String.IsNullOrEmpty(Directory))
                throw new InvalidOperationException("Directory not defined");

            fileNameQueue ??= new Queue<String>(System.IO.Directory.GetFiles(Directory!));

            if (!fileNameQueue.Any())
            {
                ParentSequence.NextId = DirectoryEmptySequenceId;
            }
            else
            {
                this.SetTargetValue(OUTPUT_FILE_PATH, fileNameQueue.Dequeue());
            }
        }
    }
}
