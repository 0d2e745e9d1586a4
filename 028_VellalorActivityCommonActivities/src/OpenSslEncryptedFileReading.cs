/*
 * Reads a file whose name comes from the "InputData" source value, decrypts it as CMS enveloped
 * data with an RSA private key loaded from PEM, and stores the decrypted bytes as "OutputData".
 * OnInvoke loads the key through TryGetPemKey first, then ReadFile gets the raw bytes through
 * ReadFileAsBytes and passes them to DecryptWithPem. Exceptions caught in ReadFile and
 * ReadFileAsBytes are reported through OnCompleted(e) and recorded in the shared readFailed field.
 * OnInvoke checks that field so it stops instead of going on to store output. A missing key or
 * empty decrypted result ends in a "File Is Empty" exception.
 */
namespace Vellalor.Activity.Common.Activities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.IO;
    using System.Threading;
    using Org.BouncyCastle.OpenSsl;
    using Org.BouncyCastle.Cms;
    using Org.BouncyCastle.Crypto;
    using Org.BouncyCastle.Crypto.Parameters;
    using Org.BouncyCastle.Security;
    using Vellalor.digiTICKET.Utilities;

    public class OpenSslEncryptedFileReading : Activity<OpenSslEncryptedFileReadingDef>
    {
        /// <summary>
        /// Set to true whenever ReadFile or ReadFileAsBytes catches an exception and reports it
        /// through OnCompleted(e); cleared at the start of each ReadFile call.
        /// </summary>
        private bool readFailed;

        public OpenSslEncryptedFileReading(OpenSslEncryptedFileReadingDef activityDef)
            : base(activityDef)
        { }
        /// <summary>
        /// When "InputData" is absent, the whole body is skipped and the activity completes with no
        /// "OutputData" value.
        /// </summary>
        protected override void OnInvoke()
        {
            string fileName;
            if (TryGetSourceValue("InputData", out fileName))
            {
                var fileBytes = default(byte[]);
                RsaPrivateCrtKeyParameters key;

                // If no key is configured, fileBytes stays null and the empty-file exception below
                // is thrown. Exceptions from loading the key are not caught here and leave
                // OnInvoke.
                if (TryGetPemKey(out key))
                {
                   fileBytes = ReadFile(fileName, key);
                   // A failed read was already reported through OnCompleted(e); stop here in that case.
                   if (readFailed)
                   {
                       return;
                   }
                }
                                  
                if (null != fileBytes && fileBytes.Length > 0)
                {
                    AddBytesToRepository(fileBytes);
                }
                else
                {
                    // Also reached when no recipient decrypts to any content.
                    throw new Exception(String.Format("File Is Empty"));
                }
            }
            // Reached on success and also when "InputData" was not found.
            OnCompleted();
        }
        private void AddBytesToRepository(byte[] bytes)
        {
            SetTargetValue("OutputData", bytes);
        }

      
        /// <summary>
        /// Attempt to read a file and turn it into a series of bytes
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private byte[] ReadFile(String fileName, RsaPrivateCrtKeyParameters key)
        {
            Byte[] bFile = null;
            Byte[] b = null;
            // Cleared here so that a failure from an earlier invocation does not make OnInvoke
            // stop this one.
            readFailed = false;
            if (String.IsNullOrEmpty(fileName))
            {
                throw new InvalidOperationException("File Name is blank");
            }
            
            try
            {
                // ReadFileAsBytes returns null after reporting its own failure. That null is
                // turned into the "cannot be opened" exception, which the catch below also
                // reports.
                b = ReadFileAsBytes(fileName);
                if (null == b || b.Length <=0)
                {
                    throw new InvalidOperationException(String.Format("File \"{0}\" cannot be opened", fileName));
                }

                // A null result here, meaning no key or no recipient content, is returned as null,
                // and OnInvoke reports it as an empty file.
                DecryptWithPem(b, key, out bFile);
            }
            catch (Exception e)
            {
                readFailed = true;
                OnCompleted(e);
            }

            /// Stream any exceptions back to the calling class
            return bFile;
        }

        private byte[] ReadFileAsBytes(String fileName)
        {
            Byte[] bFile = null;
            if (String.IsNullOrEmpty(fileName))
            {
                throw new InvalidOperationException("File Name is blank");
            }
            try
            {
                // Open the file and stream it into a byte array
                FileInfo fi = new FileInfo(fileName);
                Thread.Sleep(100);
                if (false == fi.Exists)
                {
                    throw new InvalidOperationException(String.Format("File \"{0}\" cannot be opened", fileName));
                }
                // Stream it into a byte array
                bFile = fi.Read();

            }
            catch (Exception e)
            {
                readFailed = true;
                OnCompleted(e);
            }

            // Stream any exceptions back to the calling class
            return bFile;
        }

        /// <summary>
        /// Attempts to create a PEM private key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private bool TryGetPemKey(out RsaPrivateCrtKeyParameters key)
        {
            // A non-empty PemFilePath takes precedence, and PemValue is read only when the path is
            // empty. With neither set, the method returns false.
            key = default(RsaPrivateCrtKeyParameters);
            if (true == String.IsNullOrEmpty(Def.PemFilePath))
            {
                if (!String.IsNullOrEmpty(Def.PemValue))
                {
                    using (StringReader sr = new StringReader(Def.PemValue))
                    {
                        PemReader pr = new PemReader(sr);

                        // ReadObject yields either a key pair, whose private half is taken, or a
                        // single key parameter, which is cast directly. A key that is not an RSA
                        // CRT private key makes the cast throw, and that exception leaves the
                        // method.
                        var pemdata = pr.ReadObject();
                        if (pemdata is AsymmetricCipherKeyPair)
                        {
                            var data = (AsymmetricCipherKeyPair)pemdata;
                            key = (RsaPrivateCrtKeyParameters)data.Private;
                        }
                        else
                        {
                            var data = (AsymmetricKeyParameter)pemdata;
                            key = (RsaPrivateCrtKeyParameters)data;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                try
                {
                    using (StreamReader sr = File.OpenText(Def.PemFilePath))
                    {
                        PemReader pr = new PemReader(sr);

                        var pemdata = pr.ReadObject();
                        if (pemdata is AsymmetricCipherKeyPair)
                        {
                            var data = (AsymmetricCipherKeyPair)pemdata;
                            key = (RsaPrivateCrtKeyParameters)data.Private;
                        }
                        else
                        {
                            var data = (AsymmetricKeyParameter)pemdata;
                            key = (RsaPrivateCrtKeyParameters)data;
                        }
                    }
                }
                catch (Exception e)
                {
                    // A missing file, a missing directory or denied access first shows a critical
                    // message naming the path. Every exception is then rethrown to OnInvoke.
                    if (e is FileNotFoundException || e is DirectoryNotFoundException || e is UnauthorizedAccessException)
                    {
                        MessageHandler.ShowCritical(String.Format("PEM file could not be found or you do not have access to open it. Please contact your IT Department and have them ensure that a PEM file can be found at the following location:\r\n.{0}", Def.PemFilePath), "PEM file not found.");
                    }
                    throw;
                }
            }

           
            // Text with no PEM object makes ReadObject return null, the cast leaves key null, and
            // the result is false.
            return (null != key);

        }

        /// <summary>
        /// Tries to decode then (data, key)
        /// </summary>
        /// <param name="cipherTextBytes"></param>
        /// <param name="key"></param>
        /// <param name="decodedBytes"></param>
        private static void DecryptWithPem(Byte[] cipherTextBytes, RsaPrivateCrtKeyParameters key, out byte[] decodedBytes)
        {
            decodedBytes = default(byte[]);
               // Without a key, decodedBytes keeps its null default.
               if (key != default(RsaPrivateCrtKeyParameters))
               {

                   CmsEnvelopedDataParser ed = new CmsEnvelopedDataParser(cipherTextBytes);

                   RecipientInformationStore recipientInformationStore = ed.GetRecipientInfos();

                   var decodedObject = new List<Byte[]>();

                   // Each recipient entry is tried with the same private key, and only non-empty
                   // decrypted content is collected.
                   foreach (RecipientInformation recipientInformation in recipientInformationStore.GetRecipients())
                   {
                       var content = recipientInformation.GetContent(key);
                       if (content.Length != 0)
                       {
                           // Content that decrypts to anything is kept as the raw decrypted bytes.
                           decodedObject.Add(content);
                       }
                   }

                   // Only the first collected content is returned. For example, with three
                   // recipients where only the second and third decrypt to data, the second one's
                   // bytes are returned.
                   if (decodedObject.Any())
                   {
                       //Found at least one acceptable return
                       decodedBytes = decodedObject[0];
                   }
               }
        }
    }
}
