/*
 * Produces zip bytes from data items and provides two helpers used with an open ZipFile. One is a
 * recursive adder for directory items; the other is a unique directory name generator, which
 * ZipFileTransformer also uses. Transform and Zip(value) pass through ZipStreamTransformer, so
 * they add items flat. Recursive directory handling is reached only through Zip(values, zipFile),
 * which sums CompressedSize and leaves saving to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Vellalor.digiTICKET.Transformers.Zip;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Transformers.Zip
{
    internal class ZipTransformer : ITransformer<IEnumerable<IDataInfo>, byte[]>
    {
        public byte[] Transform(IEnumerable<IDataInfo> value)
        {
            return Zip(value);
        }

        /// <summary>
        /// Mirrors ZipFileTransformer.AddDataInfo, except that file entries add their
        /// CompressedSize as reported right after AddEntry.
        /// </summary>
        private static long AddDataInfo(ZipFile zip, string currentPathInArchive, IDataInfo dataInfo)
        {
            long retVal = 0;

            string entryName = string.IsNullOrEmpty(currentPathInArchive)
                                   ? dataInfo.Name
                                   : Path.Combine(currentPathInArchive, dataInfo.Name);

            var dataInfoAsDirectoryDataInfo = dataInfo as DirectoryDataInfo;
            if (dataInfoAsDirectoryDataInfo != null)
            {
                entryName = EnsureUniqueDirectoryName(zip, entryName);
                zip.AddDirectoryByName(entryName);

                foreach (IDataInfo element in dataInfoAsDirectoryDataInfo)
                {
                    retVal += AddDataInfo(zip, entryName, element);
                }
            }
            else
            {
                using (Stream stream = new TemporaryStreamProvider().GetItem())
                {
                    dataInfo.ReadAll(stream);
                    stream.Seek(0, SeekOrigin.Begin);

                    ZipEntry entry = zip.AddEntry(entryName,
                                                  stream.ToByteArray()
                        );

                    retVal += entry.CompressedSize;
                }
            }

            return retVal;
        }

        public static string EnsureUniqueDirectoryName([NotNull] ZipFile zip, [NotNull] string directoryNameInArchive)
        {
            if (zip == null)
            {
                throw new ArgumentNullException("zip");
            }
            if (directoryNameInArchive == null)
            {
                throw new ArgumentNullException("directoryNameInArchive");
            }

            string retVal = directoryNameInArchive;
            // A trailing slash is removed, and each existing entry name is compared
            // case-insensitively against the candidate with "/" appended. That form is how
            // directory entries are matched here.
            if (retVal[retVal.Length - 1] == '/')
            {
                retVal = retVal.Remove(retVal.Length - 1, 1);
            }

            {
                int i = 1;

                while (zip.EntryFileNames.Any(
                    x => string.Equals(x, retVal + "/", StringComparison.OrdinalIgnoreCase)))
                {
                    // The counter starts at 1, and each candidate appends it to the original name
                    // rather than to the previous candidate. For example, if "DOCS/" and "docs_1/"
                    // exist, the input "docs" gives "docs_2".
                    retVal = string.Format(@"{0}_{1}", directoryNameInArchive, i++);
                }
            }

            return retVal;
        }

        public static byte[] Zip(IEnumerable<IDataInfo> value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // A fresh stream starts empty at position 0, so the returned bytes are exactly the
            // archive that ZipStreamTransformer wrote.
            using (Stream stream = new TemporaryStreamProvider().GetItem())
            {
                var transformer = new ZipStreamTransformer();
                transformer.Transform(value, stream);

                return stream.ToByteArray();
            }
        }

        /// <summary>
        /// This only adds entries; the caller must Save and dispose zipFile.
        /// </summary>
        public static long Zip([NotNull] IEnumerable<IDataInfo> values, [NotNull] ZipFile zipFile)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            if (zipFile == null)
            {
                throw new ArgumentNullException("zipFile");
            }

            long retVal = 0;

            foreach (IDataInfo value in values)
            {
                retVal += AddDataInfo(zipFile, null, value);
            }

            return retVal;
        }
    }
}
