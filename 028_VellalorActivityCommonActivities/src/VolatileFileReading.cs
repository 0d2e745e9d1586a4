/*
 * Reads the bytes appended to a file since the last stored read position and publishes them as
 * "OutputData". It then advances "CurrentPosition" by the number of bytes read. ReadFile finds the
 * start position in this order: the repository, then optionally the first line of M2Mstore.Dat in
 * PositionFileLocation, then optionally the current end of the file. It resets the position to 0
 * when the file has become shorter than the stored position. OnInvoke can also write the new
 * position back to that file, so it survives when no repository value exists.
 */
namespace Vellalor.Activity.Common.Activities
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;

    using Vellalor.digiTICKET.Utilities;

    /// <summary>
    /// Move Data From Specified Location
    /// </summary>
    public class VolatileFileReading : Activity<VolatileFileReadingDef>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VolatileFileReading"/> class.
        /// </summary>
        /// <param name="activityDef">
        /// The activity definition.
        /// </param>
        public VolatileFileReading(VolatileFileReadingDef activityDef)
            : base(activityDef)
        {
        }

        #endregion

        #region Methods

        protected override void OnInvoke()
        {
            string inputData;
            // When no "InputData" file name is available, nothing is read and the activity
            // completes directly.
            if (this.TryGetSourceValue("InputData", out inputData))
            {
                var bytes = this.ReadFile(inputData);

                if (bytes == null)
                {
                    // The read failure has already been reported through OnCompleted.
                    return;
                }

                // An empty read, for example when the file has not grown since the last position,
                // is logged and then raised as NotSupportedException instead of completing.
                if (bytes.Length > 0)
                {
                    int startPosition = 0;

                    try
                    {
                        // The position is looked up again because ReadFile may have reset or
                        // seeded it; when the key is missing, startPosition stays 0.
                        this.TryGetTargetValue("CurrentPosition", ref startPosition);
                    }
                    catch (Exception ex)
                    {
                        // Only the exact "Key not found" message is ignored as the normal
                        // first-run case; any other failure goes to ExceptionHandler.
                        if (!ex.Message.Equals("Key not found for \"CurrentPosition\""))
                        {
                            ExceptionHandler.Handle(ex);
                        }
                    }
                    finally
                    {
                        // Inside finally, so the bytes are published and the position advanced
                        // even when the lookup above threw.
                        this.AddBytesToRepository(bytes);

                        if (!this.Def.ManuallyAdvancePostion)
                        {
                            // For example, a start of 100 and 50 bytes read store 150, so the next
                            // call starts at the first unread byte.
                            int currentPosition = startPosition + bytes.Length;
                            this.AddPositionToRepository(currentPosition);

                            if (this.Def.WritePositionToFile)
                            {
                                var fileName      = this.Def.PositionFileLocation + @"\M2Mstore.Dat";
                                var currentFileText = new List<string>();

                                if (File.Exists(fileName))
                                {
                                    try
                                    {
                                        // If reading fails, the warning is logged and the list
                                        // stays empty, so only the position line is written back.
                                        currentFileText = File.ReadAllLines(fileName).ToList();
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Add(
                                            ex,
                                            string.Format(
                                                "Unable to read data from {0} \n file may be locked or the data unavailable.",
                                                fileName),
                                            LogMessageType.Warning);
                                    }
                                }
                                else
                                {
                                    // The directory is created so that the write below can create
                                    // the position file.
                                    Directory.CreateDirectory(this.Def.PositionFileLocation);
                                }

                                if (currentFileText.Any())
                                {
                                    // Only the first line holds the position; any further lines in
                                    // the file are kept unchanged.
                                    currentFileText[0] = currentPosition.ToString();
                                }
                                else
                                {
                                    currentFileText.Add(currentPosition.ToString());
                                }

                                try
                                {
                                    File.WriteAllLines(fileName, currentFileText);
                                }
                                catch (Exception ex)
                                {
                                    Log.Add(
                                        ex,
                                        string.Format(
                                            "Unable to write data to {0} \n The file may be locked or unavailable.",
                                            fileName),
                                        LogMessageType.Warning);
                                    // A failed write of the position file is reported through
                                    // OnCompleted(ex) after the warning is logged.
                                    this.OnCompleted(ex);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Log.Add("No data read", LogMessageType.Warning);
                    throw new NotSupportedException("No data to read");
                }
            }

            this.OnCompleted();
        }

        private void AddBytesToRepository(byte[] bytes)
        {
            this.SetTargetValue("OutputData", bytes);
        }

        private void AddPositionToRepository(int position)
        {
            this.SetTargetValue("CurrentPosition", position);
        }
        
        /// <summary>
        /// Decides the start position and returns every byte from there to the end of the file.
        /// When the read fails, the exception goes to OnCompleted(ex) instead of being thrown.
        /// </summary>
        private byte[] ReadFile(string fileName)
        {
            byte[] fileBytes = null;

            var startPosition = 0;
            var successFullyRead = false;

            try
            {
                // successFullyRead is true only when the repository already holds a position; a
                // thrown lookup leaves it false.
                successFullyRead = this.TryGetTargetValue("CurrentPosition", ref startPosition);
            }
            catch (Exception ex)
            {
                if (!ex.Message.Equals("Key not found for \"CurrentPosition\""))
                {
                    ExceptionHandler.Handle(ex);
                }
            }
            finally
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    // Thrown from the finally block, so a blank name fails before any position
                    // handling or file access.
                    throw new InvalidOperationException("File Name is blank");
                }

                if (!successFullyRead)
                {
                    // On a first run the position starts at 0 unless it is seeded from the
                    // position file or from the end of the file below.
                    startPosition = 0;
                    if (this.Def.ReadPositionFromFile)
                    {
                        var fileLocation = this.Def.PositionFileLocation + @"\M2Mstore.Dat";

                        if (File.Exists(fileLocation))
                        {
                            try
                            {
                                var readPosition = File.ReadAllLines(fileLocation);
                                // The first line must hold a plain integer; for example, "150"
                                // gives 150. An empty or non-numeric file falls into the catch and
                                // restarts at 0.
                                startPosition = int.Parse(readPosition[0]);
                                this.AddPositionToRepository(startPosition);
                            }
                            catch (Exception ex)
                            {
                                Log.Add(
                                    ex,
                                    string.Format(
                                        "Unable to read and parse data from {0} \n Data may be corrupt or the file may be locked.",
                                        fileLocation),
                                    LogMessageType.Warning);
                                startPosition = 0;
                                this.AddPositionToRepository(startPosition);
                            }
                        }
                        else if (this.Def.StartAtEndOfFile)
                        {
                            Directory.CreateDirectory(this.Def.PositionFileLocation);

                            var fileInfo = new FileInfo(fileName);

                            // The file length is cast to int, so a file over int.MaxValue bytes
                            // does not give a valid position here.
                            startPosition = (int)fileInfo.Length;

                            var currentFileText = new List<string> { startPosition.ToString() };

                            File.WriteAllLines(fileLocation, currentFileText);
                            this.AddPositionToRepository(startPosition);
                        }
                    }
                }

                try
                {
                    FileInfo fileInfo = new FileInfo(fileName);

                    Thread.Sleep(100);

                    // A missing input file raises an exception that the catch below turns into
                    // OnCompleted(ex).
                    if (!fileInfo.Exists)
                    {
                        throw new InvalidOperationException(
                            string.Format("File \"{0}\" cannot be opened", fileName));
                    }

                    DateTime requestDate;

                    // If the file was written after this pass began, it is read again, so bytes
                    // appended during the read are not missed; each pass checks again for a
                    // shrunken file.
                    do
                    {
                        // A stored position past the current end means the file was truncated or
                        // replaced, so reading restarts at 0 and the reset is stored.
                        if (FileIsShorterThanLength(fileInfo, startPosition))
                        {
                            startPosition = 0;
                            this.AddPositionToRepository(startPosition);
                        }

                        fileBytes = null;
                        requestDate = DateTime.UtcNow;
                        fileBytes = ReadAvailableBytes(fileInfo, startPosition);
                    }
                    while (DateTime.Compare(File.GetLastWriteTimeUtc(fileInfo.FullName), requestDate) > 0);
                }
                catch (Exception ex)
                {
                    // When the read itself failed, fileBytes is null here, which OnInvoke takes as
                    // an already reported failure.
                    this.OnCompleted(ex);
                }
            }

            return fileBytes;
        }

        /// <summary>
        /// Returns true when the stored position lies beyond the current end; for example, a stored
        /// 500 against a 200-byte file gives true.
        /// </summary>
        private static bool FileIsShorterThanLength(FileInfo fileInfo, int lastKnownLength)
        {
            // FileShare.ReadWrite lets other processes keep writing the file while its length is
            // checked.
            using (var inputStream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var length = inputStream.Length;

                if (length > int.MaxValue)
                {
                    throw new IOException("File larger than 2GB");
                }

                int lastLenth = (int)length;

                return lastKnownLength > lastLenth;
            }
        }

        private static byte[] ReadAvailableBytes(FileInfo fileInfo, int startPostion)
        {
            byte[] bytes;

            // OpenRead locks the file
            using (var inputStream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 4096, FileOptions.None))
            {
                int readPosition = 0;

                var length = inputStream.Length;

                if (length > int.MaxValue)
                {
                    throw new IOException("File larger than 2GB");
                }

                // For example, a length of 150 and a start of 100 give 50 bytes; a start equal to
                // the length gives an empty array.
                int bytesToBeRead = (int)length - startPostion;

                bytes = new byte[bytesToBeRead];

                inputStream.Position = startPostion;
                // Read may return fewer bytes than asked for, so the loop keeps going until the
                // whole remaining range is filled.
                while (bytesToBeRead > 0)
                {
                    int bytesRead = inputStream.Read(bytes, readPosition, bytesToBeRead);

                    // Pipe is not complete, ended early.
                    if (bytesRead == 0)
                    {
                        // A zero-byte read before the range is filled means the file got shorter
                        // after its length was taken.
                        throw new EndOfStreamException("Read beyond EOF");
                    }

                    readPosition += bytesRead;
                    bytesToBeRead -= bytesRead;
                }
            }
            return bytes;
        }

        #endregion
    }
}
