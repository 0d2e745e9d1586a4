/*
 * Reads and writes objects in binary form, either through a stream or through a byte array window
 * given by offset and count. The buffer Read also hands back a bytesRead count.
 */
using System.IO;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
  public interface IBinaryTypeFormatter
  {
    object Read([NotNull] Stream stream);
    object Read([NotNull] byte[] buffer, int offset, int count, out int bytesRead);

    byte[] ToBytes([CanBeNull] object value);

    int Write([CanBeNull] object value, [NotNull] Stream stream);
    int Write([CanBeNull] object value, [NotNull] byte[] buffer, int offset, int count);
  }

  public interface IBinaryTypeFormatter<T> : IBinaryTypeFormatter
  {
    /// <summary>
    /// These new members hide the object-typed ones, so a caller holding
    /// IBinaryTypeFormatter&lt;T&gt; gets T, while the object members stay reachable through the
    /// base interface.
    /// </summary>
    new T Read([NotNull] Stream stream);
    new T Read([NotNull] byte[] buffer, int offset, int count, out int bytesRead);

    new byte[] ToBytes([CanBeNull] T value);

    new int Write([CanBeNull] T value, [NotNull] Stream stream);
    new int Write([CanBeNull] T value, [NotNull] byte[] buffer, int offset, int count);
  }
}
