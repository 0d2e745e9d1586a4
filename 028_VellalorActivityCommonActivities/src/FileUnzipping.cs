/*
 * Extracts a zip archive from the directory given by Def.Path and then deletes the archive.
 * OnInvoke takes a file name from InputData and passes it with the directory to UnzipFile.
 * UnzipFile swaps the extension for .zip and waits until the archive can be opened exclusively,
 * both before extracting and again before deleting. Any exception along this path is reported
 * through OnCompleted(e); otherwise OnCompleted() follows.
 */
using System;
using System.IO;
using System.Threading;

using Ionic.Zip;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.Activity.Common.Activities
{
    //--------------------------------------------------------------
    public class FileUnzipping : Activity<FileUnzippingDef>
    {
        #region Properties

        //--------------------------------------------------------------
        private DirectoryInfo Path
        {
            get
            {
                // A new DirectoryInfo is built from Def.Path on every access, so no cached
                // directory state carries over between calls.
                return new DirectoryInfo(Def.Path);
            }
        }

        #endregion Properties

        #region Constructors

        //--------------------------------------------------------------
        public FileUnzipping(FileUnzippingDef definition)
            : base(definition)
        {}

        #endregion Constructors

        #region Private Methods

        //--------------------------------------------------------------
        protected override void OnInvoke()
        {
            try
            {
                var directory = Path;

                if (directory != null)
                {
                    directory.EnsureExists();
                    Thread.Sleep(100);
                    var fileName = GetSourceValue<string>("InputData");
                    UnzipFile(directory, fileName);
                }
            }
            catch (Exception e)
            {
                OnCompleted(e);
                return;
            }
            // Reached only when no exception was thrown, so completion is signalled once.
            OnCompleted();
        }

        //--------------------------------------------------------------
        private static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        //--------------------------------------------------------------
        private static void UnzipFile(DirectoryInfo directory, string fileName)
        {
            // Only the base name of the input is used: "batch.txt" and "batch" are both turned
            // into "batch.zip" before the lookup in directory.
            var sourceFile = directory.GetFile(System.IO.Path.GetFileNameWithoutExtension(fileName) + ".zip");

            if (!sourceFile.Exists)
            {
                throw new IOException(String.Format("File '{0}' doesn't exist.", sourceFile.FullName));
            }

            // Polls every 2 seconds with no retry limit, so an archive that stays locked keeps
            // this call blocked.
            while (IsFileLocked(sourceFile))
            {
                Thread.Sleep(2000);
            }

            using (ZipFile zip = ZipFile.Read(sourceFile.FullName))
            {
                Log.Add(String.Format("Extracting files from archive '{0}'", sourceFile.FullName), LogMessageType.Info);
                // DoNotOverwrite leaves files that already exist in the directory untouched and
                // extracts the rest.
                zip.ExtractAll(directory.FullName, ExtractExistingFileAction.DoNotOverwrite);
            }

            // Waits again so that the handle released by the using block, or any other holder, is
            // gone before Delete runs.
            while (IsFileLocked(sourceFile))
            {
                Thread.Sleep(2000);
            }

            sourceFile.Delete();
        }

        #endregion Private Methods
    }
}
