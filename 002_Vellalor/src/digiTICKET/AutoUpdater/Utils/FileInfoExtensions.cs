using System.IO;

namespace Vellalor.digiTICKET.AutoUpdater.Utils
{
  internal static class FileInfoExtensions
  {
    /// <summary>
    /// Gets the file's folder from its full name.
    /// </summary>
    public static DirectoryInfo GetDirectorySafe(this FileInfo file)
    {
      return new DirectoryInfo(Path.GetDirectoryName(file.FullName));
    }
  }
}
