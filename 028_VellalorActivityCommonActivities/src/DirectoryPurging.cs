using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.Activity.Common.ActivityFlows;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Activity;
using LogMessageType = Vellalor.digiTICKET.Utilities.LogMessageType;

namespace Vellalor.Activity.Common.Activities
{
	/// <summary>
	/// Deletes files with the configured extensions from one folder once they are older than the
	/// threshold.
	/// </summary>
	public class DirectoryPurging : Activity<DirectoryPurgingDef>
	{
		public DirectoryPurging(DirectoryPurgingDef activityDef)
                : base(activityDef)
        {
        }

	    /// <summary>
	    /// Returns every file matching any extension whose creation and last write times are both more
	    /// than ThresholdMinutes ago, so a file still being written to is kept.
	    /// </summary>
	    private IEnumerable<FileInfo> GetListOfFilesInDirectory(DirectoryInfo directoryInfo, params string[] extensions)
	    {
            var list = new List<FileInfo>();
	        var thresholdMinutes = TimeSpan.FromMinutes(Def.ThresholdMinutes);
            foreach (var ext in extensions)
	        {
	            // With an extension of "xml" the mask is "*.xml"; a file matching two listed
	            // extensions would appear twice.
	            var mask = "*." + ext;
	            list
	                .AddRange(
	                    directoryInfo
	                        .GetFiles(mask)
                            .Where(x => x.CreationTime + thresholdMinutes < DateTime.Now && x.LastWriteTime + thresholdMinutes < DateTime.Now)
	                        .ToArray());
	        }
	        return list;
	    }

        protected override void OnCancel()
        {
            Dispose();
        }

        protected override void OnInvoke()
        {
            PurgeDirectory();
        }

        private void PurgeDirectory()
        {
            Log.Add("DirectoryPurging: " + Def.Path, LogMessageType.Informational);
            if (String.IsNullOrEmpty(Def.Path))
            {
                throw new InvalidOperationException("No Path Defined for Purge");
            }
            Exception firstError = null;
            if (Directory.Exists(Def.Path))
            {
                var test = new DirectoryInfo(Def.Path);
                // Extensions are separated by '|', so "xml|tif" searches two masks.
                var deleteList = GetListOfFilesInDirectory(test, Def.Extension.Split('|'));
                foreach (var file in deleteList)
                {
                    try
                    {
                        // Attributes are reset to Normal first because File.Delete fails on
                        // read-only files.
                        file.Attributes = FileAttributes.Normal;
                        File.Delete(file.FullName);
                    }
                    catch (Exception ex)
                    {
                        // A failed delete keeps the first error for completion and the loop moves on
                        // to the next file.
                        if (firstError == null)
                        {
                            firstError = ex;
                        }
                    }
                }
            }
            else
            {
                // A missing directory is only logged; the activity still completes normally.
                Log.Add("Directory does not exist.", LogMessageType.Informational);
            }
            // A null error, when every delete succeeded, completes normally.
            OnCompleted(firstError);
        }
	}
}
