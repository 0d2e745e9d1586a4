/*
 * Wraps a DirectoryInfo and forwards nearly every member to it. It also carries a user name and
 * password, which this class never uses itself but hands on unchanged to every
 * EncryptedDirectoryInfo and EncryptedFileInfo it creates. Parent, Root, subdirectory creation,
 * GetDirectories, GetFiles and CreateFile all wrap their results this way, so the credentials
 * follow the directory tree without being passed again. The GetFileSystemInfos overloads are the
 * exception and return plain FileSystemInfo objects.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;

namespace Vellalor.digiTICKET.Utilities.IO
{
    public class EncryptedDirectoryInfo
    {
        /// <summary>
        /// This is the single DirectoryInfo that every member reads from or acts on, and it is set
        /// only by the private constructor.
        /// </summary>
        private DirectoryInfo _DirectoryInfo;
        /// <summary>
        /// The credentials are stored as given, with no null checks, and passed into each wrapper
        /// built from this instance.
        /// </summary>
        private readonly String _UserName;
        private readonly String _Password;

        public String FullName
        {
            get { return _DirectoryInfo.FullName; }
        }

        public String Extension
        {
            get { return _DirectoryInfo.Extension; }
        }

        public DateTime CreationTime
        {
            // The time and attribute properties read and write through to the wrapped
            // DirectoryInfo, which caches file-system state on first read; call Refresh to see
            // changes made since.
            get { return _DirectoryInfo.CreationTime; }
            set { _DirectoryInfo.CreationTime = value; }
        }

        public DateTime CreationTimeUtc
        {
            get { return _DirectoryInfo.CreationTimeUtc; }
            set { _DirectoryInfo.CreationTimeUtc = value; }
        }

        public DateTime LastAccessTime
        {
            get { return _DirectoryInfo.LastAccessTime; }
            set { _DirectoryInfo.LastAccessTime = value; }
        }

        public DateTime LastAccessTimeUtc
        {
            get { return _DirectoryInfo.LastAccessTimeUtc; }
            set { _DirectoryInfo.LastAccessTimeUtc = value; }
        }

        public DateTime LastWriteTime
        {
            get { return _DirectoryInfo.LastWriteTime; }
            set { _DirectoryInfo.LastWriteTime = value; }
        }

        public DateTime LastWriteTimeUtc
        {
            get { return _DirectoryInfo.LastWriteTimeUtc; }
            set { _DirectoryInfo.LastWriteTimeUtc = value; }
        }

        public FileAttributes Attributes
        {
            get { return _DirectoryInfo.Attributes; }
            set { _DirectoryInfo.Attributes = value; }
        }

        public String Name
        {
            get { return _DirectoryInfo.Name; }
        }

        public EncryptedDirectoryInfo Parent
        {
            // Each call builds a new wrapper carrying the same credentials, or returns null at a root.
            get { return _DirectoryInfo.Parent == null ? null : new EncryptedDirectoryInfo(_DirectoryInfo.Parent, _UserName, _Password); }
        }

        public Boolean Exists
        {
            get { return _DirectoryInfo.Exists; }
        }

        public EncryptedDirectoryInfo Root
        {
            // Unlike Parent, Root never returns null, and each read allocates a new wrapper.
            get { return new EncryptedDirectoryInfo(_DirectoryInfo.Root, _UserName, _Password); }
        }

        /// <summary>
        /// Only a path is needed, and constructing a DirectoryInfo does not touch the disk, so the
        /// directory need not exist yet.
        /// </summary>
        public EncryptedDirectoryInfo(String path, String userName, String password)
            : this(new DirectoryInfo(path), userName, password) {}

        /// <summary>
        /// Every member that wraps a DirectoryInfo obtained from the file system goes through here
        /// and passes the credentials of the instance it came from.
        /// </summary>
        private EncryptedDirectoryInfo(DirectoryInfo directoryInfo, String userName, String password)
        {
            _DirectoryInfo = directoryInfo;
            _UserName = userName;
            _Password = password;
        }

        public EncryptedDirectoryInfo CreateSubdirectory(String path)
        {
            // The subdirectory is created on disk at once and returned wrapped with this
            // instance's credentials.
            return new EncryptedDirectoryInfo(_DirectoryInfo.CreateSubdirectory(path), _UserName, _Password);
        }

        public EncryptedDirectoryInfo CreateSubdirectory(String path, DirectorySecurity directorySecurity)
        {
            return new EncryptedDirectoryInfo(_DirectoryInfo.CreateSubdirectory(path, directorySecurity), _UserName, _Password);
        }

        public void Create(DirectorySecurity directorySecurity)
        {
            // Create and the access-control members act on the directory directly, with no
            // credentials involved.
            _DirectoryInfo.Create(directorySecurity);
        }

        public DirectorySecurity GetAccessControl()
        {
            return _DirectoryInfo.GetAccessControl();
        }

        public DirectorySecurity GetAccessControl(AccessControlSections includeSections)
        {
            return _DirectoryInfo.GetAccessControl(includeSections);
        }

        public void SetAccessControl(DirectorySecurity directorySecurity)
        {
            _DirectoryInfo.SetAccessControl(directorySecurity);
        }

        public FileSystemInfo[] GetFileSystemInfos(String searchPattern, SearchOption searchOption)
        {
            // Entries obtained here are unwrapped FileSystemInfo objects, so they carry no
            // credentials.
            return _DirectoryInfo.GetFileSystemInfos(searchPattern, searchOption);
        }

        public void Create()
        {
            _DirectoryInfo.Create();
        }

        public EncryptedFileInfo[] GetFiles(String searchPattern)
        {
            // Each FileInfo found is wrapped in an EncryptedFileInfo with the same credentials.
            // ToArray builds the whole array before returning, and an empty match gives an empty
            // array.
            return _DirectoryInfo.GetFiles(searchPattern).Select(x => new EncryptedFileInfo(x, _UserName, _Password)).ToArray();
        }

        public EncryptedFileInfo[] GetFiles(String searchPattern, SearchOption searchOption)
        {
            return _DirectoryInfo.GetFiles(searchPattern, searchOption).Select(x => new EncryptedFileInfo(x, _UserName, _Password)).ToArray();
        }

        public EncryptedFileInfo[] GetFiles()
        {
            return _DirectoryInfo.GetFiles().Select(x => new EncryptedFileInfo(x, _UserName, _Password)).ToArray();
        }

        public EncryptedDirectoryInfo[] GetDirectories()
        {
            // Subdirectories are wrapped the same way, so a recursive walk keeps the credentials
            // at every level.
            return _DirectoryInfo.GetDirectories().Select(x => new EncryptedDirectoryInfo(x, _UserName, _Password)).ToArray();
        }

        public FileSystemInfo[] GetFileSystemInfos(String searchPattern)
        {
            return _DirectoryInfo.GetFileSystemInfos(searchPattern);
        }

        public FileSystemInfo[] GetFileSystemInfos()
        {
            return _DirectoryInfo.GetFileSystemInfos();
        }

        public EncryptedDirectoryInfo[] GetDirectories(String searchPattern)
        {
            return _DirectoryInfo.GetDirectories(searchPattern).Select(x => new EncryptedDirectoryInfo(x, _UserName, _Password)).ToArray();
        }

        public EncryptedDirectoryInfo[] GetDirectories(String searchPattern, SearchOption searchOption)
        {
            return _DirectoryInfo.GetDirectories(searchPattern, searchOption).Select(x => new EncryptedDirectoryInfo(x, _UserName, _Password)).ToArray();
        }

        public void MoveTo(String destDirName)
        {
            _DirectoryInfo.MoveTo(destDirName);
        }

        public void Delete()
        {
            // Delete without an argument fails on a non-empty directory, as DirectoryInfo.Delete
            // does; pass true to remove contents as well.
            _DirectoryInfo.Delete();
        }

        public void Delete(Boolean recursive)
        {
            _DirectoryInfo.Delete(recursive);
        }

        public void Refresh()
        {
            _DirectoryInfo.Refresh();
        }

        public override String ToString()
        {
            return _DirectoryInfo.ToString();
        }

        internal EncryptedFileInfo CreateFile(String fileName)
        {
            // Nothing is created on disk here; only the path is built from FullName and fileName.
            // Path.Combine returns fileName alone when it is rooted, so an absolute name is not
            // placed under this directory.
            return new EncryptedFileInfo(new FileInfo(Path.Combine(FullName, fileName)), _UserName, _Password);
        }
    }
}
