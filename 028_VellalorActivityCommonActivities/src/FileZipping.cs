/*
 * Zips the contents of a directory into an archive placed next to that directory, and by default
 * deletes the directory afterwards. The directory and the archive name each come from a configured
 * property first and from the sequence's input values second; if either is missing, the gap is
 * logged and nothing is zipped.
 */
using System;
using System.IO;
using System.Threading;

using Ionic.Zip;
using Vellalor.Activity.Instantiables;
using Vellalor.Activity.Utils.Extensions;

namespace Vellalor.Activity.Common.Activities
{
    public class FileZipping : Instantiables.Activity
    {
        private const Boolean DEFAULT_DELETE_AFTER_ZIPPING = true;
        private const String INPUT_PATH = "InputPath";
        private const String INPUT_ZIP_NAME = "InputZipName";

        public Boolean DeleteAfterZipping { get; set; }
        public String? Path { get; set; }
        public String? ZipFileName { get; set; }

        public FileZipping() => DeleteAfterZipping = DEFAULT_DELETE_AFTER_ZIPPING;

        protected override void OnInvoke()
        {
            DirectoryInfo? directory = null;

            // The Path property takes precedence, and the "InputPath" source is only consulted
            // when Path is null, so an empty Path is still used.
            if (Path is not null)
            {
                directory = new DirectoryInfo(Path.FixPathSeperators());
            }
            else if (this.TryGetSourceValue<String>(INPUT_PATH, out var inputPath))
            {
                directory = new DirectoryInfo(inputPath.FixPathSeperators());
            }

            if (directory is not null)
            {
                String? fileName = null;

                // Unlike Path, an empty ZipFileName falls through to the "InputZipName" source.
                if (!String.IsNullOrEmpty(ZipFileName))
                {
                    fileName = ZipFileName;
                }
                else if (this.TryGetSourceValue<String>(INPUT_ZIP_NAME, out var inputZipFileName))
                {
                    fileName = inputZipFileName;
                }

                if (!String.IsNullOrEmpty(fileName))
                {
                    directory.EnsureExists();
                    Thread.Sleep(100);

                    ZipDirectory(directory, fileName);
                }
                else
                {
                    ParentSequence.LogInfo("No FileName for Zip defined");
                }
            }
            else
            {
                ParentSequence.LogInfo("No Directory Defined");
            }
        }

        private void ZipDirectory(System.IO.DirectoryInfo directory, String fileName)
        {
            // A root directory has no parent to hold the archive, so it is rejected.
            if (directory.Parent is null)
                throw new DirectoryNotFoundException();

            // The archive is written in the parent folder: for a directory "C:\data\out" and the
            // name "out.zip" the result is "C:\data\out.zip", which keeps it outside the folder
            // that is enumerated and then deleted.
            String zipPath = System.IO.Path.Combine(directory.Parent.FullName, fileName);

            using (ZipFile zip = new ZipFile(zipPath))
            {
                foreach (FileInfo file in directory.EnumerateFiles())
                {
                    // Files go in at the archive root; subfolders are added below with their
                    // contents.
                    zip.AddFile(file.FullName, "");
                }

                foreach (DirectoryInfo subDirectory in directory.EnumerateDirectories())
                {
                    zip.AddDirectory(subDirectory.FullName, subDirectory.Name);
                }

                // Save writes the archive, and the using block disposes the ZipFile before any
                // deletion below.
                zip.Save();
            }

            if (DeleteAfterZipping)
            {
                // Deleting recursively removes subfolders too, which have been added to the zip.
                directory.Delete(true);
            }
        }
    }
}
