/*
 * Makes sure the customer's badge image and the help file exist in the local data folder,
 * downloading any that are missing from the server. RequiredFiles pairs each server URI with its
 * local path. NeedToGetFilesFromServer reports whether any path is absent. GetFilesFromServer
 * fetches the absent files one at a time and blocks until each download finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Communications;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Data.Client
{
  public static class BadgeHelper
  {
    private const string HELP_FILE_NAME = "digiTicketHelp.chm";

    private static IEnumerable<KeyValuePair<Uri, FileInfo>> RequiredFiles
    {
      // The pairs are rebuilt on every read, so existence checks and names reflect the current
      // file system and configuration.
      get { return new[] {new KeyValuePair<Uri, FileInfo>(BadgeUri, new FileInfo(BadgeFileName)), new KeyValuePair<Uri, FileInfo>(HelpUri, new FileInfo(HelpFileName))}; }
    }

    public static bool NeedToGetFilesFromServer
    {
      get { return RequiredFiles.Any(x => !x.Value.Exists); }
    }

    public static void GetFilesFromServer()
    {
      foreach (var fileInfo in RequiredFiles.Where(x => !x.Value.Exists))
      {
        Exception error = null;
        var uri = fileInfo.Key;
        var local = fileInfo.Value;

        EventHandler<ExceptionEventArgs> exceptionEventHandler = null;

        // The wait handle turns the asynchronous download into a blocking call. Set sits in
        // finally so that WaitOne returns even if reading the event's error throws.
        using (var waitHandle = new UiFriendlyManualResetEvent(false))
        {
          IWebFileClient client = new WebFileClient();
          client.DownloadCompleted += exceptionEventHandler = (s, e) =>
          {
            try
            {
              error = e.Error;
            }
            finally
            {
              waitHandle.Set();
            }
          };

          client.DownloadAsync(uri, local);

          waitHandle.WaitOne();
        }

        if (error != null)
        {
          // An error ends the loop, so files later in the list are not attempted on this call.
          throw error;
        }
      }
    }

    private static string RootPath
    {
      get { return AppConfig.DataPath; }
    }

    public static string BadgeFileNameOnlyNoExtension
    {
      // A non-empty BadgeOverride wins over the customer name. With an empty override and customer
      // name "demo", the file is "demo.png" and the URI resolves "Customers/demo.png" against
      // AppConfig.BaseUri.
      get { return string.IsNullOrEmpty(Configuration.Current.Customer.BadgeOverride) ? AppConfig.CustomerName : Configuration.Current.Customer.BadgeOverride; }
    }

    public static string BadgeFileNameOnly
    {
      get { return BadgeFileNameOnlyNoExtension + ".png"; }
    }

    public static string BadgeFileName
    {
      get { return Path.Combine(RootPath, BadgeFileNameOnly); }
    }

    public static Uri BadgeUri
    {
      get { return new Uri(AppConfig.BaseUri, string.Format("Customers/{0}", BadgeFileNameOnly)); }
    }

    private static string HelpFileNameOnly
    {
      get { return HELP_FILE_NAME; }
    }

    public static string HelpFileName
    {
      get { return Path.Combine(RootPath, HelpFileNameOnly); }
    }

    public static Uri HelpUri
    {
      get { return new Uri(AppConfig.BaseUri, string.Format("Customers/{0}", HelpFileNameOnly)); }
    }
  }
}
