using System;
using System.IO;
using System.Net;
using System.Threading;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Communications
{
	/// <summary>
	/// One GET, POST or PUT exchange of WebRequestClient: the web request, its streams, the caller's
	/// callbacks and the timer that aborts a phase that takes too long. A POST collects the response
	/// into a scratch stream handed to onSuccess.
	/// </summary>
	internal sealed class WebRequestContext : IDisposable
	{
		private readonly HttpWebRequest _WebRequest;
		private readonly bool _OwnsInputStream;
		private readonly bool _OwnsOutputStream;
		private readonly Action _OnSuccess;
		private readonly Action<Stream> _OnSuccessWithStream;
		private readonly Action<Exception> _OnFailure;
		private SafeTimer _Timer;

		private WebRequestContext(string id, Uri uri, WebRequestMethod method, Stream inputStream, bool ownsInputStream, Stream outputStream, bool ownsOutputStream, Action onSuccess, Action<Stream> onSuccessWithStream, Action<Exception> onFailure)
		{
			// onFailure is required because OnFailure calls it without a null check; the success
			// callbacks may be null.
			if (onFailure == null)
				throw new ArgumentNullException("onFailure");
			Id = id;
			Method = method;
			InputStream = inputStream;
			OutputStream = outputStream;
			_OwnsInputStream = ownsInputStream;
			_OwnsOutputStream = ownsOutputStream;
			_OnSuccess = onSuccess;
			_OnSuccessWithStream = onSuccessWithStream;
			_OnFailure = onFailure;
			// The content length counts only the bytes left from the current position of a
			// seekable stream. For example, Length 100 and Position 30 give 70. A missing or
			// non-seekable input stream gives 0.
			var length = inputStream != null && inputStream.CanSeek ? (int)(inputStream.Length - inputStream.Position) : 0;
			_WebRequest = HttpWebRequestProvider.Default.GetItem(uri, method, length);
			// A PUT lets the request buffer the written body in memory.
			if (method == WebRequestMethod.Put)
				_WebRequest.AllowWriteStreamBuffering = true;
		}

		public string Id { get; private set; }

		public WebRequestMethod Method { get; private set; }

		public Stream InputStream { get; private set; }

		public Stream OutputStream { get; private set; }

		public static WebRequestContext CreateGet(string id, Uri uri, Stream outputStream, Action onSuccess, Action<Exception> onFailure)
		{
			return new WebRequestContext(id, uri, WebRequestMethod.Get, null, false, outputStream, false, onSuccess, null, onFailure);
		}

		public static WebRequestContext CreatePost(string id, Uri uri, Stream inputStream, bool ownsInputStream, Action<Stream> onSuccess, Action<Exception> onFailure)
		{
			// A POST gets its own scratch output stream from TemporaryStreamProvider, and this
			// context owns and disposes it.
			return new WebRequestContext(id, uri, WebRequestMethod.Post, inputStream, ownsInputStream, new TemporaryStreamProvider().GetItem(), true, null, onSuccess, onFailure);
		}

		public static WebRequestContext CreatePut(string id, Uri uri, Stream inputStream, bool ownsInputStream, Action onSuccess, Action<Exception> onFailure)
		{
			return new WebRequestContext(id, uri, WebRequestMethod.Put, inputStream, ownsInputStream, null, false, onSuccess, null, onFailure);
		}

		public IAsyncResult BeginGetRequestStream(AsyncCallback callback, TimeSpan timeout)
		{
			// The timer guards only this phase. EndGetRequestStream stops it.
			StartTimer(timeout);
			return _WebRequest.BeginGetRequestStream(callback, this);
		}

		public Stream EndGetRequestStream(IAsyncResult ar)
		{
			// The timer is stopped before End so the abort never outlives the phase it guards.
			StopTimer();
			return _WebRequest.EndGetRequestStream(ar);
		}

		public IAsyncResult BeginGetResponse(AsyncCallback callback, TimeSpan timeout)
		{
			StartTimer(timeout);
			return _WebRequest.BeginGetResponse(callback, this);
		}

		public WebResponse EndGetResponse(IAsyncResult ar)
		{
			StopTimer();
			return _WebRequest.EndGetResponse(ar);
		}

		public void OnSuccess()
		{
			// The stream callback comes first. A POST sets only that one, while GET and PUT set
			// only the plain one.
			if (_OnSuccessWithStream != null)
				_OnSuccessWithStream(OutputStream);
			else if (_OnSuccess != null)
				_OnSuccess();
		}

		public void OnFailure(Exception error)
		{
			_OnFailure(error);
		}

		public void Dispose()
		{
			// Caller-supplied streams stay open unless the caller handed over ownership. A GET's
			// output stream is never disposed here.
			StopTimer();
			if (_OwnsInputStream && InputStream != null)
				InputStream.Dispose();
			// A POST's response stream goes to onSuccess, which reads it before returning.
			if (_OwnsOutputStream && OutputStream != null)
				OutputStream.Dispose();
		}

		private void StartTimer(TimeSpan timeout)
		{
			// Starting again replaces any running timer. A zero or negative timeout means no
			// limit.
			StopTimer();
			if (timeout <= TimeSpan.Zero)
				return;
			// Aborting the request makes its pending callback run, and End… then throws.
			_Timer = new SafeTimer(state => ((HttpWebRequest)state).Abort(), _WebRequest);
			_Timer.StartSingle(timeout);
		}

		private void StopTimer()
		{
			// The exchange makes concurrent calls dispose a given timer at most once.
			var timer = Interlocked.Exchange(ref _Timer, null);
			if (timer != null)
				timer.Dispose();
		}
	}
}
