/*
 * Moves the file named by the "InputData" source into a target directory and completes the
 * activity. The target is normally Def.TargetDirectory, but with PassSourceAndTarget the input is
 * read as "source,target" and that target overwrites the definition's directory. Before moving, it
 * polls an exclusive open to wait for the file to be free, then signals completion with or without
 * the exception.
 */
using System;
using System.IO;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.Activity.Common.Activities
{
  public class FileMoving : Activity<FileMovingDef>
  {
    public FileMoving(FileMovingDef activityDef) : base(activityDef)
    {}

    protected override void OnInvoke()
    {
      string filePath;
      if (TryGetSourceValue<string>("InputData", out filePath))
      {
        if (Def.PassSourceAndTarget)
        {
          // Without a comma the exception is thrown outside the try below, so it leaves OnInvoke
          // instead of completing with an error.
          if (filePath.Contains(","))
          {
            var sourceAndTarget = filePath.Split(new char[] { ',' });
            filePath = sourceAndTarget[0];
            // Only the first two comma-separated parts are used, and this changes the shared
            // definition for later runs.
            Def.TargetDirectory = sourceAndTarget[1];
       
          }
          else
          {
              throw new ArgumentEmptyException("Target directory argument is missing.");
          }
        }
        try
        {
          string moveFileName = Path.GetFileName(filePath);
          if (moveFileName == null)
            throw new InvalidOperationException(string.Format("No file name defined in path: \"{0}\"", filePath));

          if (!Directory.Exists(Def.TargetDirectory))
          {
            Directory.CreateDirectory(Def.TargetDirectory);
          }

          if (Def.MakeUnique)
          {
            // "report.csv" becomes "report-<guid>.csv", keeping the extension after the GUID.
            moveFileName = Path.GetFileNameWithoutExtension(filePath) + "-" + Guid.NewGuid();
            moveFileName = moveFileName + Path.GetExtension(filePath);
          }

          //Sometimes the files take some time to show up on the server.
          int retry = 10;
          FileInfo file = new FileInfo(filePath);

          // At most 10 waits of 500 ms, about 5 seconds; when retries run out the move is
          // attempted anyway and any failure goes to the catch.
          while (IsFileLocked(file) && retry>0)
          {
            Thread.Sleep(500);
            retry--;
          }

          File.Move(filePath, Path.Combine(Def.TargetDirectory, moveFileName));
        }
        catch (Exception exc)
        {
          Log.Add(exc, string.Format("Could not move file to {0} because an exception occured.", Def.TargetDirectory), LogMessageType.Warning);
          // On failure only OnCompleted(exc) runs.
          OnCompleted(exc);
          return;
        }
      }
      else
      {
        throw new InvalidOperationException("No path defined for FileProcessing");
      }
      OnCompleted();
    }

    /// <summary>
    /// Treats a file as locked when it cannot be opened read/write with no sharing; a missing file
    /// also counts as locked, because FileNotFoundException is an IOException.
    /// </summary>
    static bool IsFileLocked(FileInfo file)
    {
      FileStream stream = null;

      try
      {
        // Exceptions that are not IOException, such as UnauthorizedAccessException, propagate to
        // the caller's catch.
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
