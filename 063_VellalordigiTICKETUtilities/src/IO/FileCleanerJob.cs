/*
 * Holds the settings of one file cleanup job: where to look, which files match, how deep to
 * search, a minimum file count and a maximum file age.
 */
using System;
using System.IO;

namespace Vellalor.digiTICKET.Utilities.IO
{
    /// <summary>
    /// Describes a specific file cleanup job for the File Cleaner.
    /// </summary>
    public class FileCleanerJob
    {
        #region Public Properties
        
        public string Folder { get; set; }
        public string SearchPattern { get; set; }
        public SearchOption SearchOption { get; set; }
        public int MinFileCount { get; set; }
        public TimeSpan MaxFileAge { get; set; }

        #endregion


        #region Construction

        public FileCleanerJob()
        {
            // Unless a constructor or caller sets otherwise, a job searches subfolders, requires
            // no minimum count and allows the largest possible age.
            SearchOption = SearchOption.AllDirectories;
            MinFileCount = 0;
            MaxFileAge = TimeSpan.MaxValue;
        }

        public FileCleanerJob(string folder, string fileSpec)
            : this()
        {
            Folder = folder;
            SearchPattern = fileSpec;
        }

        public FileCleanerJob(string folder, string fileSpec, TimeSpan age)
            : this(folder, fileSpec)
        {
            MaxFileAge = age;
        }

        #endregion
    }
}
