/*
 * Sends HTTP GET, POST and PUT requests through HttpWebRequest in two styles: APM Begin/End
 * methods backed by nested async-result classes, and static GetThen/PostThen/PutThen methods that
 * report through success and failure delegates. The static constructor sets the process-wide
 * ServicePointManager options, the shared handler Uri and the two timeouts that both styles read.
 * In the delegate style, a WebRequestContext is carried through OnGetRequestStreamCallback, which
 * uploads any input, and then OnGetResponseCallback, which copies the reply into the output stream
 * and turns a serialized exception found there into a failure. In the APM style, WebAsyncResult
 * runs each step under a single-shot timer and a compare-and-swap state field, and End blocks
 * until a subclass calls Complete. Package posts in both styles serialize a Package built from a
 * user id, device name and either a utility option or typed items, and send it to
 * RequestHandlerUri.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Net;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;

#endregion

namespace Vellalor.digiTICKET.Communications
{
	/// <summary>
	/// Instance members only start APM operations; every path shares the static fields below, so
	/// setting RequestHandlerUri affects all later package posts from any instance or static
	/// caller.
	/// </summary>
	public class WebRequestClient : IWebRequestClient
	{
		/// <summary>
		/// Extra attempts used by the PostThen&lt;T&gt; overload that takes no retry count; with 3,
		/// a request that keeps failing is tried four times in total before onFailure sees the
		/// error.
		/// </summary>
		private const int MAX_RETRIES = 3;

		/// <summary>
		/// Appended to the base Uri's text with no separator, so the base must end with a slash for
		/// the handler to sit under its path; a base path ending in app/ gives app/Request.ashx.
		/// </summary>
		private const string REQUEST_HANDLER = "Request.ashx";

		/// <summary>
		/// Bounds obtaining the request stream in both styles; the delegate-style GET also uses it
		/// for its response wait, because a GET has no upload step.
		/// </summary>
		private static readonly TimeSpan
			_RequestTimeout;

		/// <summary>
		/// Bounds the response wait after a body has been written in the delegate style, and is the
		/// default for WebAsyncResult.BeginGetResponse when no timeout is passed.
		/// </summary>
		private static readonly TimeSpan
			_ResponseTimeout;

		/// <summary>
		/// Read on each package post attempt, so a new value applies to requests started after it
		/// is set, including retries of earlier calls.
		/// </summary>
		private static Uri _RequestHandlerUri;

		#region Constructors

		/// <summary>
		/// Runs once before the first use of the type. These ServicePointManager settings apply to
		/// every HttpWebRequest in the process, not just this class: a server certificate is
		/// accepted only when there are no SSL policy errors, idle connections close after 5000 ms,
		/// at most 10 connections are opened per endpoint, and only TLS 1.2 is offered.
		/// </summary>
		static WebRequestClient()
		{
			_RequestTimeout = TimeSpan.FromSeconds(10);
			_ResponseTimeout = TimeSpan.FromSeconds(90);
			// If the joined text is not an absolute Uri this throws, and the type then fails to
			// initialize, so every later use of the class throws TypeInitializationException.
			_RequestHandlerUri = new Uri(AppConfig.BaseUri.AbsoluteUri + REQUEST_HANDLER, UriKind.Absolute);

			ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
			// TimeSpan.FromSeconds(5).TotalMilliseconds is 5000.0; the property takes whole
			// milliseconds, hence the int cast to 5000.
			ServicePointManager.MaxServicePointIdleTime = (int) TimeSpan.FromSeconds(5).TotalMilliseconds;
			ServicePointManager.DefaultConnectionLimit = 10;
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
		}

		#endregion Constructors

		public static Uri RequestHandlerUri
		{
			get { return _RequestHandlerUri; }
			set { _RequestHandlerUri = value; }
		}

		/// <summary>
		/// Argument, stream and connectivity checks run synchronously, so these failures throw to
		/// the caller instead of being reported through EndGet. The output stream is written from a
		/// callback thread and must stay open until EndGet returns.
		/// </summary>
		public IAsyncResult BeginGet(Uri uri, Stream outputStream, AsyncCallback callback, object state)
		{
			if (uri == null)
			{
				throw new ArgumentNullException(nameof (uri));
			}

			if (outputStream == null)
			{
				throw new ArgumentNullException(nameof (outputStream));
			}

			outputStream.EnsureCanWrite(nameof (outputStream));

			// Runs before the async result is created, so anything it throws reaches the caller
			// directly and there is no IAsyncResult to end.
			Utilities.Net.NetworkMonitor.Default.EnsureConnected();

			// Create and start the async result
			return new GetAsyncResult(this, callback, state).Begin(uri, outputStream);
		}

		/// <summary>
		/// A null inputStream sends a zero-length body. No output stream is passed, so the reply
		/// body is not read and only its arrival completes the operation.
		/// </summary>
		public IAsyncResult BeginPost(Uri uri, Stream inputStream, AsyncCallback callback, object state)
		{
			if (uri == null)
			{
				throw new ArgumentNullException(nameof (uri));
			}

			inputStream?.EnsureCanRead(nameof (inputStream));

			Utilities.Net.NetworkMonitor.Default.EnsureConnected();

			// Create and start the async result
			return new PostAsyncResult(this, callback, state).Begin(uri, inputStream, null);
		}

		/// <summary>
		/// With an output stream, the reply is copied into it and a serialized exception found in
		/// it becomes the operation's error.
		/// </summary>
		public IAsyncResult BeginPost(Uri uri, Stream inputStream, Stream outputStream, AsyncCallback callback, object state)
		{
			if (uri == null)
			{
				throw new ArgumentNullException(nameof (uri));
			}

			inputStream?.EnsureCanRead(nameof (inputStream));

			Utilities.Net.NetworkMonitor.Default.EnsureConnected();

			// Create and start the async result
			return new PostAsyncResult(this, callback, state).Begin(uri, inputStream, outputStream);
		}

		/// <summary>
		/// The body is a Package built from the arguments and always goes to RequestHandlerUri; a
		/// package that cannot be built throws InvalidOperationException from here. This overload
		/// does not call EnsureConnected.
		/// </summary>
		public IAsyncResult BeginPost(int? userId, string deviceName, string utilityOption, IEnumerable<KeyValuePair<string, object>> options, Stream outputStream, AsyncCallback callback, object state)
		{
			// Create and start the async result
			return new PostAsyncResult(this, callback, state).Begin(userId, deviceName, utilityOption, options, outputStream);
		}

		/// <summary>
		/// Typed-items form of the package post; a null items sequence makes package creation fail
		/// and throws InvalidOperationException synchronously.
		/// </summary>
		public IAsyncResult BeginPost<T>(int? userId, string deviceName, RequestType requestType, IEnumerable<T> items, IEnumerable<KeyValuePair<string, object>> options, Stream outputStream, AsyncCallback callback, object state) where T : Utilities.Xml.IXmlConvertible
		{
			// Create and start the async result
			return new PostAsyncResult(this, callback, state).Begin(userId, deviceName, requestType, items, options, outputStream);
		}

		/// <summary>
		/// Unlike BeginPost, a null input stream is rejected, because the PUT path always copies
		/// the stream into the request.
		/// </summary>
		public IAsyncResult BeginPut(Uri uri, Stream inputStream, AsyncCallback callback, object state)
		{
			if (uri == null)
			{
				throw new ArgumentNullException(nameof (uri));
			}

			if (inputStream == null)
			{
				throw new ArgumentNullException(nameof (inputStream));
			}

			inputStream.EnsureCanRead(nameof (inputStream));

			Utilities.Net.NetworkMonitor.Default.EnsureConnected();

			// Create and start the async result
			return new PutAsyncResult(this, callback, state).Begin(uri, inputStream);
		}

		/// <summary>
		/// Blocks until the operation completes and returns its error through the out parameter
		/// instead of throwing it. An IAsyncResult from another Begin method, such as one from
		/// BeginPost, throws InvalidOperationException.
		/// </summary>
		public void EndGet(IAsyncResult ar, out Exception error)
		{
			if (!(ar is GetAsyncResult asyncResult))
			{
				throw new InvalidOperationException();
			}

			asyncResult.End(out error);
		}

		/// <summary>
		/// Accepts results from every BeginPost overload, since each returns a PostAsyncResult.
		/// </summary>
		public void EndPost(IAsyncResult ar, out Exception error)
		{
			if (!(ar is PostAsyncResult asyncResult))
			{
				throw new InvalidOperationException();
			}

			asyncResult.End(out error);
		}

		/// <summary>
		/// Waits only for the upload; the PUT operation completes once the body is written, without
		/// a response step.
		/// </summary>
		public void EndPut(IAsyncResult ar, out Exception error)
		{
			if (!(ar is PutAsyncResult asyncResult))
			{
				throw new InvalidOperationException();
			}

			asyncResult.End(out error);
		}

		/// <summary>
		/// Validation and the connectivity check throw synchronously; after that every failure,
		/// including one while building the request, goes to onFailure. Both delegates are wrapped
		/// with waitHandle by ActionSynchronizer, and Get below waits on the same handle after
		/// passing it here.
		/// </summary>
		public static void GetThen([Utilities.Annotations.NotNull] Uri uri, [Utilities.Annotations.NotNull] Stream outputStream, [Utilities.Annotations.CanBeNull] WaitHandle waitHandle, [Utilities.Annotations.NotNull] Action onSuccess, [Utilities.Annotations.NotNull] Action<Exception> onFailure)
		{
			if (uri == null)
			{
				throw new ArgumentNullException(nameof (uri));
			}

			if (outputStream == null)
			{
				throw new ArgumentNullException(nameof (outputStream));
			}

			outputStream.EnsureCanWrite(nameof (outputStream));

			if (onSuccess == null)
			{
				throw new ArgumentNullException(nameof (onSuccess));
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException(nameof (onFailure));
			}

			Utilities.Net.NetworkMonitor.Default.EnsureConnected();

			// Format N gives the Guid as 32 hex digits without hyphens; it becomes the context's
			// request id.
			var id = Guid.NewGuid().ToString("N");

			// Setup success & failure callbacks
			var _onSuccess_ = Utilities.Synchronization.ActionSynchronizer.Synchronize(onSuccess, waitHandle);
			var _onFailure = Utilities.Synchronization.ActionSynchronizer.Synchronize(onFailure, waitHandle);

			GetThen(id, uri, outputStream, _onSuccess_, _onFailure);
		}

		/// <summary>Processes a GET request</summary>
		/// <param name="id">Unique Identifier for the request</param>
		/// <param name="uri">Uri of the request target</param>
		/// <param name="outputStream">Stream to receive the response</param>
		/// <param name="onSuccess">Delegate to execute as 'success'</param>
		/// <param name="onFailure">Delegate to execute as 'failure'</param>
		private static void GetThen([Utilities.Annotations.NotNull] string id, [Utilities.Annotations.NotNull] Uri uri, [Utilities.Annotations.NotNull] Stream outputStream, [Utilities.Annotations.NotNull] Action onSuccess, [Utilities.Annotations.NotNull] Action<Exception> onFailure)
		{
			// Any exception while creating the context or starting it goes to onFailure, so once
			// the public checks pass the delegates are the only error channel. GET goes straight
			// to the response step, bounded by the short request timeout.
			try
			{
				// Create the context
				var context = WebRequestContext.CreateGet(id, uri, outputStream, onSuccess, onFailure);

				// Start the request (wait for the response)
				context.BeginGetResponse(OnGetResponseCallback, _RequestTimeout);
			}
			catch (Exception e)
			{
				// Fire the failure delegate
				onFailure(e);
			}
		}

		#region Async begin-callbacks

		/// <summary>
		/// Completion of the upload step in the delegate style: copies the optional input into the
		/// request stream and then chains to the response step with the longer response timeout. On
		/// error the failure delegate fires and the context is disposed here, because
		/// OnGetResponseCallback, which disposes it otherwise, is never reached.
		/// </summary>
		private static void OnGetRequestStreamCallback(IAsyncResult ar)
		{
			var context = (WebRequestContext) ar.AsyncState;

			Exception error = null;
			try
			{
				// GET contexts skip this step, so reaching it with a GET is reported as a failure.
				if (context.Method == WebRequestMethod.Get)
				{
					throw new NotSupportedException();
				}

				// Disposing the request stream ends the body before the response is requested.
				using (var requestStream = context.EndGetRequestStream(ar))
				{
					// If a stream is not provided then the upload is zero-length
					if (context.InputStream != null)
					{
						requestStream.Write(context.InputStream);
					}
				}
			}
			catch (Exception e)
			{
				// capture the error
				error = e;
			}

			// The context is not disposed on this path; it becomes the async state of the response
			// callback, which owns it from here.
			if (error == null)
			{
				// Start writing to the request stream (wait for the response)
				context.BeginGetResponse(OnGetResponseCallback, _ResponseTimeout);
				return;
			}

			// Fire the callback
			context.OnFailure(error);

			context.Dispose();
		}

		/// <summary>
		/// Last step of the delegate style; the using block disposes the context on every outcome,
		/// after the delegate has returned. GET and POST copy the reply into the output stream and
		/// check it for a serialized exception, which is reported through OnFailure instead of
		/// OnSuccess. PUT leaves the reply unread.
		/// </summary>
		private static void OnGetResponseCallback(IAsyncResult ar)
		{
			using (var context = (WebRequestContext) ar.AsyncState)
			{
				Utilities.DebugX.WriteLine("{0}.OnGetResponseCallback({1})", typeof (WebRequestClient).Name, context.Id);

				Exception error = null;

				try
				{
					using (var webResponse = context.EndGetResponse(ar))
					{
						switch (context.Method)
						{
							// GET has no statements of its own and falls through to the POST
							// block, so both share the copy-and-inspect logic.
							case WebRequestMethod.Get:

							case WebRequestMethod.Post:
							{
								var outputStream = context.OutputStream;

								using (var responseStream = webResponse.GetResponseStream())
								{
									if (responseStream == null)
									{
										throw new InvalidOperationException("Response stream is null");
									}

									outputStream.Write(responseStream);
								}

								// Rewound so the exception check reads from the start, and the
								// stream is left at position 0 for whoever reads it next.
								outputStream.Seek(0, SeekOrigin.Begin);

								// An output stream that cannot be read is not inspected and counts
								// as success.
								if (outputStream.CanRead && outputStream.IsException())
								{
									error = outputStream.Deserialize<Exception>();
								}
							}

								break;

							case WebRequestMethod.Put:
								break;

							default:
								// Any other method value is reported through OnFailure, like any
								// other error in this step.
								throw new InvalidOperationException();
						}
					}
				}
				catch (Exception e)
				{
					// capture the error
					error = e;
				}

				// Only one of the two delegates runs for each request.
				if (error != null)
				{
					// Fire the callback
					context.OnFailure(error);

					return;
				}

				// Fire the callback
				context.OnSuccess();
			}
		}

		#endregion

		#region PostThen overloads

		/// <summary>
		/// A null or empty utilityOption throws here, while a package that cannot be built later
		/// goes to onFailure after the retries. retryCount counts extra attempts, so 0 means a
		/// single attempt.
		/// </summary>
		public static void PostThen(int? userId, [Utilities.Annotations.CanBeNull] string deviceName, string utilityOption, [Utilities.Annotations.CanBeNull] IEnumerable<KeyValuePair<string, object>> options, int retryCount, [Utilities.Annotations.CanBeNull] WaitHandle waitHandle, [Utilities.Annotations.NotNull] Action<Stream> onSuccess, [Utilities.Annotations.NotNull] Action<Exception> onFailure)
		{
			if (utilityOption == null)
			{
				throw new ArgumentNullException(nameof (utilityOption));
			}
			if (utilityOption == string.Empty)
			{
				throw new Utilities.Exceptions.ArgumentEmptyException(nameof (utilityOption));
			}

			if (onSuccess == null)
			{
				throw new ArgumentNullException(nameof (onSuccess));
			}
			if (onFailure == null)
			{
				throw new ArgumentNullException(nameof (onFailure));
			}

			Utilities.Net.NetworkMonitor.Default.EnsureConnected();

			// Setup success & failure callbacks
			var _onSuccess = Utilities.Synchronization.ActionSynchronizer.Synchronize(onSuccess, waitHandle);
			var _onFailure = Utilities.Synchronization.ActionSynchronizer.Synchronize(onFailure, waitHandle);

			// Make asynchronous request
			PostThen(userId, deviceName, utilityOption, options, retryCount, _onSuccess, _onFailure);
		}

		private static void PostThen(int? userId, [Utilities.Annotations.CanBeNull] string deviceName, string utilityOption, [Utilities.Annotations.CanBeNull] IEnumerable<KeyValuePair<string, object>> options, int retryCount, [Utilities.Annotations.NotNull] Action<Stream> onSuccess, [Utilities.Annotations.NotNull] Action<Exception> onFailure)
		{
			// Built once so every retry reuses the same options instead of enumerating the
			// caller's sequence again; a null options stays null.
			var optionsArray = options?.ToArray();

			// Setup retry callback
			Action<Exception> _onFailure = error =>
			{
				// Each attempt wraps the caller's delegate: a non-null error with retries left
				// starts a new attempt with one fewer, and that attempt builds its own wrapper.
				// With retryCount 2, attempts run with 2, 1 and 0, and only the third failure
				// reaches onFailure. Retries start at once with no delay, and a null error skips
				// retrying.
				if (error != null && retryCount > 0)
				{
					// Attempt async retry
					PostThen(userId, deviceName, utilityOption, optionsArray, retryCount - 1, onSuccess, onFailure);
				}
				else
				{
					// Fail
					onFailure(error);
				}
			};

			// Attempt to create & post the request
			if (!string.IsNullOrEmpty(utilityOption) && Package.TryCreate(userId, deviceName, utilityOption, optionsArray, out var package))
			{
				// A package that cannot be built counts as a failed attempt in the else branch and
				// is retried like a network failure, so it is tried retryCount + 1 times.
				PostThen(RequestHandlerUri, package, onSuccess, _onFailure);
			}
			else
			{
				_onFailure(new InvalidOperationException("Unable to create package"));
			}
		}

		/// <summary>
		/// Unlike the utilityOption overload, this one takes retryCount and waitHandle without
		/// annotations but applies the same synchronous checks before any network work.
		/// </summary>
		public static void PostThen<T>(int? userId, [Utilities.Annotations.CanBeNull] string deviceName, RequestType requestType, IEnumerable<T> items, IEnumerable<KeyValuePair<string, object>> options, int retryCount, WaitHandle waitHandle, [Utilities.Annotations.NotNull] Action<Stream> onSuccess, [Utilities.Annotations.NotNull] Action<Exception> onFailure) where T : Utilities.Xml.IXmlConvertible
		{
			if (items == null)
			{
				throw new ArgumentNullException(nameof (items));
			}

			// items is replaced by TryGetAny's out value, and that value is what every attempt
			// uses; when it reports no element, ArgumentEmptyException is thrown before anything
			// is sent.
			if (!items.TryGetAny(out items))
			{
				throw new Utilities.Exceptions.ArgumentEmptyException(nameof (items));
			}
			if (onSuccess == null)
			{
				throw new ArgumentNullException(nameof (onSuccess));
			}
			if (onFailure == null)
			{
				throw new ArgumentNullException(nameof (onFailure));
			}

			Utilities.Net.NetworkMonitor.Default.EnsureConnected();

			// Setup threading callbacks
			var _onSuccess = Utilities.Synchronization.ActionSynchronizer.Synchronize(onSuccess, waitHandle);
			var _onFailure = Utilities.Synchronization.ActionSynchronizer.Synchronize(onFailure, waitHandle);

			// Make asynchronous request
			PostThen(userId, deviceName, requestType, items, options, retryCount, _onSuccess, _onFailure);
		}

		public static void PostThen<T>(int? userId, [Utilities.Annotations.CanBeNull] string deviceName, RequestType requestType, IEnumerable<T> items, IEnumerable<KeyValuePair<string, object>> options, WaitHandle waitHandle, [Utilities.Annotations.NotNull] Action<Stream> onSuccess, [Utilities.Annotations.NotNull] Action<Exception> onFailure) where T : Utilities.Xml.IXmlConvertible
		{
			// Fixes the extra attempts at MAX_RETRIES.
			PostThen(userId, deviceName, requestType, items, options, MAX_RETRIES, waitHandle, onSuccess, onFailure);
		}

		private static void PostThen<T>(int? userId, [Utilities.Annotations.CanBeNull] string deviceName, RequestType requestType, IEnumerable<T> items, IEnumerable<KeyValuePair<string, object>> options, int retryCount, [Utilities.Annotations.NotNull] Action<Stream> onSuccess, [Utilities.Annotations.NotNull] Action<Exception> onFailure) where T : Utilities.Xml.IXmlConvertible
		{
			// Same retry scheme as the utilityOption overload: options becomes an array once,
			// while items is passed unchanged to every retry.
			var optionsArray = options?.ToArray();

			// Setup retry callback
			Action<Exception> _onFailure = error =>
			{
				if (error != null && retryCount > 0)
				{
					// Attempt async retry
					PostThen(userId, deviceName, requestType, items, optionsArray, retryCount - 1, onSuccess, onFailure);
				}
				else
				{
					// Fail
					onFailure(error);
				}
			};

			// Attempt to create & post the request
			if (items != null && Package.TryCreate(userId, deviceName, requestType, items, optionsArray, out var package))
			{
				PostThen(RequestHandlerUri, package, onSuccess, _onFailure);
			}
			else
			{
				_onFailure(new InvalidOperationException("Unable to create package"));
			}
		}

		/// <summary>Serializes a package and makes an asynchronous request</summary>
		/// <param name="uri">Uri of the request target</param>
		/// <param name="package">Package to serialize and request</param>
		/// <param name="onSuccess">Callback to execute as 'success'</param>
		/// <param name="onFailure">Callback to execute as 'failure'</param>
		private static void PostThen([Utilities.Annotations.NotNull] Uri uri, [Utilities.Annotations.NotNull] Package package, [Utilities.Annotations.NotNull] Action<Stream> onSuccess, [Utilities.Annotations.NotNull] Action<Exception> onFailure)
		{
			// Last step of every package attempt, run again on each retry. A null package still
			// throws synchronously, but a lost connection and any error while serializing or
			// starting the request go to onFailure, so the retry wrapper counts them as failed
			// attempts.
			if (package == null)
			{
				throw new ArgumentNullException(nameof (package));
			}

			Exception error = null;

			try
			{
				// The connection is checked again for each attempt, because a retry can start long
				// after the public method checked it.
				if (!Utilities.Net.NetworkMonitor.Default.IsConnected())
				{
					error = Utilities.ExceptionHandler.GetNotConnectedError();
				}
				else
				{
					// Serialize the package
					var inputStream = new MemoryStream();
					package.Serialize(inputStream);

					// Each attempt serializes into a fresh MemoryStream, so a retry never reads a
					// body another attempt already consumed; rewinding makes the upload callback
					// copy the whole body. The package's ToString result becomes the request id,
					// and the true argument marks the stream as owned by the context, like
					// ownsInputStream in PutThen.
					inputStream.Seek(0, SeekOrigin.Begin);

					// Create state and make the asynchronous request
					var context = WebRequestContext.CreatePost(package.ToString(), uri, inputStream, true,
					                                           onSuccess, onFailure);
					// The short request timeout bounds getting the stream; the upload callback
					// then uses the response timeout.
					context.BeginGetRequestStream(OnGetRequestStreamCallback, _RequestTimeout);

					// Returning skips the failure branch; from here on errors arrive only through
					// the callbacks.
					return;
				}
			}
			catch (Exception e)
			{
				error = e;
			}

			if (error != null)
			{
				// Fire the failure delegate
				onFailure(error);
			}
		}

		#endregion PostThen overloads

		#region PutThen overloads

		/// <summary>Processes a PUT request</summary>
		/// <param name="id">Unique Identifier for the request</param>
		/// <param name="uri">Uri of the request target</param>
		/// <param name="inputStream">Stream to put into the request (can be null)</param>
		/// <param name="ownsInputStream">Flag specifying the input-stream ownership</param>
		/// <param name="onSuccess">Delegate to execute as 'success'</param>
		/// <param name="onFailure">Delegate to execute as 'failure'</param>
		private static void PutThen([Utilities.Annotations.NotNull] string id, [Utilities.Annotations.NotNull] Uri uri, [Utilities.Annotations.CanBeNull] Stream inputStream, bool ownsInputStream, [Utilities.Annotations.NotNull] Action onSuccess, [Utilities.Annotations.NotNull] Action<Exception> onFailure)
		{
			// The context takes the same path as a POST: OnGetRequestStreamCallback writes the
			// input and then waits for the response with the response timeout, and
			// OnGetResponseCallback calls onSuccess without reading the reply.
			try
			{
				// Create the context
				var context = WebRequestContext.CreatePut(id, uri, inputStream, ownsInputStream, onSuccess, onFailure);

				// Start the request stream (do not wait for the response)
				context.BeginGetRequestStream(OnGetRequestStreamCallback, _RequestTimeout);
			}
			catch (Exception e)
			{
				// Fire the failure delegate
				onFailure(e);
			}
		}

		/// <summary>
		/// The caller's stream is passed with ownsInputStream false, so the caller keeps it and
		/// must keep it open until a delegate has run.
		/// </summary>
		public static void PutThen([Utilities.Annotations.NotNull] Uri uri, [Utilities.Annotations.NotNull] Stream inputStream, [Utilities.Annotations.CanBeNull] WaitHandle waitHandle, [Utilities.Annotations.NotNull] Action onSuccess, [Utilities.Annotations.NotNull] Action<Exception> onFailure)
		{
			if (uri == null)
			{
				throw new ArgumentNullException(nameof (uri));
			}

			if (inputStream == null)
			{
				throw new ArgumentNullException(nameof (inputStream));
			}

			if (onSuccess == null)
			{
				throw new ArgumentNullException(nameof (onSuccess));
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException(nameof (onFailure));
			}

			Utilities.Net.NetworkMonitor.Default.EnsureConnected();

			var id = Guid.NewGuid().ToString("N");

			// Setup success & failure callbacks
			var _onSuccess_ = Utilities.Synchronization.ActionSynchronizer.Synchronize(onSuccess, waitHandle);
			var _onFailure = Utilities.Synchronization.ActionSynchronizer.Synchronize(onFailure, waitHandle);

			// Make asynchronous request
			PutThen(id, uri, inputStream, false, _onSuccess_, _onFailure);
		}
		#endregion PutThen overloads

		/// <summary>
		/// Returns false with both outputs null when utilityOption is empty or no package can be
		/// built. On success the stream comes from TemporaryStreamProvider, holds the serialized
		/// package and is rewound to 0, and the caller owns and disposes it, as PostAsyncResult
		/// does through _OwnsInputStream.
		/// </summary>
		private static bool TryCreateSerializedPackage(int? userId, string deviceName, string utilityOption, IEnumerable<KeyValuePair<string, object>> options, out string id, out Stream result)
		{
			id = null;
			result = null;

			// result is an out parameter written before Serialize, so if Serialize throws, the
			// caller's variable already holds the stream; that lets PostAsyncResult.Begin dispose
			// it in its catch block.
			if (!string.IsNullOrEmpty(utilityOption) && Package.TryCreate(userId, deviceName, utilityOption, options, out var package))
			{
				// Create the package id (to be used as the request id)
				id = package.ToString();

				// Setup a stream to hold the serialized package
				result = Utilities.Providers.ItemProviderExtends.GetItem(new Utilities.IO.TemporaryStreamProvider());

				// Serialize the package into the stream
				package.Serialize(result);

				// Rewind to the origin
				result.Seek(0, SeekOrigin.Begin);
			}

			return (result != null);
		}

		/// <summary>
		/// Typed-items form of the method above; a null items sequence returns false.
		/// </summary>
		private static bool TryCreateSerializedPackage<T>(int? userId, string deviceName, RequestType requestType, IEnumerable<T> items, IEnumerable<KeyValuePair<string, object>> options, out string id, out Stream result) where T : Utilities.Xml.IXmlConvertible
		{
			id = null;
			result = null;

			if (items != null && Package.TryCreate(userId, deviceName, requestType, items, options, out var package))
			{
				// Create the package id (to be used as the request id)
				id = package.ToString();

				// Setup a stream to hold the serialized package
				result = Utilities.Providers.ItemProviderExtends.GetItem(new Utilities.IO.TemporaryStreamProvider());

				// Serialize the package into the stream
				package.Serialize(result);

				// Rewind to the origin
				result.Seek(0, SeekOrigin.Begin);
			}

			return (result != null);
		}

		/// <summary>
		/// Blocking wrapper over GetThen: the calling thread waits on a manual-reset handle that is
		/// also passed to GetThen, and then rethrows any captured error. The success delegate is
		/// empty because the data is already in outputStream.
		/// </summary>
		public static void Get([Utilities.Annotations.NotNull] Uri uri, [Utilities.Annotations.NotNull] Stream outputStream)
		{
			Exception error = null;

			using (var waitHandle = Utilities.Providers.AssociatedItemProviderExtends.GetItem(new Utilities.Threading.EventWaitHandleProvider(), "GetThen", EventResetMode.ManualReset, false))
			{
				GetThen(uri, outputStream, waitHandle, () => { }, err => error = err);

				// WaitOne is called without a timeout, so the call returns only once the handle is
				// signalled.
				waitHandle.WaitOne();
			}

			if (error != null)
			{
				// throw error rethrows the captured exception object on this thread, replacing its
				// stack trace with one starting here.
				throw error;
			}
		}

		#region Nested Types

		/// <summary>
		/// Base of the APM operations. Each of the two steps, request stream and response, may
		/// start only once per instance, tracked by its own state field. A step moves from NONE to
		/// RUNNING when it starts; then the completion callback and the single-shot timer race for
		/// the swap from RUNNING. The callback sets SUCCESS and runs the subclass hook, while the
		/// timer sets TIMEOUT and aborts the request, which makes the callback run and fail.
		/// </summary>
		private abstract class WebAsyncResult : Utilities.Threading.AsyncResult
		{
			/// <summary>
			/// The states are only compared for equality, so the values just need to be distinct;
			/// TIMEOUT is 2 and SUCCESS 3.
			/// </summary>
			private const int STATE_NONE = 0x0;

			private const int STATE_RUNNING = 0x1;

			private const int STATE_SUCCESS = 0x3;

			private const int STATE_TIMEOUT = 0x2;

			/// <summary>
			/// One field per step, so a second BeginGetRequestStream on the same instance throws
			/// even after the first finished.
			/// </summary>
			private int _RequestTimeoutState;

			private int _ResponseTimeoutState;

			/// <summary>
			/// These counters are shared by all instances and threads and updated only through
			/// Interlocked.Add; they feed only the debug line in Complete.
			/// </summary>
			private static long _GetRequestMs;

			private static long _GetResponseMs;

			private static long _ReadResponseMs;

			/// <summary>
			/// Counts Complete calls across all instances, not requests started.
			/// </summary>
			private static int _SessionCount;

			private static long _WriteRequestMs;

			/// <summary>
			/// Starts as a new Guid and is replaced by the package id for package posts; it only
			/// tags debug output.
			/// </summary>
			protected string Id { get; set; }

			protected WebAsyncResult(object asyncObject, AsyncCallback asyncCallback, object asyncState) : base(asyncObject, asyncCallback, asyncState)
			{
				Id = Guid.NewGuid().ToString("N");
			}

			/// <summary>
			/// A zero or negative timeout starts no timer, so this class places no limit on the
			/// wait. The request, timer, stopwatch and caller state travel as a four-element array
			/// and are unpacked in that order by BeginGetRequestStreamCallback.
			/// </summary>
			protected IAsyncResult BeginGetRequestStream(HttpWebRequest webRequest, TimeSpan timeout, object state)
			{
				Utilities.DebugX.WriteLine("{0}.BeginGetRequestStream({1}, {2}, {3}) - {4}", GetType().Name, webRequest, timeout, state, Id);

				// Start a timer if requested
				if (Interlocked.CompareExchange(ref _RequestTimeoutState, STATE_RUNNING, STATE_NONE) != STATE_NONE)
				{
					throw new InvalidOperationException("Request already running");
				}
				Utilities.Threading.SafeTimer timer = null;
				if (timeout > TimeSpan.Zero)
				{
					// The timer gets the request as its state so the timeout handler can abort it.
					timer = new Utilities.Threading.SafeTimer(OnGetRequestStreamTimeout, webRequest);
					timer.StartSingle(timeout);
				}

				// Start the stopwatch
				Stopwatch stopwatch = null;
				stopwatch = new Stopwatch();
				stopwatch.Start();

				// Start the (potentially asynchronous) request stream action
				return webRequest.BeginGetRequestStream(BeginGetRequestStreamCallback, new[]
				                                                                        {
					                                                                        webRequest,
					                                                                        timer,
					                                                                        stopwatch,
					                                                                        state
				                                                                        });
			}

			protected IAsyncResult BeginGetRequestStream(HttpWebRequest webRequest, object state)
			{
				return BeginGetRequestStream(webRequest, _RequestTimeout, state);
			}

			/// <summary>
			/// Runs when the stream is ready or after an abort. The request stream is open only
			/// inside the using block, so OnGetRequestStreamCompleted must write the whole body
			/// before it returns. Any exception completes the operation with that error; after an
			/// abort, EndGetRequestStream normally throws a WebException, which is what gets
			/// reported. The catch does not rethrow, so the timer is disposed on every path.
			/// </summary>
			private void BeginGetRequestStreamCallback(IAsyncResult ar)
			{
				Utilities.DebugX.WriteLine("{0}.GetRequestStreamCallback({1}) - {2}", GetType().Name, ar, Id);

				ar.CastAsyncState(out HttpWebRequest webRequest, out Utilities.Threading.SafeTimer timer, out Stopwatch stopwatch, out object state);

				try
				{
					var requestStream = webRequest.EndGetRequestStream(ar);
					using (requestStream)
					{
						// Stop the stopwatch
						stopwatch.Stop();
						Interlocked.Add(ref _GetRequestMs, stopwatch.ElapsedMilliseconds);

						// Wait to change the state to allow for the possibility of a timeout
						if (Interlocked.CompareExchange(ref _RequestTimeoutState, STATE_SUCCESS, STATE_RUNNING) == STATE_RUNNING)
						{
							// Reached only if this callback won the swap, so from here on the
							// timer's swap fails and it cannot abort. The time spent in the
							// subclass hook, which writes the body, is added to _WriteRequestMs.
							stopwatch = new Stopwatch();
							stopwatch.Start();

							OnGetRequestStreamCompleted(webRequest, requestStream, state);

							stopwatch.Stop();
							Interlocked.Add(ref _WriteRequestMs, stopwatch.ElapsedMilliseconds);
						}
						else if (Interlocked.CompareExchange(ref _RequestTimeoutState, STATE_TIMEOUT, STATE_TIMEOUT) == STATE_TIMEOUT)
						{
							// The equal-value exchange above is an atomic read; it finds TIMEOUT
							// when the timer won but the stream was still obtained.
							throw new TimeoutException();
						}
					}
				}
				catch (Exception e)
				{
					// Complete with error
					Complete(true, null, e);
				}

				if (timer != null)
				{
					timer.Dispose();
				}
			}

			/// <summary>
			/// Same pattern as BeginGetRequestStream for the response step, with its own state
			/// field and timer; the state object passed here reaches OnGetResponseCompleted.
			/// </summary>
			protected IAsyncResult BeginGetResponse(HttpWebRequest webRequest, TimeSpan timeout, object state)
			{
				Utilities.DebugX.WriteLine("{0}.BeginGetResponse({1}, {2}, {3}) - {4}", GetType().Name, webRequest, timeout, state, Id);

				// Start a timer if requested
				if (Interlocked.CompareExchange(ref _ResponseTimeoutState, STATE_RUNNING, STATE_NONE) != STATE_NONE)
				{
					throw new InvalidOperationException("Response already running");
				}
				Utilities.Threading.SafeTimer timer = null;
				if (timeout > TimeSpan.Zero)
				{
					timer = new Utilities.Threading.SafeTimer(OnGetResponseTimeout, webRequest);
					timer.StartSingle(timeout);
				}

				// Start the stopwatch
				var stopwatch = new Stopwatch();
				stopwatch.Start();

				// Start the (potentially asynchronous) request stream action
				return webRequest.BeginGetResponse(BeginGetResponseCallback, new[]
				                                                             {
					                                                             webRequest,
					                                                             timer,
					                                                             stopwatch,
					                                                             state
				                                                             });
			}

			protected IAsyncResult BeginGetResponse(HttpWebRequest webRequest, object state)
			{
				return BeginGetResponse(webRequest, _ResponseTimeout, state);
			}

			/// <summary>
			/// Mirror of the request-stream callback for the response step. The response is
			/// disposed when the using block ends, so OnGetResponseCompleted must finish reading it
			/// before returning.
			/// </summary>
			private void BeginGetResponseCallback(IAsyncResult ar)
			{
				Utilities.DebugX.WriteLine("{0}.GetResponseCallback({1}) - {2}", GetType().Name, ar, Id);

				ar.CastAsyncState(out HttpWebRequest webRequest, out Utilities.Threading.SafeTimer timer, out Stopwatch stopwatch, out object state);

				try
				{
					var webResponse = webRequest.EndGetResponse(ar);
					using (webResponse)
					{
						// Stop the stopwatch
						stopwatch.Stop();
						Interlocked.Add(ref _GetResponseMs, stopwatch.ElapsedMilliseconds);

						// Wait to change the state to allow for the possibility of a timeout
						if (Interlocked.CompareExchange(ref _ResponseTimeoutState, STATE_SUCCESS, STATE_RUNNING) == STATE_RUNNING)
						{
							stopwatch = new Stopwatch();
							stopwatch.Start();

							OnGetResponseCompleted(webResponse, state);

							stopwatch.Stop();
							Interlocked.Add(ref _ReadResponseMs, stopwatch.ElapsedMilliseconds);
						}
						else if (Interlocked.CompareExchange(ref _ResponseTimeoutState, STATE_TIMEOUT, STATE_TIMEOUT) == STATE_TIMEOUT)
						{
							throw new TimeoutException();
						}
					}
				}
				catch (Exception e)
				{
					// Complete with error
					Complete(false, null, e);
				}

				if (timer != null)
				{
					timer.Dispose();
				}
			}

			/// <summary>
			/// With an error, Error is set before the base completion so a waiter sees it;
			/// otherwise the result is passed on. Each call also increments the session count and
			/// logs the summed timings.
			/// </summary>
			protected void Complete(bool isAsync, object result, Exception error)
			{
				Utilities.DebugX.WriteLine("{0}.Complete({1}, {2}, {3}) - {4}", GetType().Name, isAsync, result, error, Id);

				if (error != null)
				{
					Error = error;
					base.Complete(isAsync);
				}
				else
				{
					base.Complete(isAsync, result);
				}

				Utilities.DebugX.WriteLine("{0} - Sessions: {1}, Req Get: {2}, Write: {3}, Resp Get: {4}, Read: {5}", typeof (WebRequestClient).Name, Interlocked.Increment(ref _SessionCount), _GetRequestMs, _WriteRequestMs, _GetResponseMs, _ReadResponseMs);
			}

			protected HttpWebRequest CreateWebRequest(Uri uri, WebRequestMethod method, int contentLength)
			{
				Utilities.DebugX.WriteLine("{0}.CreateWebRequest({1}, {2}, {3}) - {4}", GetType().Name, uri, method, contentLength, Id);

				// PUT requests also buffer the written body in memory before sending.
				var webRequest = HttpWebRequestProvider.Default.GetItem(uri, method, contentLength);

				// Get webRequest.GetRequestStream to buffer
				if (method == WebRequestMethod.Put)
				{ webRequest.AllowWriteStreamBuffering = true; }

				return webRequest;
			}

			/// <summary>
			/// Blocks in WaitForCompletion and returns the stored error through the out parameter
			/// instead of throwing.
			/// </summary>
			public void End(out Exception error)
			{
				Utilities.DebugX.WriteLine("{0}.End() - {1}", GetType().Name, Id);

				WaitForCompletion(out error);
			}

			/// <summary>
			/// Empty hook. On success the callback does not complete the operation, so an override
			/// must either call Complete or start the response step.
			/// </summary>
			protected virtual void OnGetRequestStreamCompleted(HttpWebRequest webRequest, Stream requestStream, object state)
			{
			}

			/// <summary>
			/// Runs on the timer thread. It aborts only if it wins the swap from RUNNING, so a
			/// request whose stream has already arrived is never aborted.
			/// </summary>
			private void OnGetRequestStreamTimeout(object state)
			{
				if (Interlocked.CompareExchange(ref _RequestTimeoutState, STATE_TIMEOUT, STATE_RUNNING) == STATE_RUNNING)
				{
					Utilities.DebugX.WriteLine("{0}.OnGetRequestStreamTimeout({1}) - {2}", GetType().Name, state, Id);

					var webRequest = (HttpWebRequest) state;

					webRequest.Abort(); // Cause BeginGetRequestStreamCallback to be called
				}
			}

			/// <summary>
			/// Empty hook; on success the response callback does not complete the operation, so an
			/// override must call Complete.
			/// </summary>
			protected virtual void OnGetResponseCompleted(WebResponse webResponse, object state)
			{
			}

			private void OnGetResponseTimeout(object state)
			{
				if (Interlocked.CompareExchange(ref _ResponseTimeoutState, STATE_TIMEOUT, STATE_RUNNING) == STATE_RUNNING)
				{
					Utilities.DebugX.WriteLine("{0}.OnGetResponseTimeout({1}) - {2}", GetType().Name, state, Id);

					var webRequest = (HttpWebRequest) state;

					webRequest.Abort(); // Cause BeginResponseCallback to be called
				}
			}

			/// <summary>
			/// Checks from the start of the stream whether its content is a serialized exception.
			/// If so, the exception is returned and the stream stays wherever Deserialize left it;
			/// otherwise the original position is restored. A null, unreadable or unseekable
			/// stream, such as a write-only file stream, is not inspected and returns false.
			/// </summary>
			protected bool TryGetErrorFromOutputStream(Stream value, out Exception error)
			{
				error = null;

				if ((value != null) && value.CanRead && value.CanSeek)
				{
					var position = value.Position;

					value.Seek(0, SeekOrigin.Begin);

					if (value.IsException())
					{
						error = value.Deserialize<Exception>();
					}
					else
					{
						value.Seek(position, SeekOrigin.Begin);
					}
				}

				return (error != null);
			}
		}

		/// <summary>
		/// GET skips the request-stream step and goes straight to the response with the default
		/// response timeout; the output stream travels as the async state.
		/// </summary>
		private class GetAsyncResult : WebAsyncResult
		{
			public GetAsyncResult(object asyncObject, AsyncCallback asyncCallback, object asyncState) : base(asyncObject, asyncCallback, asyncState)
			{
			}

			public IAsyncResult Begin([Utilities.Annotations.NotNull] Uri uri, [Utilities.Annotations.NotNull] Stream outputStream)
			{
				Utilities.DebugX.WriteLine("{0}.Begin({1}, {2}) - {3}", GetType().Name, uri, outputStream, Id);

				if (uri == null)
				{
					throw new ArgumentNullException(nameof (uri));
				}
				if (outputStream == null)
				{
					throw new ArgumentNullException(nameof (outputStream));
				}

				// Create the web request
				var webRequest = CreateWebRequest(uri, WebRequestMethod.Get, 0);

				BeginGetResponse(webRequest, outputStream);

				return this;
			}

			/// <summary>
			/// Complete runs in finally, so this method completes the operation on every path,
			/// carrying the copy or inspection error if there was one. A null response stream or
			/// output stream completes with no error and nothing written.
			/// </summary>
			protected override void OnGetResponseCompleted(WebResponse webResponse, object state)
			{
				Utilities.DebugX.WriteLine("{0}.OnGetResponseCompleted({1}, {2}) - {3}", GetType().Name, webResponse, state, Id);

				var outputStream = (Stream) state;

				Exception error = null;

				try
				{
					using (var responseStream = webResponse.GetResponseStream())
					{
						if ((responseStream != null) && (outputStream != null))
						{
							outputStream.Write(responseStream);

							if (TryGetErrorFromOutputStream(outputStream, out var exception))
							{
								error = exception;
							}
						}
					}
				}
				catch (Exception e)
				{
					error = e;
				}
				finally
				{
					base.OnGetResponseCompleted(webResponse, state);

					Complete(true, null, error);
				}
			}
		}

		/// <summary>
		/// POST runs both steps: OnGetRequestStreamCompleted writes the input and then starts the
		/// response step, and OnGetResponseCompleted copies the reply into the output stream.
		/// </summary>
		private class PostAsyncResult : WebAsyncResult
		{
			/// <summary>
			/// Set when the input stream was created here from a package; that stream is disposed
			/// once written, while a caller's stream is left open.
			/// </summary>
			private bool _OwnsInputStream;

			public PostAsyncResult(object asyncObject, AsyncCallback asyncCallback, object asyncState) : base(asyncObject, asyncCallback, asyncState)
			{
			}

			public IAsyncResult Begin([Utilities.Annotations.NotNull] Uri uri, [Utilities.Annotations.CanBeNull] Stream inputStream, [Utilities.Annotations.CanBeNull] Stream outputStream)
			{
				Utilities.DebugX.WriteLine("{0}.Begin({1}, {2}, {3}) - {4}", GetType().Name, uri, inputStream, outputStream, Id);

				if (uri == null)
				{
					throw new ArgumentNullException(nameof (uri));
				}

				// Create the web request
				var contentLength = (inputStream != null) ? (int) inputStream.Length : 0;
				// The content length comes from the input stream's Length, so a caller's stream
				// must support Length; a length above int.MaxValue wraps in the unchecked cast.
				var webRequest = CreateWebRequest(uri, WebRequestMethod.Post, contentLength);

				// Get the web request stream
				BeginGetRequestStream(webRequest, new object[]
				                                  {
					                                  inputStream,
					                                  outputStream
				                                  });

				// Input and output travel as a two-element array, unpacked in that order by
				// OnGetRequestStreamCompleted.
				return this;
			}

			/// <summary>
			/// Lets package posts tag debug output with the package id instead of the generated
			/// Guid.
			/// </summary>
			private IAsyncResult Begin(string id, [Utilities.Annotations.NotNull] Uri uri, [Utilities.Annotations.CanBeNull] Stream inputStream, [Utilities.Annotations.CanBeNull] Stream outputStream)
			{
				// Override the id
				Id = id;

				// Do begin
				return Begin(uri, inputStream, outputStream);
			}

			/// <summary>
			/// Any failure before the request starts, including a package that cannot be built,
			/// disposes the package stream and rethrows to the caller of BeginPost.
			/// </summary>
			public IAsyncResult Begin(int? userId, string deviceName, string utilityOption, IEnumerable<KeyValuePair<string, object>> options, Stream outputStream)
			{
				Utilities.DebugX.WriteLine("{0}.Begin({1}, {2}, {3}, {4}) - {5}", GetType().Name, userId, deviceName, utilityOption, options, Id);

				Stream inputStream = null;

				try
				{
					// Setup a stream to hold the serialized package
					if (!TryCreateSerializedPackage(userId, deviceName, utilityOption, options, out var id, out inputStream))
					{
						throw new InvalidOperationException("Unable to create package");
					}

					// Set before the request starts so that OnGetRequestStreamCompleted, which
					// runs on a callback thread, disposes the package stream after writing it.
					_OwnsInputStream = true;

					// Create and start the async result
					Begin(id, RequestHandlerUri, inputStream, outputStream);
				}
				catch
				{
					inputStream?.Dispose();
					throw;
				}

				return this;
			}

			public IAsyncResult Begin<T>(int? userId, [Utilities.Annotations.CanBeNull] string deviceName, RequestType requestType, [Utilities.Annotations.NotNull] IEnumerable<T> items, [Utilities.Annotations.CanBeNull] IEnumerable<KeyValuePair<string, object>> options, Stream outputStream) where T : Utilities.Xml.IXmlConvertible
			{
				Utilities.DebugX.WriteLine("{0}.Begin({1}, {2}, {3}, {4}, {5}) - {6}", GetType().Name, userId, deviceName, requestType, items, options, Id);

				Stream inputStream = null;

				try
				{
					// Setup a stream to hold the serialized package
					if (!TryCreateSerializedPackage(userId, deviceName, requestType, items, options, out var id, out inputStream))
					{
						throw new InvalidOperationException("Unable to create package");
					}

					_OwnsInputStream = true;

					// Create and start the async result
					Begin(id, RequestHandlerUri, inputStream, outputStream);
				}
				catch (Exception)
				{
					inputStream?.Dispose();
					throw;
				}

				return this;
			}

			/// <summary>
			/// Writes the body while the request stream is still open, then starts the response
			/// step. The owned input is disposed in finally whether or not the write succeeded.
			/// Complete is called here only on error, because on success the response step
			/// completes the operation.
			/// </summary>
			protected override void OnGetRequestStreamCompleted(HttpWebRequest webRequest, Stream requestStream, object state)
			{
				Utilities.DebugX.WriteLine("{0}.OnGetRequestStreamCompleted({1}, {2}) - {3}", GetType().Name, requestStream, state, Id);

				var states = (object[]) state;

				var inputStream = (Stream) states[0];
				var outputStream = (Stream) states[1];

				Exception error = null;

				try
				{
					if (inputStream != null)
					{
						requestStream.Write(inputStream);
					}

					BeginGetResponse(webRequest, outputStream);
				}
				catch (Exception e)
				{
					// Capture the error
					error = e;
				}
				finally
				{
					if (_OwnsInputStream && (inputStream != null))
					{
						inputStream.Dispose();
					}

					base.OnGetRequestStreamCompleted(webRequest, requestStream, state);

					if (error != null)
					{
						// Fire the 'callback'
						Complete(true, null, error);
					}
				}
			}

			/// <summary>
			/// Same handling as GetAsyncResult: a null output stream completes with no error and
			/// the reply unread.
			/// </summary>
			protected override void OnGetResponseCompleted(WebResponse webResponse, object state)
			{
				Utilities.DebugX.WriteLine("{0}.OnGetResponseCompleted({1}, {2}) - {3}", GetType().Name, webResponse, state, Id);

				var outputStream = (Stream) state;

				Exception error = null;

				try
				{
					using (var responseStream = webResponse.GetResponseStream())
					{
						if ((responseStream != null) && (outputStream != null))
						{
							outputStream.Write(responseStream);

							if (TryGetErrorFromOutputStream(outputStream, out var exception))
							{
								error = exception;
							}
						}
					}
				}
				catch (Exception e)
				{
					error = e;
				}
				finally
				{
					base.OnGetResponseCompleted(webResponse, state);

					Complete(true, null, error);
				}
			}
		}

		/// <summary>
		/// PUT completes as soon as the body is written. No response step is started, so this
		/// operation never reads the server's reply.
		/// </summary>
		private class PutAsyncResult : WebAsyncResult
		{
			public PutAsyncResult(object asyncObject, AsyncCallback asyncCallback, object asyncState) : base(asyncObject, asyncCallback, asyncState)
			{
			}

			public IAsyncResult Begin([Utilities.Annotations.NotNull] Uri uri, [Utilities.Annotations.NotNull] Stream inputStream)
			{
				Utilities.DebugX.WriteLine("{0}.Begin({1}, {2}) - {3}", GetType().Name, uri, inputStream, Id);

				if (uri == null)
				{
					throw new ArgumentNullException(nameof (uri));
				}

				if (inputStream == null)
				{
					throw new ArgumentNullException(nameof (inputStream));
				}

				// Create the web request
				var webRequest = CreateWebRequest(uri, WebRequestMethod.Put, 0);

				// Get the web request stream
				BeginGetRequestStream(webRequest, inputStream);

				return this;
			}

			/// <summary>
			/// The input stream is not disposed here, so the caller keeps ownership. Complete in
			/// finally reports either success or the write error.
			/// </summary>
			protected override void OnGetRequestStreamCompleted(HttpWebRequest webRequest, Stream requestStream, object state)
			{
				Utilities.DebugX.WriteLine("{0}.OnGetRequestStreamCompleted({1}, {2}) - {3}", GetType().Name, webRequest, requestStream, Id);

				var inputStream = (Stream) state;

				Exception error = null;

				try
				{
					requestStream.Write(inputStream);
				}
				catch (Exception e)
				{
					// Capture the error
					error = e;
				}
				finally
				{
					base.OnGetRequestStreamCompleted(webRequest, requestStream, state);

					// Fire the 'callback'
					Complete(false, null, error);
				}
			}
		}

		#endregion
	}
}
