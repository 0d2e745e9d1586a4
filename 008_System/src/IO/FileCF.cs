/*
 * Offers a static file API with the same member shapes as System.IO.File, and most public members
 * first reject null arguments with ArgumentNullException. Many members then just forward to File,
 * while reading, writing, appending, attribute reading and timestamp setting go through the Win32
 * helper on a SafeHandle that is opened for one call and disposed by a using block. Text members
 * encode or decode whole strings in memory, by default with the shared UTF-8 encoding that emits
 * no byte order mark. Replace is built from separate copy and delete steps and uses an optional
 * backup copy to restore the destination when a later step fails.
 */
using System.Native;
using System.Runtime.InteropServices;
using System.Text;

namespace System.IO
{
    /// <summary>
    /// Stateless apart from the shared default encoding, so members can be called in any order and
    /// from any thread that the underlying file calls allow.
    /// </summary>
    public static class FileCF
    {
        /// <summary>
        /// Read access with FileShare.Read lets other openers read the file at the same time but
        /// not write it while this handle is open.
        /// </summary>
        static SafeHandle OpenForRead(string path)
        {
            return Win32.CreateFile(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <summary>
        /// FileMode.Create asks for a new or emptied file, and FileShare.None keeps every other
        /// opener out until the handle is disposed.
        /// </summary>
        static SafeHandle OpenForWrite(string path)
        {
            return Win32.CreateFile(path, FileMode.Create, FileAccess.Write, FileShare.None); }

        /// <summary>
        /// Used only by AppendAll; FileMode.Append with write access positions writes after the
        /// existing content.
        /// </summary>
        static SafeHandle OpenForAppend(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            return Win32.CreateFile(path, FileMode.Append, FileAccess.Write, FileShare.None);
        }

        /// <summary>
        /// Writes the whole buffer in one TryWriteFile call. On failure, the parameterless
        /// Win32Exception takes its code from the last Win32 error, so no other native call may
        /// come between the write and the throw.
        /// </summary>
        static void AppendAll(string path, byte[] contents)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (contents == null) throw new ArgumentNullException("contents");

            using (var handle = OpenForAppend(path)) {
                int numberOfBytesWritten;
                if (!Win32.TryWriteFile(handle, contents, 0, contents.Length, out numberOfBytesWritten))
                    throw new System.ComponentModel.Win32Exception();
            }
        }

        public static void AppendAllText(string path, string contents)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (contents == null) throw new ArgumentNullException("contents");

            // Encodes with the shared UTF-8 encoding; GetBytes never adds a byte order mark, so
            // appended text carries no marker in the middle of the file.
            AppendAll(path, _Utf8Unmarked.GetBytes(contents));
        }

        public static void AppendAllText(string path, string contents, Encoding encoding)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (contents == null) throw new ArgumentNullException("contents");
            if (encoding == null) throw new ArgumentNullException("encoding");

            // The caller's encoding turns the whole string into bytes before the file is opened,
            // so an encoding failure leaves the file untouched.
            AppendAll(path, encoding.GetBytes(contents));
        }

        /// <summary>
        /// The members from here to OpenWrite, other than GetAttributes, add only the null checks
        /// and hand the rest to System.IO.File, so its exceptions and defaults apply unchanged.
        /// </summary>
        public static StreamWriter AppendText(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.AppendText(path);
        }

        public static void Copy(string sourceFileName, string destFileName)
        {
            if (sourceFileName == null) throw new ArgumentNullException("sourceFileName");
            if (destFileName == null) throw new ArgumentNullException("destFileName");
            
            // The two-argument File.Copy does not overwrite, so an existing destination makes it
            // throw.
            File.Copy(sourceFileName, destFileName);
        }

        public static void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            if (sourceFileName == null) throw new ArgumentNullException("sourceFileName");
            if (destFileName == null) throw new ArgumentNullException("destFileName");
            
            File.Copy(sourceFileName, destFileName, overwrite);
        }

        public static FileStream Create(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.Create(path);
        }

        public static FileStream Create(string path, int bufferSize)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.Create(path, bufferSize);
        }

        public static StreamWriter CreateText(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.CreateText(path);
        }

        public static void Delete(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            File.Delete(path);
        }

        public static bool Exists(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.Exists(path);
        }

        public static FileAttributes GetAttributes(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            // Attributes are read through the Win32 helper rather than File, unlike the setter
            // further down.
            return Win32.GetFileAttributes(path);
        }

        public static DateTime GetCreationTime(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.GetCreationTime(path);
        }

        public static DateTime GetCreationTimeUtc(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            // File returns local time, and ToUniversalTime converts it; with a local offset of +2
            // hours, 14:00 local comes back as 12:00 UTC. The other Utc getters below follow the
            // same pattern.
            return File.GetCreationTime(path).ToUniversalTime();
        }

        public static DateTime GetLastAccessTime(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.GetLastAccessTime(path);
        }

        public static DateTime GetLastAccessTimeUtc(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.GetLastAccessTime(path).ToUniversalTime();
        }

        public static DateTime GetLastWriteTime(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.GetLastWriteTime(path);
        }

        public static DateTime GetLastWriteTimeUtc(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.GetLastWriteTime(path).ToUniversalTime();
        }

        public static void Move(string sourceFileName, string destFileName)
        {
            if (sourceFileName == null) throw new ArgumentNullException("sourceFileName");
            if (destFileName == null) throw new ArgumentNullException("destFileName");

            File.Move(sourceFileName, destFileName);
        }

        public static FileStream Open(string path, FileMode mode)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.Open(path, mode);
        }

        public static FileStream Open(string path, FileMode mode, FileAccess access)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.Open(path, mode, access);
        }

        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.Open(path, mode, access, share);
        }

        public static FileStream OpenRead(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.OpenRead(path);
        }

        public static StreamReader OpenText(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.OpenText(path);
        }

        public static FileStream OpenWrite(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return File.OpenWrite(path);
        }

        public static void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName)
        {
            // Passing false means a failed backup copy is never swallowed in this overload.
            Replace(sourceFileName, destinationFileName, destinationBackupFileName, false);
        }

        public static void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName, bool ignoreMetadataErrors)
        {
            if (sourceFileName == null) throw new ArgumentNullException("sourceFileName");
            if (destinationFileName == null) throw new ArgumentNullException("destinationFileName");
            // Trim rejects names made only of whitespace, such as "   ", and IndexOfAny rejects
            // any character in Path.GetInvalidPathChars.
            if (sourceFileName.Trim().Length == 0 || sourceFileName.IndexOfAny(Path.GetInvalidPathChars()) != -1)
                throw new ArgumentException("sourceFileName");
            if (destinationFileName.Trim().Length == 0 || destinationFileName.IndexOfAny(Path.GetInvalidPathChars()) != -1)
                throw new ArgumentException("destinationFileName");
            var fullSource = Path.GetFullPath(sourceFileName);
            var fullDest = Path.GetFullPath(destinationFileName);
            // The directory checks run before the existence checks, so a directory path raises
            // IOException rather than FileNotFoundException.
            if (Directory.Exists(fullSource))
                throw new IOException(string.Format("{0} is a directory", sourceFileName));
            if (Directory.Exists(fullDest))
                throw new IOException(string.Format("{0} is a directory", destinationFileName));
            // Exists here is this class's own wrapper, called with the already-resolved full path.
            if (!Exists(fullSource))
                throw new FileNotFoundException(string.Format("{0} does not exist", sourceFileName));
            if (!Exists(fullDest))
                throw new FileNotFoundException(string.Format("{0} does not exist", destinationFileName));
            // Compared after GetFullPath so relative and absolute spellings of one file are
            // caught. The comparison ignores case, so spellings differing only in case also count.
            if (string.Equals(fullSource, fullDest, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Source and destination arguments are the same file.");

            // Stays null when no backup name is given, and the later steps use that null to skip
            // the backup entirely.
            var fullBackup = default(string);
            if (destinationBackupFileName != null) {
                if (destinationBackupFileName.Trim().Length == 0 || destinationBackupFileName.IndexOfAny(Path.GetInvalidPathChars()) != -1)
                    throw new ArgumentException("destinationBackupFileName");
                fullBackup = Path.GetFullPath(destinationBackupFileName);
                if (Directory.Exists(fullBackup))
                    throw new IOException(string.Format("{0} is a directory", destinationBackupFileName));
                // These two backup comparisons use plain string equality, so they compare case as
                // well, unlike the ignore-case check between source and destination above.
                if (fullSource == fullBackup)
                    throw new IOException("Source and backup arguments are the same file.");
                if (fullDest == fullBackup)
                    throw new IOException("Destination and backup arguments are the same file.");
            }

            // Becomes true only after the backup copy succeeds, and the cleanup and restore steps
            // below act only when it is true.
            var backup = false;
            if (fullBackup != null) {
                try {
                    // File.Copy without an overwrite flag throws if a file already exists at the
                    // backup path.
                    File.Copy(fullDest, fullBackup);
                    backup = true;
                }
                catch (Exception) {
                    // With ignoreMetadataErrors true, a failed backup is dropped and the replace
                    // goes on without one, leaving backup false.
                    if (ignoreMetadataErrors) {
                        // nothing...
                    }
                    else
                        throw;
                }
            }

            // The destination is removed first because the following File.Copy does not overwrite
            // an existing file.
            try {
                File.Delete(fullDest);
            }
            catch (Exception) {
                // The destination still exists at this point, so only the fresh backup is deleted
                // before rethrowing.
                if (backup)
                    File.Delete(fullBackup);
                throw;
            }

            try {
                // The source is copied, not moved, so it still exists after a successful Replace;
                // on success the backup file is kept at fullBackup.
                File.Copy(fullSource, fullDest);
            }
            catch (Exception) {
                // The destination can be restored only when a backup was made: it is copied back,
                // the backup is deleted, and the original exception is rethrown.
                if (backup) {
                    // recover the backup
                    File.Copy(fullBackup, fullDest);
                    File.Delete(fullBackup);
                }
                throw;
            }
        }

        public static void SetAttributes(string path, FileAttributes fileAttributes)
        {
            // Unlike GetAttributes, setting goes through File.
            if (path == null) throw new ArgumentNullException("path");
            
            // Set through File, as the desktop holds no Win32 wrapper for it.
            File.SetAttributes(path, fileAttributes);
        }

        public static void SetCreationTime(string path, DateTime creationTime)
        {
            if (path == null) throw new ArgumentNullException("path");
            // FileShare.Read is 1 and FileShare.ReadWrite is 3, so the combined flags equal 3, the
            // same as ReadWrite alone. Write access is needed for the time change, while sharing
            // still lets other openers read and write.
            using (var handle = Win32.CreateFile(path, FileMode.Open, FileAccess.Write, FileShare.Read | FileShare.ReadWrite)) {
                if (handle.IsInvalid) {
                    // The last Win32 error is read straight after the failed open, before any
                    // other native call can overwrite it. Not-found errors map to
                    // FileNotFoundException and everything else to Win32Exception.
                    var error = Runtime.InteropServices.Marshal.GetLastWin32Error();
                    if (error != (int)ERROR.FILE_NOT_FOUND && error != (int)ERROR.PATH_NOT_FOUND)
                        throw new System.ComponentModel.Win32Exception();
                    else
                        throw new FileNotFoundException();
                }
                // Only the creation slot gets a value here; the last-access and last-write setters
                // below fill the other two slots in the same way.
                Win32.SetFileTime(handle, creationTime, null, null);
            }
        }

        public static void SetCreationTimeUtc(string path, DateTime creationTimeUtc)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            // Converts to local time before calling the local setter; with a local offset of +2
            // hours, 12:00 UTC is passed on as 14:00. A value whose Kind is Local passes through
            // ToLocalTime unchanged.
            SetCreationTime(path, creationTimeUtc.ToLocalTime());
        }

        public static void SetLastAccessTime(string path, DateTime lastAccessTime)
        {
            if (path == null) throw new ArgumentNullException("path");
            // Uses the same open, error mapping and dispose steps as SetCreationTime, and the
            // error is likewise read at once after the failed open.
            using (var handle = Win32.CreateFile(path, FileMode.Open, FileAccess.Write, FileShare.Read | FileShare.ReadWrite)) {
                if (handle.IsInvalid) {
                    var error = Runtime.InteropServices.Marshal.GetLastWin32Error();
                    if (error != (int)ERROR.FILE_NOT_FOUND && error != (int)ERROR.PATH_NOT_FOUND)
                        throw new System.ComponentModel.Win32Exception();
                    else
                        throw new FileNotFoundException();
                }
                Win32.SetFileTime(handle, null, lastAccessTime, null);
            }
        }

        public static void SetLastAccessTimeUtc(string path, DateTime lastAccessTimeUtc)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            // Converts to local time the same way SetCreationTimeUtc does.
            SetLastAccessTime(path, lastAccessTimeUtc.ToLocalTime());
        }

        public static void SetLastWriteTime(string path, DateTime lastWriteTime)
        {
            if (path == null) throw new ArgumentNullException("path");
            // Uses the same open and error-mapping steps as the other time setters, with only the
            // last-write slot filled.
            using (var handle = Win32.CreateFile(path, FileMode.Open, FileAccess.Write, FileShare.Read | FileShare.ReadWrite)) {
                if (handle.IsInvalid) {
                    var error = Runtime.InteropServices.Marshal.GetLastWin32Error();
                    if (error != (int)ERROR.FILE_NOT_FOUND && error != (int)ERROR.PATH_NOT_FOUND)
                        throw new System.ComponentModel.Win32Exception();
                    else
                        throw new FileNotFoundException();
                }
                Win32.SetFileTime(handle, null, null, lastWriteTime);
            }
        }

        public static void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            // The conversion matches the other Utc setters, so all three Utc setters depend on the
            // machine's local time zone.
            SetLastWriteTime(path, lastWriteTimeUtc.ToLocalTime());
        }

        public static byte[] ReadAllBytes(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            var bytes = default(byte[]);
            using (var handle = OpenForRead(path)) {
                // The buffer is sized from the file length read through the handle, so a
                // zero-length file yields an empty array, and the size is cast to int.
                var count = (int)Win32.GetFileSize(handle);
                bytes = new byte[count];
                var read = default(int);
                // The whole file is requested in one TryReadFile call into the buffer sized above.
                if (!Win32.TryReadFile(handle, bytes, 0, count, out read))
                    throw new System.ComponentModel.Win32Exception();
            }
            return bytes;
        }

        public static string[] ReadAllLines(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            // Uses the shared UTF-8 encoding without a byte order mark as the default.
            return ReadAllLines(path, _Utf8Unmarked);
        }

        public static string[] ReadAllLines(string path, Encoding encoding)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (encoding == null) throw new ArgumentNullException("encoding");
            var text = ReadAllText(path, encoding);
            // The text is split only on the exact Environment.NewLine string, so a trailing
            // newline gives an empty last element. With NewLine as "\r\n", "a\r\nb\r\n" gives "a",
            // "b" and "".
            return text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        public static string ReadAllText(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            
            return ReadAllText(path, _Utf8Unmarked);
        }

        public static string ReadAllText(string path, Encoding encoding)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (encoding == null) throw new ArgumentNullException("encoding");
            // The whole file is loaded through ReadAllBytes before decoding, so memory use grows
            // with the file size.
            var bytes = ReadAllBytes(path);
            // GetString decodes every byte, including any byte order mark at the start, which then
            // appears as a leading U+FEFF character in the text.
            return encoding.GetString(bytes, 0, bytes.Length);
        }

        public static void WriteAllBytes(string path, byte[] bytes)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (bytes == null) throw new ArgumentNullException("bytes");
            
            // OpenForWrite replaces any existing content, so passing an empty array leaves an
            // empty file.
            using (var handle = OpenForWrite(path)) {
                var written = default(int);
                if (!Win32.TryWriteFile(handle, bytes, 0, bytes.Length, out written))
                    throw new System.ComponentModel.Win32Exception();
            }
        }

        /// <summary>
        /// Defaults to the shared UTF-8 encoding that writes no byte order mark.
        /// </summary>
        public static void WriteAllLines(string path, string[] contents)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (contents == null) throw new ArgumentNullException("contents");
            
            WriteAllLines(path, contents, _Utf8Unmarked);
        }

        public static void WriteAllLines(string path, string[] contents, Encoding encoding)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (contents == null) throw new ArgumentNullException("contents");
            if (encoding == null) throw new ArgumentNullException("encoding");
            
            // Lines are written one at a time through a single exclusive handle, so a failure part
            // way leaves the lines already written in the file.
            using (var handle = OpenForWrite(path)) {
                foreach (var content in contents) {
                    // Each line, including the last, is followed by Environment.NewLine; a null
                    // element becomes an empty line, because string concatenation treats null as
                    // empty.
                    var contentBytes = encoding.GetBytes(content + Environment.NewLine);
                    var written = default(int);
                    if (!Win32.TryWriteFile(handle, contentBytes, 0, contentBytes.Length, out written))
                        throw new System.ComponentModel.Win32Exception();
                }
            }
        }

        public static void WriteAllText(string path, string contents)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (contents == null) throw new ArgumentNullException("contents");
            
            // The default encoding makes StreamWriter write no byte order mark.
            WriteAllText(path, contents, _Utf8Unmarked);
        }

        public static void WriteAllText(string path, string contents, Encoding encoding)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (contents == null) throw new ArgumentNullException("contents");
            if (encoding == null) throw new ArgumentNullException("encoding");
            
            // Passing false for append overwrites the file. StreamWriter writes the encoding's
            // preamble, so an encoding that emits one, such as Encoding.UTF8, starts the file with
            // a byte order mark, while the default path writes none.
            using (var writer = new StreamWriter(path, false, encoding))
                writer.Write(contents);
        }

        /// <summary>
        /// UTF8Encoding(false) gives an empty preamble, so no byte order mark is written wherever
        /// the preamble is used.
        /// </summary>
        static readonly Encoding _Utf8Unmarked = new UTF8Encoding(false);

        /// <summary>
        /// The error flag on Obsolete makes any compiled call a compile error, so the throw is
        /// reached only through reflection; Decrypt below works the same way.
        /// </summary>
        [Obsolete("Not supported", true)]
        public static void Encrypt(string path)
        {
            throw new NotSupportedException();
        }

        [Obsolete("Not supported", true)]
        public static void Decrypt(string path)
        {
            throw new NotSupportedException();
        }
    }
}
