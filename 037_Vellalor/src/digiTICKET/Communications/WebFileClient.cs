using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Communications
{
	/// <summary>
	/// Downloads a file from the server into a local file.
	/// </summary>
	public interface IWebFileClient
	{
		/// <summary>
		/// Raised when a download ends; its Error is null when the file was written.
		/// </summary>
		event EventHandler<ExceptionEventArgs> DownloadCompleted;

		void DownloadAsync(Uri source, FileInfo target);
	}

	public class WebFileClient : IWebFileClient
	{
		public event EventHandler<ExceptionEventArgs> DownloadCompleted;

		public void DownloadAsync(Uri source, FileInfo target)
		{
			var client = new WebClient();
			client.DownloadFileCompleted += (s, e) =>
			{
				client.Dispose();
				DownloadCompleted?.Invoke(this, new ExceptionEventArgs(e.Error));
			};
			target.Directory.Create();
			client.DownloadFileAsync(source, target.FullName);
		}
	}
}
