/*
 * Takes a file path from the InputData source, opens it through EncryptedFileInfo with the class's
 * two key constants, and stores the returned bytes in the OutputData target. ReadFile and OnInvoke
 * share the readFailed flag: ReadFile sets it and reports its errors through OnCompleted(e), and
 * OnInvoke then skips the normal OnCompleted() call. A blank path or an empty result is thrown out
 * of OnInvoke instead.
 */
using System;
using System.Threading;

namespace Vellalor.Activity.Common.Activities
{
    //--------------------------------------------------------------
    public class EncryptedFileReading : Activity<EncryptedFileReadingDef>
    {
        private const string CryptoKey = "<crypto-key>";
        private const string MacKey = "<mac-key>";
        /// <summary>
        /// Reset at the start of every ReadFile call, so it reflects only the most recent read.
        /// </summary>
        private bool readFailed;

        //--------------------------------------------------------------
        public EncryptedFileReading(EncryptedFileReadingDef activityDef)
            : base(activityDef)
        { }

        //--------------------------------------------------------------
        protected override void OnInvoke()
        {
            string filePath;

            // When no InputData value is available, nothing is read and the method falls through
            // to a plain OnCompleted() with no output set.
            if (TryGetSourceValue("InputData", out filePath))
            {
                var bytes = ReadFile(filePath);
                // A failed read was already reported through OnCompleted(e); stop here in that case.
                if (readFailed)
                {
                    return;
                }
                if (bytes != null &&  bytes.Length > 0 )
                {
                     AddBytesToRepository(bytes);
                }
                else
                {
                    throw new Exception(String.Format("File Is Empty"));
                }

            }

            OnCompleted();
        }

        //--------------------------------------------------------------
        private void AddBytesToRepository(byte[] bytes)
        {
            SetTargetValue("OutputData", bytes);
        }

        //--------------------------------------------------------------
        private byte[] ReadFile(string fileName)
        {
            byte[] bytes = null;
            readFailed = false;

            if (String.IsNullOrEmpty(fileName))
            {
                // Thrown before the try block, so it is not caught below: it leaves ReadFile and
                // OnInvoke without readFailed being set.
                throw new InvalidOperationException("File Name is blank");
            }

            try
            {
                EncryptedFileInfo file = new EncryptedFileInfo(fileName, CryptoKey, MacKey);

                Thread.Sleep(100);

                if (!file.Exists)
                {
                    throw new InvalidOperationException(String.Format("File \"{0}\" cannot be opened", fileName));
                }

                bytes = EncryptedFileInfo.Read(file);
            }
            catch (Exception e)
            {
                // Errors are reported here and null is returned; the caller checks readFailed.
                readFailed = true;
                OnCompleted(e);
            }

            return bytes;
        }
    }
}
