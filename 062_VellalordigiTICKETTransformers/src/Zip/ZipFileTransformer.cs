/*
 * Adds data items or named streams as entries to a zip file on disk and then saves it. If the file
 * already exists it is opened, otherwise a new archive is created. Directory items become
 * directory entries, and their children are added recursively under the directory path. A
 * directory name that already exists gets a numeric suffix from
 * ZipTransformer.EnsureUniqueDirectoryName. The two public Zip overloads total different things:
 * the IDataInfo path sums uncompressed byte counts, while the key-value path sums each entry's
 * CompressedSize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using ZipFile = Ionic.Zip.ZipFile;

namespace Vellalor.digiTICKET.Transformers.Zip
{
    public class ZipFileTransformer : ITransformer<string, IEnumerable<IDataInfo>, bool>
    {
        public bool Transform(string fileName, IEnumerable<IDataInfo> dataInfos)
        {
            // Reports true only when the added file entries have a non-zero size in
            // total. Directories alone, or no items, give false.
            return Zip(fileName, dataInfos) > 0;
        }

        /// <summary>
        /// An existing file is read, so new entries are added alongside its current content.
        /// Otherwise a new archive is created under fileName and written on Save.
        /// </summary>
        private static ZipFile GetZipFile(string fileName)
        {
            return (File.Exists(fileName))
                       ? ZipFile.Read(fileName)
                       : new ZipFile(fileName);
        }

        public static long Zip(string fileName, IEnumerable<IDataInfo> values)
        {
            using (var zipFile = GetZipFile(fileName))
            {
                // If adding entries throws, Save is never reached and this call does not write to
                // the file.
                long retVal = Zip(zipFile, values);

                zipFile.Save();

                return retVal;
            }
        }

        public static long Zip(string fileName, IEnumerable<KeyValuePair<string, Stream>> values)
        {
            using (var zipFile = GetZipFile(fileName))
            {
                long retVal = Zip(zipFile, values);
                zipFile.Save();

                return retVal;
            }
        }

        private static long Zip([NotNull] ZipFile zipFile, [NotNull] IEnumerable<KeyValuePair<string, Stream>> values)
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
            foreach (KeyValuePair<string, Stream> value in values)
            {
                ZipEntry entry = zipFile.AddEntry(value.Key, value.Value);
                // Adds the CompressedSize the entry reports immediately after AddEntry, before
                // Save.
                retVal += entry.CompressedSize;
            }

            return retVal;
        }

        private static long Zip([NotNull] ZipFile zipFile, [NotNull] IEnumerable<IDataInfo> values)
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
                // A null parent path makes each top-level item use its Name unchanged as the entry
                // name.
                retVal += AddDataInfo(zipFile, null, value);
            }

            return retVal;
        }

        private static long AddDataInfo(ZipFile zip, string currentPathInArchive, IDataInfo dataInfo)
        {
            long retVal = 0;

            // Nested names join the parent path and the item name with Path.Combine, which uses
            // the platform's directory separator.
            string entryName = string.IsNullOrEmpty(currentPathInArchive)
                                   ? dataInfo.Name
                                   : Path.Combine(currentPathInArchive, dataInfo.Name);

            var dataInfoAsDirectoryDataInfo = dataInfo as DirectoryDataInfo;
            if (dataInfoAsDirectoryDataInfo != null)
            {
                // The name is replaced before the recursion, so children go under the renamed
                // path. For example, if "docs" already exists, the children go under "docs_1".
                entryName = ZipTransformer.EnsureUniqueDirectoryName(zip, entryName);
                zip.AddDirectoryByName(entryName);

                foreach (IDataInfo element in dataInfoAsDirectoryDataInfo)
                {
                    retVal += AddDataInfo(zip, entryName, element);
                }
            }
            else
            {
                // A file item's content is copied into a temporary stream, rewound, and turned
                // into a byte array. The array lets the temporary stream be disposed when the
                // using block ends.
                using (Stream stream = new TemporaryStreamProvider().GetItem())
                {
                    dataInfo.ReadAll(stream);
                    stream.Seek(0, SeekOrigin.Begin);

                    byte[] bytes = stream.ToByteArray();
                    zip.AddEntry(entryName, bytes);

                    // Counts uncompressed bytes, unlike ZipTransformer.AddDataInfo, which adds
                    // CompressedSize.
                    retVal += bytes.Length;
                }
            }

            return retVal;
        }
    }
}
