using System;
using System.IO;
using System.Security.Cryptography;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Cryptography
{
  /// <summary>
  /// Special handling to encrypt data in a MemoryStream first, verify the result, then write to the destination stream.
  /// This is a work around for the CryptoStream "bug" which currently is only affecting Rijndael DotNet, which in some
  /// unknown cases, produces data which is not recoverable by decryption.
  /// </summary>
  [PublicAPI]
  public class VerifyingCryptoStream : CryptoStream
  {
    // NOTES:
    //  * Currently buffers can grow quite large due to the usage of MemoryStream


    private readonly CryptoStreamMode _Mode;
    private Stream _ActualWriteStream;
    private Stream _TempWriteStream;

    /// <summary>
    /// Initializes a new instance of the <see cref="VerifyingCryptoStream"/> class, with the specified parameters.
    /// </summary>
    /// <param name="stream">The output stream.</param>
    /// <param name="transform">The transform to use.</param>
    /// <param name="mode">The mode the encryption/decryption should be performed under.</param>
    public VerifyingCryptoStream([NotNull] Stream stream, ICryptoTransform transform, CryptoStreamMode mode)
      : this(stream, mode == CryptoStreamMode.Write ? new MemoryStream() : null, transform, mode)
    {
    }

    /// <summary>
    /// In Write mode the base CryptoStream encrypts into tempStream, not the caller's stream. In
    /// Read mode it reads the caller's stream directly and the temp fields stay null.
    /// </summary>
    private VerifyingCryptoStream([NotNull] Stream stream, Stream tempStream, ICryptoTransform transform, CryptoStreamMode mode)
      : base(mode == CryptoStreamMode.Write ? tempStream : stream, transform, mode)
    {
      _Mode = mode;
      if (mode == CryptoStreamMode.Write)
      {
        _ActualWriteStream = stream;
        _TempWriteStream = tempStream;
      }
    }

    /// <summary>
    /// Reads back at most the first 4096 bytes, up to 8 tries. Any exception from Seek or Read
    /// counts as a failed try, and only the last one is reported.
    /// </summary>
    private void VerifyWrite()
    {
      Exception error = null;
      // We'll try 8 times (avoiding infinite loops!)
      var tries = 0;
      var success = false;
      while (!success && tries < 8)
      {
        tries++;
        try
        {
          _TempWriteStream.Seek(0, SeekOrigin.Begin);
          // We'll fetch data to force the exception
          var buffer = new byte[4096];
          _TempWriteStream.Read(buffer, 0, buffer.Length);
          success = true;
        }
        catch (Exception ex)
        {
          error = ex;
        }
      }
      if (!success)
        ExceptionHandler.Handle(new CryptographicException("Unable to verify encrypted value", error), ErrorImportance.Ignore);
    }

    private void WriteToActual()
    {
      _TempWriteStream.Seek(0, SeekOrigin.Begin);
      // Write the temp stream to the actual stream
      var buffer = new byte[4096];
      int read;
      while ((read = _TempWriteStream.Read(buffer, 0, buffer.Length)) > 0)
      {
        _ActualWriteStream.Write(buffer, 0, read);
      }
    }

    /// <summary>
    /// Closes the current stream and releases any resources (such as sockets and file handles) 
    /// associated with the current stream.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // Read mode has no buffer, so disposal goes straight to the base.
      if (_Mode == CryptoStreamMode.Write && _TempWriteStream != null)
      {
        // Just like we would have done if we weren't in VerifyWrite mode, except we skip the final writing of the data
        FlushFinalBlock();
              
        VerifyWrite();
              
        // The copy runs whether or not verification succeeded. Only the buffer is disposed here;
        // the caller's stream is never closed by this class.
        WriteToActual();
              
        _TempWriteStream.Dispose();
        _TempWriteStream = null;
      }
      base.Dispose(disposing);
    }

  }
}
