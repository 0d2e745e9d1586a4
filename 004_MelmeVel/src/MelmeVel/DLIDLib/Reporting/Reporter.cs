/*
 * Produces shareable forms of raw identification data: an RSA-encrypted Base64 string, or a copy
 * of the raw text with personal fields overwritten by mask characters. Masking can take the values
 * to hide directly or obtain them by running Parser.Parse on the same text. Each value found is
 * replaced everywhere it occurs by a same-length masked copy made by Mask.
 */
using System;
using System.Web.Security;
using App;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.AAMVA;
using MelmeVel.DLIDLib.Canada;
using MelmeVel.DLIDLib.GhostImaging;
using MelmeVel.DLIDLib.Licensing;
using MelmeVel.DLIDLib.Military;
using MelmeVel.DLIDLib.Other;
using MelmeVel.DLIDLib.Reporting;
using MelmeVel.DLIDLib.TravelDocuments;
using MelmeVel.DLIDLib.UnitNormalization;
using MelmeVel.DLIDLib.Validation;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
namespace MelmeVel.DLIDLib.Reporting
{
    public sealed class Reporter
    {
        public Reporter()
        {
        }

        /// <summary>
        /// Null or empty input is rejected, which also ensures the loop below always has at least
        /// one character to encrypt.
        /// </summary>
        public static string EncryptRawData(string RawData)
        {
            if (string.IsNullOrEmpty(RawData))
            {
                throw new ArgumentException(StringTable.Get(13512), StringTable.Get(1882));
            }

            // ImportCspBlob below replaces the key generated here, so the effective key size comes
            // from the embedded resource.
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(384);
            // With PKCS#1 v1.5 padding (fOAEP false), each chunk, once encoded with
            // Encoding.Default, must fit in one block of the imported key, which is the key size
            // in bytes minus 11.
            int chunkSize = 102;
            StringBuilder builder = new StringBuilder();
            rsa.PersistKeyInCsp = false;
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringTable.Get(13569)))
            {
                byte[] blob = new byte[(int)stream.Length];
                stream.Read(blob, 0, (int)stream.Length);
                stream.Close();
                rsa.ImportCspBlob(blob);
            }

            int offset = 0;
            // Example: 250 characters gives chunks of 102, 102 and 46 characters. Each ciphertext
            // block has the key's fixed length, so the Base64 pieces are the same length and are
            // joined with no separator.
            do
            {
                string chunk = RawData.Substring(offset, Math.Min(chunkSize, RawData.Length - offset));
                builder.Append(Convert.ToBase64String(rsa.Encrypt(Encoding.Default.GetBytes(chunk), false)));
                offset += chunkSize;
            } while (offset < RawData.Length);

            return builder.ToString();
        }

        /// <summary>
        /// Parsing goes through Parser.Parse, so this overload needs a license and throws on any
        /// input that Parse rejects. DLID_PDF1 results also supply a residence address and an SSN;
        /// every other type supplies one address and no SSN.
        /// </summary>
        public static string MaskRawData(string RawData, params string[] AdditionalData)
        {
            IIdentification id = Parser.Parse(RawData);
            DLID_PDF1 pdf = id as DLID_PDF1;
            if (pdf != null)
            {
                return MaskRawData(RawData, ((DLID_PDF)pdf).Name, new Address[] { pdf.MailingAddress, pdf.ResidenceAddress }, pdf.IdNumber, pdf.SSN, AdditionalData);
            }
            return MaskRawData(RawData, id.Name, new Address[] { id.Address }, id.IdNumber, null, AdditionalData);
        }

        /// <summary>
        /// The replacements run in sequence on the growing result, and String.Replace hits every
        /// occurrence. Because Mask keeps the length, every character position in the raw data
        /// stays where it was.
        /// </summary>
        public static string MaskRawData(string RawData, Name Name, Address[] Addresses, string IdNumber, string SSN, params string[] AdditionalData)
        {
            string result = RawData;
            if (Name != Name.Empty)
            {
                if (!string.IsNullOrEmpty(Name.LastName))
                {
                    result = result.Replace(Name.LastName, Mask(Name.LastName, MaskCharacters.LastName));
                }
                if (!string.IsNullOrEmpty(Name.FirstName))
                {
                    result = result.Replace(Name.FirstName, Mask(Name.FirstName, MaskCharacters.FirstName));
                }
                // A one-character value is skipped here and in AdditionalData, since replacing it
                // would mask that character everywhere in the text.
                if (!string.IsNullOrEmpty(Name.MiddleNames) && Name.MiddleNames.Length > 1)
                {
                    result = result.Replace(Name.MiddleNames, Mask(Name.MiddleNames, MaskCharacters.MiddleName));
                }
            }

            if (Addresses != null)
            {
                foreach (Address address in Addresses)
                {
                    if (address == Address.Empty)
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(address.Address1))
                    {
                        result = result.Replace(address.Address1, Mask(address.Address1, MaskCharacters.Address));
                    }
                    if (!string.IsNullOrEmpty(address.Address2))
                    {
                        result = result.Replace(address.Address2, Mask(address.Address2, MaskCharacters.Address));
                    }
                }
            }

            if (!string.IsNullOrEmpty(IdNumber))
            {
                // Letters and digits of the ID number get different mask characters, while
                // separators such as '-' are kept.
                result = result.Replace(IdNumber, Mask(IdNumber, MaskCharacters.IdNum_Letter, MaskCharacters.IdNum_Digit));
            }

            if (!string.IsNullOrEmpty(SSN))
            {
                result = result.Replace(SSN, Mask(SSN, MaskCharacters.Letter, MaskCharacters.Digit));
            }

            foreach (string data in AdditionalData)
            {
                if (!string.IsNullOrEmpty(data) && data.Length > 1)
                {
                    result = result.Replace(data, Mask(data, MaskCharacters.Letter, MaskCharacters.Digit));
                }
            }

            return result;
        }

        /// <summary>
        /// Letters become letterMask. Digits become digitMask only when one is given; with the
        /// default '\0' they are copied unchanged, as for names and addresses. Example:
        /// Mask("A1-2", L, D) gives L, D, '-', D.
        /// </summary>
        internal static string Mask(string value, char letterMask, char digitMask = '\0')
        {
            string result = string.Empty;
            for (int i = 0; i <= value.Length - 1; i++)
            {
                if (char.IsLetter(value, i))
                {
                    result += letterMask.ToString();
                }
                else if (char.IsDigit(value, i) && digitMask != '\0')
                {
                    result += digitMask.ToString();
                }
                else
                {
                    result += value[i].ToString();
                }
            }
            return result;
        }
        
        #region constants
        /// <summary>
        /// All of these are control characters, for which char.IsLetter and char.IsDigit are false,
        /// so text that is already masked does not change if Mask runs on it again.
        /// </summary>
        internal sealed class MaskCharacters
        {
            public const Char LastName = '\u0015';
            public const Char FirstName = '\u0016';
            public const Char MiddleName = '\u0017';
            public const Char Address = '\u0018';
            public const Char IdNum_Digit = '\u0013';
            public const Char IdNum_Letter = '\u0004';
            public const Char Digit = '\u0005';
            public const Char Letter = '\u0006';
        }
        #endregion
    }
}
