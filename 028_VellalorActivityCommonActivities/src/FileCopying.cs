/*
 * Copies the file whose path arrives in InputData into Def.TargetDirectory, creating that
 * directory when it is absent and, if Def.MakeUnique is set, adding a GUID to the name. Before
 * copying, it polls IsFileLocked for a bounded time so that a file still held open elsewhere can
 * be released. A failure during the copy is logged and reported through OnCompleted(e), while a
 * missing source value is thrown instead.
 */
using System;
using System.IO;
using System.Threading;

using Vellalor.digiTICKET.Utilities;

namespace Vellalor.Activity.Common.Activities
{
    //--------------------------------------------------------------
    public class FileCopying : Activity<FileCopyingDef>
    {
        //--------------------------------------------------------------
        public FileCopying(FileCopyingDef activityDef)
            : base(activityDef)
        { }

        //--------------------------------------------------------------
        protected override void OnInvoke()
        {
            string sourcePath;

            if (TryGetSourceValue("InputData", out sourcePath))
            {
                try
                {
                    var fileName = Path.GetFileName(sourcePath);

                    // can the file name be extracted from the given path
                    if (fileName == null)
                    {
                        throw new InvalidOperationException(string.Format("No file name defined in path: \"{0}\"", sourcePath));
                    }


                    if (!Directory.Exists(Def.TargetDirectory))
                    {
                        Directory.CreateDirectory(Def.TargetDirectory);
                    }

                    if (Def.MakeUnique)
                    {
                        // Example: "report.csv" becomes "report-<guid>.csv", with the extension
                        // added back after the GUID so the file type is kept.
                        fileName = Path.GetFileNameWithoutExtension(sourcePath) + "-" + Guid.NewGuid();
                        fileName += Path.GetExtension(sourcePath);
                    }

                    // Allows up to 10 waits of 500 ms, about 5 seconds in all; when they run out
                    // the copy is attempted anyway and any lock surfaces as an exception in the
                    // catch below.
                    var numTries = 10;

                    var fileToCopy = new FileInfo(sourcePath);

                    while (IsFileLocked(fileToCopy) && numTries > 0)
                    {
                        Thread.Sleep(500);
                        numTries--;
                    }

                    // File.Copy without the overwrite flag throws if the target name already
                    // exists, which lands in the catch block.
                    File.Copy(sourcePath, Path.Combine(Def.TargetDirectory, fileName));
                }
                catch (Exception e)
                {
                    Log.Add(e, string.Format("Could not copy file to {0} because an exception occured.", Def.TargetDirectory), LogMessageType.Error);
                    // On failure OnCompleted(e) is reported here and the method returns, so only
                    // the error is signalled.
                    OnCompleted(e);
                    return;
                }
            }
            else
            {
                throw new InvalidOperationException("No path defined for FileProcessing");
            }

            OnCompleted();
        }

        //--------------------------------------------------------------
        private static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // Opening for read/write with FileShare.None succeeds only if no other handle
                // shares the file, so success means unlocked; finally closes the stream straight
                // away.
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
    }
}
