using System;
using System.Net;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Communications
{
	/// <summary>
	/// Creates the HttpWebRequest for a URI, method and content length.
	/// </summary>
	internal class HttpWebRequestProvider : AssociatedItemProviderBase<Uri, WebRequestMethod, int, HttpWebRequest>
	{
		public static HttpWebRequestProvider Default { get; } = new HttpWebRequestProvider();

		protected override bool TryGetValue(Uri uri, WebRequestMethod method, int contentLength, out HttpWebRequest result)
		{
			result = null;
			if (uri == null)
				return false;
			var request = (HttpWebRequest)WebRequest.Create(uri);
			// The enum name upper-cased is the HTTP verb: Post becomes "POST".
			request.Method = method.ToString().ToUpperInvariant();
			if (contentLength > 0 || method == WebRequestMethod.Post)
				request.ContentLength = contentLength;
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			request.KeepAlive = request.ContentLength > 0;
			result = request;
			return true;
		}
	}
}
