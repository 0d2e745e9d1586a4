/*
 * Reads the file named by the "InputData" source value and stores its content under "OutputData",
 * either as raw bytes or as a one-item list holding the text decoded as UTF-8. OnInvoke drives the
 * flow and calls ReadFileAsBytes, which waits 100 ms, checks that the file exists and reads it. A
 * read failure is reported through OnCompleted(ex) and signalled back as null, so OnInvoke must
 * not complete again. A blank name or an empty file throws instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.Activity.Common.Activities
{
    public class FileReading : Activity<FileReadingDef>
    {
        public FileReading(FileReadingDef activityDef)
            : base(activityDef)
        {
            // A null OutputType becomes "byte[]", and any value other than "string" also ends up
            // publishing raw bytes.
            Def.OutputType = Def.OutputType ?? "byte[]";
        }

        protected override void OnInvoke()
        {
            string fileName;
            // With no InputData value the activity completes at once without setting OutputData.
            if (TryGetSourceValue("InputData", out fileName))
            {
                byte[] bytes = ReadFileAsBytes(fileName);
                // Null means ReadFileAsBytes has already called OnCompleted(ex), so returning here
                // keeps the activity from completing twice.
                if (bytes == null)
                {
                    return;
                }

                if (bytes.Length>0)
                {
                    switch (Def.OutputType)
                    {
                        case "string":
                            // The whole file becomes a single list entry, so consumers read an
                            // IEnumerable<string> rather than a bare string.
                            var outputStrings= new List<string>() { Encoding.UTF8.GetString(bytes) };
                            AddToRepository(outputStrings);
                            break;
                        case "byte[]":
                            AddToRepository(bytes);
                            break;
                        default:
                            AddToRepository(bytes);
                            break;
                    }

                }

                else
                {
                    // This throw leaves OnInvoke before OnCompleted runs.
                    throw new Exception($"File Is Empty");
                }


            }
            
            OnCompleted();
        }

        private void AddToRepository(byte[] bytes)
        {
            SetTargetValue("OutputData", bytes);
        }

        private void AddToRepository(IEnumerable<string> messages)
        {
            SetTargetValue("OutputData", messages);
        }

        private byte[] ReadFile(string fileName)
        {
            byte[] bytes = null;

            if (string.IsNullOrEmpty(fileName))
            {
                throw new InvalidOperationException("File Name is blank");
            }

            try
            {
                var fi = new FileInfo(fileName);

                /* Give it time write to complete: */
                Thread.Sleep(100);

                if (!fi.Exists)
                {
                    throw new InvalidOperationException($"File \"{fileName}\" cannot be opened");
                }

                bytes = fi.Read();
                
            }
            catch (Exception ex)
            {
                OnCompleted(ex);
            }

            return bytes;
        }

        private byte[] ReadFileAsBytes(string fileName)
        {
            byte[] bytes = null;

            // A blank name throws before the try block, so it reaches the caller instead of going
            // through OnCompleted(ex).
            if (string.IsNullOrEmpty(fileName))
            {
                throw new InvalidOperationException("File Name is blank");
            }

            try
            {
                var fi = new FileInfo(fileName);

                /* Give it time write to complete: */
                Thread.Sleep(100);

                if (!fi.Exists)
                {
                    throw new InvalidOperationException($"File \"{fileName}\" cannot be opened");
                }

                bytes = fi.Read();

            }
            catch (Exception ex)
            {
                // The missing-file exception thrown above also lands here, so both a missing file
                // and a read error end with OnCompleted(ex) and a null return.
                OnCompleted(ex);
            }

            return bytes;
        }
    }
}
