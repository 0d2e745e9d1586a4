/*
 * Uploads aged log files from a source directory to a web API and optionally deletes each file
 * once the server confirms it. SyncLogs selects files by extension and age through
 * GetListOfFilesInDirectory, builds a relative path for each, reads the file whole and sends it
 * through Upload. Upload posts the path and base64 content as JSON and treats a response body of
 * true as confirmation. A missing source directory is only logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Web.Script.Serialization;

using Vellalor.Activity.Instantiables;
using Vellalor.Activity.Utils;
using Vellalor.Activity.Utils.Encoding;

namespace Vellalor.Activity.Common.Activities
{
    public class LogDirectoryUploading : Instantiables.Activity
    {
        private const String API_QUERY_STRING_FORMAT = "api/Upload";
        private const Boolean DEFAULT_DELETE_AFTER_UPLOAD = true;
        private const String DEFAULT_EXTENSION = "*";
        private const Boolean DEFAULT_INCLUDE_SUBDIRECTORIES = true;
        /// <summary>
        /// Files qualify for upload once 144 minutes have passed since both creation and last write.
        /// </summary>
        private const Int32 DEFAULT_THRESHOLD_MINUTES = 144;

        /// <summary>
        /// The default source is ActivityEngine\Logs under the machine-wide application data
        /// folder.
        /// </summary>
        private readonly String _DefaultSourceDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ActivityEngine", "Logs");

        public Boolean DeleteAfterUpload { get; set; }
        /// <summary>
        /// A pipe-separated list of extensions without dots: "log|txt" searches "*.log" and
        /// "*.txt", and the default "*" matches every file.
        /// </summary>
        public String Extension { get; set; }
        public Boolean IncludeSubdirectories { get; set; }
        public String SourceDirectory { get; set; }
        public String? TargetDirectory { get; set; }
        public Double ThresholdMinutes { get; set; }

        public LogDirectoryUploading()
        {
            IncludeSubdirectories = DEFAULT_INCLUDE_SUBDIRECTORIES;
            Extension = DEFAULT_EXTENSION;
            ThresholdMinutes = DEFAULT_THRESHOLD_MINUTES;
            DeleteAfterUpload = DEFAULT_DELETE_AFTER_UPLOAD;

            SourceDirectory = _DefaultSourceDirectory;
        }

        private IEnumerable<FileInfo> GetListOfFilesInDirectory(DirectoryInfo directoryInfo, params String[] extensions)
        {
            var fileInfoCollection = new List<FileInfo>();
            var thresholdMinutes = TimeSpan.FromMinutes(ThresholdMinutes);

            foreach (var extension in extensions)
            {
                var search = $"*.{extension}";
                var searchOption = IncludeSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

                // Both timestamps must be older than the threshold; with 144 minutes, a file
                // created 3 hours ago but written a minute ago does not qualify.
                fileInfoCollection.AddRange(directoryInfo.GetFiles(search, searchOption).Where(x => x.CreationTime + thresholdMinutes < DateTime.Now && x.LastWriteTime + thresholdMinutes < DateTime.Now).ToArray());
            }

            return fileInfoCollection;
        }

        protected override void OnInvoke()
        {
            SyncLogs();
        }

        private void SyncLogs()
        {
            if (Directory.Exists(SourceDirectory))
            {
                var logsDirectory = new DirectoryInfo(SourceDirectory);
                var listOfFiles = GetListOfFilesInDirectory(logsDirectory, Extension.Split('|'));

                foreach (var file in listOfFiles)
                {
                    // Clearing the attributes removes read-only, which would otherwise make
                    // File.Delete below throw UnauthorizedAccessException.
                    file.Attributes = FileAttributes.Normal;

                    String relativePathForNode;

                    if (!String.IsNullOrEmpty(TargetDirectory))
                    {
                        // The path below the source directory is placed under TargetDirectory.
                        relativePathForNode = Path.Combine(TargetDirectory, file.FullName.StartsWith(logsDirectory.FullName, StringComparison.InvariantCultureIgnoreCase) ? file.FullName.Substring(logsDirectory.FullName.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) : file.Name);
                    }
                    else
                    {
                        // Without a TargetDirectory, the configured SourceDirectory text is cut
                        // out of the full path and prefixed with "Logs", so "...\Logs\a\b.log"
                        // under that source becomes "Logs\a\b.log". If the text is not found, for
                        // example because SourceDirectory is written differently from the resolved
                        // path, the whole full path follows "Logs".
                        var indexOfRemovableDirectory = file.FullName.IndexOf(SourceDirectory, StringComparison.InvariantCultureIgnoreCase);
                        var removableDirectoryString = indexOfRemovableDirectory < 0 ? file.FullName : file.FullName.Remove(indexOfRemovableDirectory, SourceDirectory.Length);
                        relativePathForNode = $"Logs{removableDirectoryString}";
                    }

                    var buffer = File.ReadAllBytes(file.FullName);
                    var uploadSucess = Upload(relativePathForNode, buffer);

                    // A file is deleted only when Upload returned true, so a failed or unconfirmed
                    // upload leaves it for the next run.
                    if (uploadSucess && DeleteAfterUpload)
                    {
                        File.Delete(file.FullName);
                    }
                }
            }
            else
            {
                ParentSequence.LogInfo($"Directory Does Not Exist: {SourceDirectory}");
            }
        }

        private Boolean Upload(String path, Byte[] dataToUpload)
        {
            Boolean isUploaded = false;

            // The client and its base address come from WebApiClientFactory using the sequence's
            // credentials, and the client is disposed after this one request.
            using (var httpClient = WebApiClientFactory.Create(ParentSequence.Credentials))
            {
                // Base64 turns every 3 bytes into 4 characters, so a 3,000-byte log is sent as
                // 4,000 characters of Data.
                var data = new { Path = path, Data = Convert.ToBase64String(dataToUpload) };
                // MaxJsonLength raises the serializer's length limit; a payload beyond it makes
                // Serialize throw.
                var jsonSerializedData = new JavaScriptSerializer { MaxJsonLength = 86753090 }.Serialize(data);
                var content = new StringContent(jsonSerializedData, VellalorEncoding.Default, "application/json");
                // The relative "api/Upload" is resolved against BaseAddress by standard URI rules,
                // so it replaces the last path segment unless the base path ends with a slash.
                var requestUri = new Uri(httpClient.BaseAddress, new Uri(API_QUERY_STRING_FORMAT, UriKind.Relative));
                var task = httpClient.PostAsync(requestUri, content);
                task.Wait();
                var response = task.Result;

                if (response.IsSuccessStatusCode)
                {
                    var responseString = response.Content.ReadAsStringAsync();
                    responseString.Wait();
                    // The body must read "true" or "false" in any case, and other text makes
                    // Boolean.Parse throw FormatException; a non-success status leaves the result
                    // false.
                    isUploaded = Boolean.Parse(responseString.Result);
                }
            }

            return isUploaded;
        }
    }
}
