/*
 * Saves and loads a GroupedIdCollection, which maps distinct values to the integer ids that carry
 * them, as a binary file. Each file holds the last-modified timestamp and the group count, then
 * for every group a string of id ranges followed by the group's value, optionally encrypted. The
 * non-generic pair picks a binary formatter for a runtime Type, while the generic pair lets the
 * stream helpers serialize T directly. A reader must be given the same type and encryption flag
 * the writer used, because nothing written to the file records them. On any failure, both reading
 * and writing delete the file and rethrow, so a half-written or unreadable file is not left
 * behind.
 */
using System;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations.DistinctValues
{
    public class GroupedIdCollectionReaderWriter
    {
        /// <summary>
        /// This credential pair is handed to every encrypted read and write below, so any file
        /// encrypted here is read back with the identical pair.
        /// </summary>
        private const string USERNAME = "<USERNAME>";

        private const string PASSWORD = "<PASSWORD>";

        public static GroupedIdCollection Read(FileInfo file, Type type, System.Collections.IComparer comparer, bool isEncrypted)
        {
            // FileInfo caches its state, so Refresh is needed before Exists reflects the file as
            // it is on disk now.
            file.Refresh();
            if (!file.Exists)
            {
                throw new FileNotFoundException(file.FullName);
            }
            DebugX.WriteLine(string.Format("Reading distinct values file \"{0}\"", file.Name));
            var g = new GroupedIdCollection(comparer);
            try
            {
                // The formatter is chosen from the runtime type and serializes each group value,
                // so it must match the type the file was written with.
                var feb = BinaryTypeFormatter.GetDefaultFormatter(type);
                using (Stream fs = file.OpenRead())
                {
                    // The field order must mirror Write exactly: timestamp, count, and then count
                    // pairs of id string and value.
                    var wwt = fs.ReadSerialized<DateTime>();
                    g.SetLastModified(wwt);
                    var cnt = fs.ReadSerialized<int>();
                    // A zero count is rejected, so a file written from an empty collection fails
                    // here and the catch below deletes it.
                    if (cnt == 0)
                    {
                        throw new InvalidOperationException("Distinct values file is empty");
                    }
                    for (int cntx = 0; cntx < cnt; cntx++)
                    {
                        // The ids are stored in RangeCollection's string form and expanded back
                        // into individual ids through Items.
                        var ids = RangeCollection<int>.Parse(fs.ReadSerialized<string>());
                        object ohh;
                        if (isEncrypted)
                        {
                            ohh = fs.ReadSerializedEncrypted(feb, USERNAME, PASSWORD);
                        }
                        else
                        {
                            ohh = fs.ReadSerialized(feb);
                        }
                        // For example, with cnt 3 the loop reads three (ids, value) pairs and adds
                        // three groups, each keyed by its value.
                        g.Add(ohh, ids.Items);
                    }
                }
                DebugX.WriteLine(string.Format("Reading distinct values file \"{0}\" - Completed", file.Name));
            }
            catch (Exception)
            {
                // Any read error, including the empty-file check, removes the file so the bad data
                // is not read again, and the original exception is then rethrown.
                if (file.Exists)
                {
                    file.Delete();
                    file.Refresh();
                }
                throw;
            }
            return g;
        }

        /// <summary>
        /// Writes the layout Read expects, using a formatter for the given runtime type, which must
        /// match the type later passed to Read.
        /// </summary>
        public static void Write(FileInfo file, Type type, GroupedIdCollection groupedIdCollection, bool isEncrypted)
        {
            try
            {
                DebugX.WriteLine(string.Format("Saving distinct values \"{0}\"", file.Name));
                // FileInfo.OpenWrite does not truncate, so without this delete an older, longer
                // file would leave stale trailing bytes after the new data.
                if (file.Exists)
                {
                    file.Delete();
                }
                var feb = BinaryTypeFormatter.GetDefaultFormatter(type);
                using (var fs = file.OpenWrite())
                {
                    fs.WriteSerialized(groupedIdCollection.LastModified);
                    // Writing the count up front tells Read how many pairs follow, so it must
                    // equal the number of groups enumerated below.
                    fs.WriteSerialized(groupedIdCollection.Count);
                    foreach (var group in groupedIdCollection)
                    {
                        // A group with no ids writes an empty string instead of building a
                        // RangeCollection.
                        var idsString = group.Any()
                                            ? new RangeCollection<int>(group).ToString()
                                            : string.Empty;
                        var objValue = group.Key;
                        // The id string is written before the value, matching the order in which
                        // Read consumes them.
                        fs.WriteSerialized(idsString);
                        if (isEncrypted)
                        {
                            fs.WriteSerializedEncrypted(feb, objValue, USERNAME, PASSWORD);
                        }
                        else
                        {
                            fs.WriteSerialized(feb, objValue);
                        }
                    }
                }
                DebugX.WriteLine(string.Format("Finished creating grouped ids \"{0}\"", file.Name));
            }
            catch (Exception)
            {
                // A failure partway through writing deletes the partial file and rethrows.
                if (file.Exists)
                {
                    file.Delete();
                    file.Refresh();
                }
                throw;
            }
        }

        /// <summary>
        /// This is the generic counterpart of the Type-based Read, with the same layout and failure
        /// handling, but values are deserialized as T by the stream helpers instead of through an
        /// explicit formatter.
        /// </summary>
        public static GroupedIdCollection<T> Read<T>(FileInfo file, System.Collections.Generic.IComparer<T> comparer, bool isEncrypted)
        {
            file.Refresh();
            if (!file.Exists)
            {
                throw new FileNotFoundException(file.FullName);
            }
            DebugX.WriteLine(string.Format("Reading distinct values file \"{0}\"", file.Name));
            var g = new GroupedIdCollection<T>(comparer);
            try
            {
                using (Stream fs = file.OpenRead())
                {
                    var wwt = fs.ReadSerialized<DateTime>();
                    g.SetLastModified(wwt);
                    var cnt = fs.ReadSerialized<int>();
                    if (cnt == 0)
                    {
                        throw new InvalidOperationException("Distinct values file is empty");
                    }
                    for (int cntx = 0; cntx < cnt; cntx++)
                    {
                        var ids = RangeCollection<int>.Parse(fs.ReadSerialized<string>());
                        T ohh;
                        if (isEncrypted)
                        {
                            ohh = fs.ReadSerializedEncrypted<T>(USERNAME, PASSWORD);
                        }
                        else
                        {
                            ohh = fs.ReadSerialized<T>();
                        }
                        g.Add(ohh, ids.Items);
                    }
                }
                DebugX.WriteLine(string.Format("Reading distinct values file \"{0}\" - Completed", file.Name));
            }
            catch (Exception)
            {
                if (file.Exists)
                {
                    file.Delete();
                    file.Refresh();
                }
                throw;
            }
            return g;
        }

        /// <summary>
        /// This is the generic counterpart of the Type-based Write, and its files are read back
        /// with the generic Read given the same T and the same encryption flag.
        /// </summary>
        public static void Write<T>(FileInfo file, GroupedIdCollection<T> groupedIdCollection, bool isEncrypted)
        {
            try
            {
                DebugX.WriteLine(string.Format("Saving distinct values \"{0}\"", file.Name));
                if (file.Exists)
                {
                    file.Delete();
                }
                using (var fs = file.OpenWrite())
                {
                    fs.WriteSerialized(groupedIdCollection.LastModified);
                    fs.WriteSerialized(groupedIdCollection.Count);
                    foreach (var group in groupedIdCollection)
                    {
                        var idsString = group.Any()
                                            ? new RangeCollection<int>(group).ToString()
                                            : string.Empty;
                        var objValue = group.Key;
                        fs.WriteSerialized(idsString);
                        if (isEncrypted)
                        {
                            fs.WriteSerializedEncrypted(objValue, USERNAME, PASSWORD);
                        }
                        else
                        {
                            fs.WriteSerialized(objValue);
                        }
                    }
                }
                DebugX.WriteLine(string.Format("Finished creating grouped ids \"{0}\"", file.Name));
            }
            catch (Exception)
            {
                if (file.Exists)
                {
                    file.Delete();
                    file.Refresh();
                }
                throw;
            }
        }
    }
}
