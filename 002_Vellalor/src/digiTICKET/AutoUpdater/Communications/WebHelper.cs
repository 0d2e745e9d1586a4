using System;
using System.IO;
using System.Net;
using Vellalor.digiTICKET.AutoUpdater.Utils;
using Vellalor.digiTICKET.Communications;

namespace Vellalor.digiTICKET.AutoUpdater.Communications
{
  internal static class WebHelper
  {
    /// <summary>
    /// Copies the resource at the URI (http, https or file) into the stream, reporting the size and
    /// the bytes copied to the tracker when there is one. A failed request throws the
    /// not-connected WebException.
    /// </summary>
    public static void DownloadToStream(Uri uri, Stream targetStream, IProgressTracking progressTracking)
    {
      HttpWebRequest httpRequest;
      WebRequest request = uri.IsFile ? WebRequest.Create(uri) : HttpWebRequestProvider.Default.TryGetItem(uri, WebRequestMethod.Get, 0, out httpRequest) ? httpRequest : null;
      try
      {
        using (WebResponse response = request.GetResponse())
        using (Stream responseStream = response.GetResponseStream())
        {
          if (progressTracking != null)
          {
            progressTracking.TotalSize = response.ContentLength;
          }
          byte[] buffer = new byte[8192];
          long position = 0;
          int count;
          while ((count = responseStream.Read(buffer, 0, buffer.Length)) > 0)
          {
            targetStream.Write(buffer, 0, count);
            position += count;
            if (progressTracking != null)
            {
              progressTracking.CurrentPosition = position;
            }
          }
        }
      }
      catch (WebException exception)
      {
        throw ExceptionHandler.GetNotConnectedError(exception);
      }
    }
  }
}
