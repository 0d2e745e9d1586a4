using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.AAMVA;
using MelmeVel.DLIDLib.Validation;
using MelmeVel.DLIDLib.UnitNormalization;

namespace MelmeVel.DLIDLib.Reporting
{
    /// <summary>
    /// Provides methods to assist in reporting users who have not supported a good identification.
    /// </summary>
    public sealed class Reporter
    {
        /// <summary>
        /// Creates a new instance of the DLIDLib.Reporting.Reporter class.
        /// </summary>
        public Reporter(){}

        #region EncryptRawData
        /// <summary>
        /// Encrypts the supplied data.
        /// </summary>
        /// <param name="RawData">The plain-text string data to encrypt.</param>
        /// <returns>Base64 encoded data string.</returns>
        /// <remarks>This method uses DLIDLib's embedded, pre-generated RSA public key.</remarks>
        public static string EncryptRawData(string RawData)
        {
            if (string.IsNullOrEmpty(RawData))
            {
                throw new ArgumentException("Data cannot be null (nothing) or empty.", nameof(RawData));
            }

            // encrypt the data
            string f, chunk;
            int chunkSize, offset = 0;

            RSACryptoServiceProvider RSA = new RSACryptoServiceProvider(384);
            chunkSize = 102;  //maximum byte sequence processed in a single step
            StringBuilder sb = new StringBuilder();

            RSA.PersistKeyInCsp = false;

            using (Stream bel = Assembly.GetExecutingAssembly().GetManifestResourceStream("MelmeVel.DLIDLib.Assets.publickey.blob"))
            {
                byte[] blob = new byte[(int)(bel.Length - 1 + 1)];
                bel.Read(blob, 0, (int)bel.Length);
                bel.Close();
                RSA.ImportCspBlob(blob);
            }

            do
            {
                chunk = RawData.Substring(offset, Math.Min(chunkSize, RawData.Length - offset));
                sb.Append(Convert.ToBase64String(RSA.Encrypt(Encoding.Default.GetBytes(chunk), false)));
                offset += chunkSize;
            } while (offset < RawData.Length);

            f = sb.ToString();
            
            return f;
        }
        #endregion



        /// <summary>
        /// Returns a redacted version of the raw string data from an identification card.
        /// </summary>
        /// <param name="RawData">The source data read from a document's identification card.</param>
        /// <param name="AdditionalData">Additional pieces of data read from the card to mask.</param>
        /// <remarks>This method attempts to parse the full document. In order to do so,
        /// you need to provide a valid DLIDLib license.
        /// If the raw data cannot be parsed, try the version of MaskRawData which takes in
        /// explicit name, addresses, and id data to mask.</remarks>
        public static string MaskRawData(string RawData, params string[] AdditionalData)
        {
            IIdentification ID = Parser.Parse(RawData);
            string d;

            if (ID is DLID_PDF1)
            {
                // mask both the mailing and the residence address.
                var PDF = (DLID_PDF1)ID;
                d = MaskRawData(RawData, PDF.Name, new Address[]{PDF.MailingAddress, PDF.ResidenceAddress}, PDF.IdNumber, PDF.SSN, AdditionalData);
            }
            else
            {
                d = MaskRawData(RawData, ID.Name, new Address[]{ID.Address}, ID.IdNumber, null, AdditionalData);
            }

            return d;
        }

        /// <summary>
        /// Redacts the source data to hide the name, address, and identification information.
        /// </summary>
        /// <param name="RawData">The read data.</param>
        /// <param name="Name">The holders name.</param>
        /// <param name="Addresses">An array of addresses to mask.</param>
        /// <param name="IdNumber">The document identification number.</param>
        /// <param name="SSN">The social security number, if exists.</param>
        /// <param name="AdditionalData">Additional pieces of data read from the card to mask.</param>
        /// <remarks>This method masks the source data based upon what is submitted to it. Any piece of data unsubmitted
        /// will not be masked.</remarks>
        public static string MaskRawData(string RawData, Name Name, Address[] Addresses, string IdNumber, string SSN, params string[] AdditionalData)
        {
            string r = RawData;

            if (Name != Name.Empty)
            {
                if (!string.IsNullOrEmpty(Name.LastName))
                {
                    r = r.Replace(Name.LastName, MaskText(Name.LastName, MaskCodes.LastName));
                }

                if (!string.IsNullOrEmpty(Name.FirstName))
                {
                    r = r.Replace(Name.FirstName, MaskText(Name.FirstName, MaskCodes.FirstName));
                }

                if (!string.IsNullOrEmpty(Name.MiddleNames))
                {
                    if (Name.MiddleNames.Length > 1)
                    {
                        r = r.Replace(Name.MiddleNames, MaskText(Name.MiddleNames, MaskCodes.MiddleName));
                    }
                }
            }

            if (Addresses != null)
            {
                foreach (var add in Addresses)
                {
                    if (add != Address.Empty)
                    {
                        if (!string.IsNullOrEmpty(add.Address1))
                        {
                            r = r.Replace(add.Address1, MaskText(add.Address1, MaskCodes.Address));
                        }

                        if (!string.IsNullOrEmpty(add.Address2))
                        {
                            r = r.Replace(add.Address2, MaskText(add.Address2, MaskCodes.Address));
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(IdNumber))
            {
                r = r.Replace(IdNumber, MaskText(IdNumber, MaskCodes.IdNum_Letter, MaskCodes.IdNum_Digit));
            }

            if (!string.IsNullOrEmpty(SSN))
            {
                r = r.Replace(SSN, MaskText(SSN, MaskCodes.Letter, MaskCodes.Digit));
            }

            foreach (string data in AdditionalData)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    if (data.Length > 1)
                    {
                        r = r.Replace(data, MaskText(data, MaskCodes.Letter, MaskCodes.Digit));
                    }
                }
            }

            return r;
        }

        internal static string MaskText(string Value, char Letter, char Digit = '\0')
        {
            string masked = string.Empty;

            for (int i = 0; i <= Value.Length - 1; i++)
            {
                if (char.IsLetter(Value, i))
                {
                    masked += Letter;
                }
                else if (char.IsDigit(Value, i) && Digit != '\0')
                {
                    masked += Digit;
                }
                else
                {
                    masked += Value[i];
                }
            }

            return masked;
        }

        internal sealed class MaskCodes
        {
            public const char LastName = '\x15';
            public const char FirstName = '\x16';
            public const char MiddleName = '\x17';
            public const char Address = '\x18';
            public const char IdNum_Digit = '\x13';
            public const char IdNum_Letter = '\x04';
            public const char Digit = '\x05';
            public const char Letter = '\x06';
        }
    }
}
