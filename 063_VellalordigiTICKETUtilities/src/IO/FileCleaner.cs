/*
 * Deletes old files from folders on a repeating timer, driven by a list of FileCleanerJob entries
 * held in one shared instance. Callers add jobs through the ICollection members or the folder,
 * spec and age overload, then call Start. Each timer firing runs OnTimerAlert, which calls Clean
 * over every job and then re-arms the timer with CleanupInterval. Clean deletes matching files
 * older than a job's MaxFileAge while keeping at least its MinFileCount of them, logs each
 * deletion, and passes any exception to ExceptionHandler at Ignore importance instead of letting
 * it escape.
 */
using Vellalor.digiTICKET.Utilities.Threading;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.IO
{
    public class FileCleaner : Disposable, ICollection<FileCleanerJob>
    {
        /// <summary>
        /// The constructor is private, so this is the only instance.
        /// </summary>
        public static readonly FileCleaner Default = new FileCleaner();

        SafeTimer _Timer;
        List<FileCleanerJob> _InternalCollection;

        /// <summary>
        /// Defaults to twelve hours and is used by Start() and by every re-arm after a cleaning
        /// pass.
        /// </summary>
        public TimeSpan CleanupInterval { get; set; }

        private FileCleaner()
        {
            this.CleanupInterval = TimeSpan.FromHours(12);

            _InternalCollection = new List<FileCleanerJob>();
            // OnTimerAlert is the callback for every firing, and no state object is passed to it.
            _Timer = new SafeTimer(OnTimerAlert, null);
        }

        public void Clear()
        {
            _InternalCollection.Clear();
        }

        public int Count
        {
            get { return _InternalCollection.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Add(FileCleanerJob item)
        {
            _InternalCollection.Add(item);
        }

        public bool Contains(FileCleanerJob item)
        {
            return _InternalCollection.Contains(item);
        }

        public void CopyTo(FileCleanerJob[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        public bool Remove(FileCleanerJob item)
        {
            return _InternalCollection.Remove(item);
        }

        public IEnumerator<FileCleanerJob> GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        public void Add(string folder, string fileSpec, TimeSpan age)
        {
            this.Add(new FileCleanerJob(folder, fileSpec, age));
        }

        public void Start()
        {
            // Starting with no jobs throws InvalidOperationException.
            if (_InternalCollection.Count == 0) throw new InvalidOperationException();

            this.Start(this.CleanupInterval);
        }

        /// <summary>
        /// The given span only delays the first pass, because later passes re-arm with
        /// CleanupInterval. Example: Start(TimeSpan.FromMinutes(1)) cleans after one minute and
        /// then every twelve hours by default.
        /// </summary>
        public void Start(TimeSpan timeSpan)
        {
            if (_InternalCollection.Count == 0) throw new InvalidOperationException();

            _Timer.StartSingle(timeSpan);
        }

        public void Stop()
        {
            _Timer.Stop();
        }

        private void OnTimerAlert(object state)
        {
            try
            {
                this.Clean();
            }
            catch (Exception ex)
            {
                // Errors from a pass are swallowed so that the timer is still re-armed below.
                ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
            }

            this.Start();
        }

        private void Clean()
        {
            try
            {
                DebugX.WriteLine("Cleaning Up");

                // One try surrounds all jobs, so an exception in one job ends the pass for every
                // job after it.
                foreach (var job in _InternalCollection)
                {
                    DirectoryInfo directory = new DirectoryInfo(job.Folder);
                    if (directory.Exists)
                    {
                        // A null SearchPattern falls back to *.* for this job.
                        var files = directory.GetFiles(job.SearchPattern ?? "*.*", job.SearchOption);
                        int fileCount = files.Length;

                        foreach (var file in files)
                        {
                            // Age is measured from the file's creation time to the current local
                            // time.
                            TimeSpan fileAge = DateTime.Now.Subtract(file.CreationTime);
                            // fileCount tracks how many matching files remain, so deleting stops
                            // at MinFileCount. Example: with 5 matching files all older than
                            // MaxFileAge and MinFileCount 3, the first two in GetFiles order are
                            // deleted (5>3, 4>3) and the rest are kept (3>3 is false); that order
                            // is not sorted by age.
                            if (fileCount > job.MinFileCount && fileAge > job.MaxFileAge)
                            {
                                Log.Add(file.FullName + " cleaned by FileCleaner.", LogMessageType.Normal);
                                file.Delete();
                                fileCount--;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
            }

            // Re-arms the timer even after a failed pass.
            _Timer.StartSingle(this.CleanupInterval);
        }

        protected override void Dispose(bool disposing)
        {
            // The null check and reset make a second Dispose do nothing.
            if (_Timer != null)
            {
                _Timer.Dispose();
                _Timer = null;
            }
        }
    }
}
