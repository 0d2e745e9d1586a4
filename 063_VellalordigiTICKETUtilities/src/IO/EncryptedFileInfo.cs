/*
 * Pairs a FileInfo with a user name and password so file contents can be encrypted and decrypted
 * through AesHelper with those credentials. The metadata properties, Delete and MoveTo go straight
 * to the wrapped FileInfo. CopyTo and CloneAs return new wrappers that carry the same credentials
 * to another path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using Vellalor.digiTICKET.Utilities.Cryptography;

namespace Vellalor.digiTICKET.Utilities.IO
{
    public sealed class EncryptedFileInfo
    {
        private readonly string _UserName;
        private readonly string _Password;

        /// <summary>
        /// A null file name fails inside the FileInfo constructor, before the null check in the
        /// other constructor runs.
        /// </summary>
        public EncryptedFileInfo(string fileName, string userName, string password)
            : this(new FileInfo(fileName), userName, password)
        { }

        /// <summary>
        /// Credentials are stored without checks. Null or empty values only show up when Encrypt or
        /// Decrypt reaches AesHelper, which throws ArgumentNullException.
        /// </summary>
        public EncryptedFileInfo(FileInfo fileInfo, string userName, string password)
        {
            _UserName = userName;
            _Password = password;

            if (fileInfo == null) throw new ArgumentNullException("fileInfo");

            FileInfo = fileInfo;
        }
        
        public string FullName { get { return FileInfo.FullName; } }

        public string Extension { get { return FileInfo.Extension; } }

        public DateTime CreationTime { get { return FileInfo.CreationTime; } set { FileInfo.CreationTime = value; } }
        public DateTime CreationTimeUtc { get { return FileInfo.CreationTimeUtc; } set { FileInfo.CreationTimeUtc = value; } }
        public DateTime LastAccessTime { get { return FileInfo.LastAccessTime; } set { FileInfo.LastAccessTime = value; } }
        public DateTime LastAccessTimeUtc { get { return FileInfo.LastAccessTimeUtc; } set { FileInfo.LastAccessTimeUtc = value; } }
        public DateTime LastWriteTime { get { return FileInfo.LastWriteTime; } set { FileInfo.LastWriteTime = value; } }
        public DateTime LastWriteTimeUtc { get { return FileInfo.LastWriteTimeUtc; } set { FileInfo.LastWriteTimeUtc = value; } }
        public FileAttributes Attributes { get { return FileInfo.Attributes; } set { FileInfo.Attributes = value; } }

        public DirectoryInfo Directory { get { return FileInfo.Directory; } }
        public string DirectoryName { get { return FileInfo.DirectoryName; } }

        public bool Exists { get { return FileInfo.Exists; } }
        public long Length { get { return FileInfo.Length; } }
        public string Name { get { return FileInfo.Name; } }

        internal byte[] Encrypt(byte[] value)
        {
            return AesHelper.Encrypt(_UserName, _Password, value);
        }

        internal byte[] Decrypt(byte[] value)
        {
            return AesHelper.Decrypt(_UserName, _Password, value);
        }

        /// <summary>
        /// Only builds a wrapper for another path with these credentials; nothing is read or
        /// written on disk.
        /// </summary>
        public EncryptedFileInfo CloneAs(string fileName)
        {
            return new EncryptedFileInfo(new FileInfo(fileName), _UserName, _Password);
        }

        /// <summary>
        /// The returned wrapper points at the copy, while this instance keeps pointing at the
        /// source file.
        /// </summary>
        public EncryptedFileInfo CopyTo(string destFileName)
        {
            return new EncryptedFileInfo(FileInfo.CopyTo(destFileName), _UserName, _Password);
        }

        public EncryptedFileInfo CopyTo(string destFileName, bool overwrite)
        {
            return new EncryptedFileInfo(FileInfo.CopyTo(destFileName, overwrite), _UserName, _Password);
        }

        public void Delete()
        {
            FileInfo.Delete();
        }

        /// <summary>
        /// FileInfo.MoveTo also points the wrapped instance at the new path, so FullName and Name
        /// report the destination afterwards.
        /// </summary>
        public void MoveTo(string destFileName)
        {
            FileInfo.MoveTo(destFileName);
        }

        /// <summary>
        /// Visible only inside the assembly, and assigned only in the constructor.
        /// </summary>
        internal FileInfo FileInfo { get; private set; }
    }
}
