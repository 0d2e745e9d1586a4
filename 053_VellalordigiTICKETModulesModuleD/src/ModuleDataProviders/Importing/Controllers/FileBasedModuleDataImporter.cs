using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers
{
    /// <summary>
    ///     Defines the base class for a file-based <see cref="ModuleDataImporter" />
    /// </summary>
    public abstract class FileBasedModuleDataImporter : ModuleDataImporter
    {
        /// <summary>
        /// Maps a file's full path to the UTC time it was last moved out after a successful import.
        /// The comparer makes paths that differ only in case count as the same file.
        /// </summary>
        private readonly ConcurrentDictionary<string, DateTime> _KnownFiles =
            new ConcurrentDictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Entries older than this are purged on the next import, so a path is treated as already
        /// handled only within two seconds of its last successful import.
        /// </summary>
        private readonly TimeSpan _Threshhold = TimeSpan.FromSeconds(2);
        private IList<FileSystemWatcher> _Watchers = new List<FileSystemWatcher>();

        /// <summary>
        ///     Gets the export directory.
        /// </summary>
        /// <value>The export directory.</value>
        protected abstract DirectoryInfo ExportDirectory { get; }

        /// <summary>
        ///     Gets the import directories.
        /// </summary>
        /// <value>The import directories.</value>
        protected abstract IReadOnlyList<DirectoryInfo> ImportDirectories { get; }

        /// <summary>
        ///     Gets the import file extension.
        /// </summary>
        /// <value>The import file extension.</value>
        protected abstract string ImportFileExtension { get; }

        /// <summary>
        ///     Gets the processed directory.
        /// </summary>
        /// <value>The processed directory.</value>
        protected abstract DirectoryInfo ProcessedDirectory { get; }

        /// <summary>
        ///     Imports every file in the provided directory that matches the import file extension.
        /// </summary>
        private void Import([NotNull] DirectoryInfo importDirectory)
        {
            if (importDirectory == null)
            {
                throw new ArgumentNullException("importDirectory");
            }

            if (!importDirectory.Exists)
            {
                throw new ArgumentException("Directory does not exist", "importDirectory");
            }

            // The filter comes from the same helper the watchers use, so a startup scan and later
            // Created events pick up the same set of files.
            importDirectory.GetFiles(GetFileFilter(ImportFileExtension)).ForEach(Import);
        }

        /// <summary>
        ///     Checks if the provided file has already been decoded and rejects it. Otherwise it will attempt to import it, as
        ///     well as moving it to the exported directory upon success.
        /// </summary>
        private void Import([NotNull] FileInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            if (!file.Exists)
            {
                throw new ArgumentException("File does not exist", "file");
            }

            // Throw away any stale file results
            (from x in _KnownFiles
             where DateTime.UtcNow - x.Value >= _Threshhold
             select x).ToArray().ForEach(x =>
             {
                 DateTime value;
                 _KnownFiles.TryRemove(x.Key, out value);
             });

            // A path still in the recent set is not decoded again; it is only moved to the export
            // folder, overwriting any file of the same name there.
            if (!_KnownFiles.ContainsKey(file.FullName))
            {
                IEnumerable<IDecodedObjectWithRawData> decodedObjects;
                // A failed decode leaves the file in place and unregistered, so it is not moved
                // and is retried on the next scan or event for that path.
                if (TryImportFile(file, out decodedObjects))
                {
                    var result =
                        decodedObjects.Select(x => new RawDataItem(x.DecodedObject, x.RawData));
                    // The file is moved and registered before subscribers are notified, so a
                    // handler that throws does not leave it in the import folder to be decoded
                    // again.
                    MarkFileAsProcessed(file);
                    OnDataReceived(new ItemEventArgs<IEnumerable<RawDataItem>>(result));
                }
            }
            else
            {
                file.MoveTo(ExportDirectory, true);
            }
        }

        /// <summary>
        ///     Moves the specified file to the exported directory and registers it with the known files list.
        /// </summary>
        private void MarkFileAsProcessed([NotNull] FileInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            if (!file.Exists)
            {
                throw new ArgumentException("File does not exist", "file");
            }

            file.MoveTo(ExportDirectory, true);

            // The key is read after MoveTo, when FullName may already point at the export folder
            // rather than the import path that the lookup above checks.
            _KnownFiles.AddOrUpdate(file.FullName, DateTime.UtcNow, (x, y) => DateTime.UtcNow);
        }

        private void OnFileCreated(object sender, FileSystemEventArgs e)
        {
            // Created can fire while the writer still holds the file open; the short pause gives
            // it time to finish before the file is opened. This runs on a watcher thread, so
            // Import may run for several files at once.
            Thread.Sleep(100);
            try
            {
                Import(new FileInfo(e.FullPath));
            }
            catch (IOException)
            {
                // The file is left where it is and is picked up again on the next scan or event.
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (ArgumentException)
            {
                // The file was removed or renamed before it could be imported.
            }
        }

        #region Startup/Shutdown

        public override bool IsRunning
        {
            get
            {
                // Start only adds a watcher per import folder and Stop swaps in an empty list, so
                // the count is the running flag.
                return _Watchers.Count > 0;
            }
        }

        public override void Start()
        {
            if (IsRunning)
            {
                throw new InvalidOperationException();
            }

            var importDirectories = ImportDirectories;
            // Starting with no folders would leave the watcher list empty, so IsRunning would stay
            // false.
            if (importDirectories.Count == 0)
            {
                throw new InvalidOperationException("Import directories not specified");
            }

            foreach (var importDirectory in importDirectories)
            {
                // Each folder is scanned before its watcher is created, so files that arrive
                // between the scan and the watcher starting raise no event.
                importDirectory.EnsureExists();
                Import(importDirectory);
                _Watchers.Add(CreateFileSystemWatcher(importDirectory, ImportFileExtension, OnFileCreated));
            }
        }

        public override void Stop()
        {
            if (IsRunning)
            {
                // The swap hands the old list to this thread and leaves an empty one behind, so
                // IsRunning reads false at once and a later Start can proceed.
                var watchers = Interlocked.Exchange(ref _Watchers, new List<FileSystemWatcher>());
                if (watchers != null)
                {
                    foreach (FileSystemWatcher watcher in watchers)
                    {
                        DestroyFileSystemWatcher(watcher, OnFileCreated);
                    }
                }
            }
        }

        /// <summary>
        ///     Creates the new <see cref="FileSystemWatcher" /> object and specifies events to watch for
        /// </summary>
        private static FileSystemWatcher CreateFileSystemWatcher(
            [NotNull] DirectoryInfo folder, [NotNull] string fileExtension, [NotNull] FileSystemEventHandler createdEventHandler)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            if (fileExtension == null)
            {
                throw new ArgumentNullException("fileExtension");
            }

            if (createdEventHandler == null)
            {
                throw new ArgumentNullException("createdEventHandler");
            }

            folder.EnsureExists();

            FileSystemWatcher watcher = new FileSystemWatcher
            {
                Path = folder.FullName,
                Filter = GetFileFilter(fileExtension),
                IncludeSubdirectories = false,
                NotifyFilter = NotifyFilters.FileName,
                EnableRaisingEvents = true
            };

            // Created is attached only when file-name changes are watched; the same test in
            // DestroyFileSystemWatcher keeps detach symmetric with attach.
            if ((watcher.NotifyFilter & NotifyFilters.FileName) == NotifyFilters.FileName)
            {
                watcher.Created += createdEventHandler;
            }
            return watcher;
        }

        /// <summary>
        ///     Destroys the specified <see cref="FileSystemWatcher" /> detaches from events.
        /// </summary>
        private static void DestroyFileSystemWatcher([NotNull] FileSystemWatcher watcher, [NotNull] FileSystemEventHandler createdEventHandler)
        {
            if (watcher == null)
            {
                throw new ArgumentNullException("watcher");
            }

            if (createdEventHandler == null)
            {
                throw new ArgumentNullException("createdEventHandler");
            }

            if ((watcher.NotifyFilter & NotifyFilters.FileName) == NotifyFilters.FileName)
            {
                watcher.Created -= createdEventHandler;
            }
            watcher.Dispose();
        }

        /// <summary>
        ///     Gets the file filter for the specified extension.
        /// </summary>
        private static string GetFileFilter([NotNull] string fileExtension)
        {
            // Adds the dot only when missing: "xml" and ".xml" both give "*.xml", and an empty
            // extension gives "*.".
            return "*" + (string.IsNullOrEmpty(fileExtension) || (fileExtension[0] != '.') ? "." + fileExtension
                    : fileExtension);
        }

        #endregion

        /// <summary>
        ///     Attempts to parse the file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="result">The result.</param>
        protected abstract bool TryImportFile(FileInfo file, out IEnumerable<IDecodedObjectWithRawData> result);
    }
}
