/*
 * Sends save, select, sync and utility requests through WebRequestClient.PostThen and hands each
 * response to callbacks as a TextReader. The Begin methods wrap the callback-style Then methods in
 * a DataStoreAsyncResult, whose OnSuccess and OnFailure complete it. The End methods block on
 * WaitForCompletion and cast the stored value back to a TextReader. Before posting, ScrubTemplates
 * nulls client-only columns, and saves also reject lookup types and clone items. Save and sync
 * responses are checked for a trailing transaction error before the reader is released, while
 * select and utility responses go straight to AsTextReaderThen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Vellalor.digiTICKET.Communications;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Net;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data
{
	internal class DataStore : IDataStore
	{
		#region IDataStore Members

		public bool IsConnected
		{
			// Reports the default NetworkMonitor's view of connectivity, not the outcome of any
			// request made here.
			get { return NetworkMonitor.Default.IsConnected(); }
		}

		/// <summary>
		/// Both BeginDelete overloads and EndDelete throw NotSupportedException, so a delete
		/// through this store always fails at once.
		/// </summary>
		public IAsyncResult BeginDelete<T>(IApplicationCredentials credentials, AsyncCallback callback, object state, params Type[] knownTypes) where T : IDatabaseObject
		{
			throw new NotSupportedException();
		}

		public IAsyncResult BeginDelete<T>(IApplicationCredentials credentials, IEnumerable<T> items, AsyncCallback callback, object state, params Type[] knownTypes) where T : IDatabaseObject
		{
			throw new NotSupportedException();
		}

		public IAsyncResult BeginSave<T>(IApplicationCredentials credentials, IEnumerable<T> items, AsyncCallback callback, object state) where T : IDatabaseObject
		{
			// The async result is created first so its OnSuccess and OnFailure can serve as the
			// request callbacks; no wait handle is passed.
			var asyncResult = new DataStoreAsyncResult(this, callback, state);
			// Argument and lookup-type checks in SaveThen throw synchronously, so such errors
			// surface from BeginSave itself, before any IAsyncResult is returned.
			SaveThen(credentials, items, null, asyncResult.OnSuccess, asyncResult.OnFailure);
			return asyncResult;
		}

		public IAsyncResult BeginSelect<T>(IApplicationCredentials credentials, IEnumerable<T> templates, IEnumerable<KeyValuePair<string, object>> options, AsyncCallback callback, object state, params Type[] knownTypes) where T : IDatabaseObject
		{
			var asyncResult = new DataStoreAsyncResult(this, callback, state);
			SelectThen(credentials, templates, options, null, asyncResult.OnSuccess, asyncResult.OnFailure, knownTypes);
			return asyncResult;
		}

		public IAsyncResult BeginSync<T>(IApplicationUserDeviceCredentials credentials, IEnumerable<T> items, AsyncCallback callback, object state) where T : IDatabaseObject
		{
			var asyncResult = new DataStoreAsyncResult(this, callback, state);
			SyncThen(credentials, items, null, asyncResult.OnSuccess, asyncResult.OnFailure);
			return asyncResult;
		}

		public IAsyncResult BeginUtility(IApplicationCredentials credentials, UtilityOption utilityOption, IEnumerable<KeyValuePair<string, object>> options, AsyncCallback callback, object state)
		{
			var asyncResult = new DataStoreAsyncResult(this, callback, state);
			ExecuteUtilityThen(credentials, utilityOption, options, null, asyncResult.OnSuccess, asyncResult.OnFailure);
			return asyncResult;
		}

		public TextReader EndDelete(IAsyncResult ar, out Exception error)
		{
			throw new NotSupportedException();
		}

		public TextReader EndSave(IAsyncResult ar, out Exception error)
		{
			var asyncResult = ar as DataStoreAsyncResult;
			// Only results created by this class's Begin methods can be ended; any other
			// IAsyncResult throws InvalidOperationException.
			if (asyncResult == null) { throw new InvalidOperationException(); }
			// Blocks until OnSuccess or OnFailure has called Complete; the cast assumes the stored
			// value is the reader passed to OnSuccess.
			return (TextReader)asyncResult.WaitForCompletion(out error);
		}

		public TextReader EndSelect(IAsyncResult ar, out Exception error)
		{
			var asyncResult = ar as DataStoreAsyncResult;
			if (asyncResult == null) { throw new InvalidOperationException(); }
			return (TextReader)asyncResult.WaitForCompletion(out error);
		}

		public TextReader EndSync(IAsyncResult ar, out Exception error)
		{
			var asyncResult = ar as DataStoreAsyncResult;
			if (asyncResult == null) { throw new InvalidOperationException(); }
			return (TextReader)asyncResult.WaitForCompletion(out error);
		}

		public TextReader EndUtility(IAsyncResult ar, out Exception error)
		{
			var asyncResult = ar as DataStoreAsyncResult;
			if (asyncResult == null) { throw new InvalidOperationException(); }
			return (TextReader)asyncResult.WaitForCompletion(out error);
		}

		public void ExecuteUtilityThen(IApplicationCredentials credentials, UtilityOption option, IEnumerable<KeyValuePair<string, object>> optionParameters, WaitHandle waitHandle, Action<TextReader> onSuccess, Action<Exception> onFailure)
		{
			// Defaults the retry count to 0.
			ExecuteUtilityThen(credentials, option, optionParameters, 0, waitHandle, onSuccess, onFailure);
		}

		public void ExecuteUtilityThen(IApplicationCredentials credentials, UtilityOption option, IEnumerable<KeyValuePair<string, object>> optionParameters, int retryCount, WaitHandle waitHandle, Action<TextReader> onSuccess, Action<Exception> onFailure)
		{
			if (credentials == null) { throw new ArgumentNullException("credentials"); }
			if (onSuccess == null) { throw new ArgumentNullException("onSuccess"); }
			if (onFailure == null) { throw new ArgumentNullException("onFailure"); }

			// Adapts the stream callback so onSuccess receives a rewound TextReader, and a failure
			// building that reader goes to onFailure instead.
			Action<Stream> onSuccessStream = stream => AsTextReaderThen(stream, onSuccess, onFailure);

			// The enum name of the utility option is sent as the request type; the device name is
			// null when the credentials carry no device.
			WebRequestClient.PostThen(
				credentials.GetUserIdOrDefault(),
				GetDeviceName(credentials),
				option.ToString(),
				optionParameters,
				retryCount,
				waitHandle,
				onSuccessStream,
				onFailure);
		}

		public void SaveThen<T>(IApplicationCredentials credentials, IEnumerable<T> items, WaitHandle waitHandle, Action<TextReader> onSuccess, Action<Exception> onFailure) where T : IDatabaseObject
		{
			if (credentials == null) { throw new ArgumentNullException("credentials"); }
			if (items == null) { throw new ArgumentNullException("items"); }
			if (onSuccess == null) { throw new ArgumentNullException("onSuccess"); }
			if (onFailure == null) { throw new ArgumentNullException("onFailure"); }

			// Runs before any cloning or posting, so a rejected type never reaches the network.
			EnsureCanSave<T>();

			var userId = credentials.GetUserIdOrDefault();
			// ScrubTemplates is lazy, so the caller's own items have their client-only properties
			// nulled only as the clones are enumerated, and the originals stay modified
			// afterwards.
			var clones = CloneForSave(userId, ScrubTemplates(items));
			// Save responses must pass the transaction-error check before onSuccess sees them.
			Action<Stream> onSuccessStream = stream => VerifyTransactionsThen<T>(stream, onSuccess, onFailure);

			WebRequestClient.PostThen(
				userId,
				GetDeviceName(credentials),
				RequestType.Save,
				clones,
				null,
				waitHandle,
				onSuccessStream,
				onFailure);
		}

		public void SelectThen<T>(IApplicationCredentials credentials, IEnumerable<T> templates, IEnumerable<KeyValuePair<string, object>> options, WaitHandle waitHandle, Action<TextReader> onSuccess, Action<Exception> onFailure, Type[] knownTypes) where T : IDatabaseObject
		{
			if (credentials == null) { throw new ArgumentNullException("credentials"); }

			// Templates are not null-checked here, but Enumerable.ToArray throws
			// ArgumentNullException for a null sequence.
			T[] templateArray = templates.ToArray();
			// Materializing first lets SetActiveDefault and the later scrub act on the same
			// instances instead of re-enumerating the source.
			templateArray.SetActiveDefault(true);
			Action<Stream> onSuccessStream = stream => AsTextReaderThen(stream, onSuccess, onFailure);

			WebRequestClient.PostThen(
				credentials.GetUserIdOrDefault(),
				GetDeviceName(credentials),
				RequestType.Select,
				ScrubTemplates(templateArray),
				options,
				waitHandle,
				onSuccessStream,
				onFailure);
		}

		public void SyncThen<T>(IApplicationUserDeviceCredentials credentials, IEnumerable<T> items, WaitHandle waitHandle, Action<TextReader> onSuccess, Action<Exception> onFailure) where T : IDatabaseObject
		{
			if (credentials == null) { throw new ArgumentNullException("credentials"); }
			if (onSuccess == null) { throw new ArgumentNullException("onSuccess"); }
			if (onFailure == null) { throw new ArgumentNullException("onFailure"); }

			// Unlike SaveThen, sync skips EnsureCanSave and cloning and posts the scrubbed
			// originals directly.
			var clones = ScrubTemplates(items);
			Action<Stream> onSuccessStream = stream => VerifyTransactionsThen<T>(stream, onSuccess, onFailure);

			WebRequestClient.PostThen(
				credentials.GetUserIdOrDefault(),
				GetDeviceName(credentials),
				RequestType.Sync,
				clones,
				null,
				waitHandle,
				onSuccessStream,
				onFailure);
		}

		#endregion

		/// <summary>
		/// Only errors from creating the reader reach onFailure; onSuccess is called outside the
		/// try, so its own exceptions propagate to whoever invoked this callback.
		/// </summary>
		private static void AsTextReaderThen(Stream value, Action<TextReader> onSuccess, Action<Exception> onFailure)
		{
			TextReader reader = null;
			Exception error = null;

			try
			{
				reader = GetTextReader(value);
			}
			catch (Exception e)
			{
				error = e;
			}

			if (error != null)
			{
				onFailure(error);
				return;
			}

			onSuccess(reader);
		}

		private static IEnumerable<T> CloneForSave<T>(int? userId, IEnumerable<T> items) where T : IDatabaseObject
		{
			// Cast is deferred, so an item that does not implement IDataFramework throws
			// InvalidCastException only when the sequence is enumerated during posting.
			return items
				.Cast<IDataFramework>()
				.CloneForSave(userId)
				.Cast<T>();
		}

		private static void EnsureCanSave<T>()
		{
			// A server lookup type may be saved only if it is assignable to IDevice or IOfficer;
			// for example, a lookup type implementing IOfficer passes, while any other lookup type
			// throws.
			if (DataFrameworkObject.ServerLookupTypes.Contains(typeof(T)) &&
				!typeof(IDevice).IsAssignableFrom(typeof(T)) &&
				!typeof(IOfficer).IsAssignableFrom(typeof(T)))
			{
				throw new InvalidOperationException("Unable to save lookup objects");
			}
		}

		private static string GetDeviceName(IApplicationCredentials credentials)
		{
			IDevice device;

			return credentials.TryGetDevice(out device)
				? device.Name
				: null;
		}

		private static TextReader GetTextReader(Stream value)
		{
			// A null response yields TextReader.Null, so callers get an empty reader rather than
			// an exception.
			if (value == null) { return TextReader.Null; }

			TextReader textReader;

			try
			{
				// Rewinding makes the reader start at the first byte wherever earlier reads left
				// the position; on failure the error is handled, the stream disposed and the
				// exception rethrown for the caller's catch.
				value.Seek(0, SeekOrigin.Begin);
				textReader = new StreamReader(value, digiTICKETEncoding.Default);
			}
			catch (Exception error)
			{
				error.Handle();
				value.Dispose();
				throw;
			}

			return textReader;
		}

		private static IEnumerable<T> ScrubTemplates<T>(IEnumerable<T> items) where T : IDatabaseObject
		{
			// Each item is mutated in place, then yielded, and the column properties are looked up
			// per item by its runtime type, so subclasses get their own client-only columns
			// scrubbed.
			foreach (var item in items)
			{
				var itemType = item.GetType();

				var clientOnlyProperties = ColumnPropertyProvider.Default.GetItem(itemType)
					.Where(x => x.ColumnAttribute is ClientOnlyColumnAttribute);

				foreach (var property in clientOnlyProperties)
				{
					property.SetValue(item, null);
				}

				yield return item;
			}
		}

		private static bool TryGetTransactionError([CanBeNull] Stream stream, out Exception error)
		{
			error = null;

			// A response ending in this tag is treated as a serialized Transaction that carries an
			// error.
			const string endTag = "</Error></Transaction>";
			var endTagBytes = digiTICKETEncoding.Default.GetByteCount(endTag);

			// The stream must be strictly longer than the tag; if the encoding gives 22 bytes for
			// these 22 characters, a 22-byte stream is never inspected.
			if (stream != null && stream.Length > endTagBytes)
			{
				// The position is saved and restored so the peek at the tail leaves the stream
				// where the caller had it.
				var position = stream.Position;
				var buffer = new byte[endTagBytes];

				stream.Seek(-endTagBytes, SeekOrigin.End);
				stream.Read(buffer, 0, endTagBytes);
				stream.Seek(position, SeekOrigin.Begin);

				if (String.Equals(digiTICKETEncoding.Default.GetString(buffer, 0, endTagBytes), endTag, StringComparison.Ordinal))
				{
					// Only when the tail matches is the whole stream deserialized; a Transaction
					// with a null Error still yields false.
					var transaction = stream.Deserialize<Transaction>();
					error = transaction.Error;
				}
			}

			return (error != null);
		}

		/// <summary>
		/// Order matters: transaction error check first, then reader creation, then the success
		/// path. With a null onFailure, any error here is dropped.
		/// </summary>
		private static void VerifyTransactionsThen<T>([NotNull] Stream stream, [CanBeNull] Action<TextReader> onSuccess, [CanBeNull] Action<Exception> onFailure)
		{
			Exception error = null;
			TextReader reader = null;

			try
			{
				Exception tryError;
				error = TryGetTransactionError(stream, out tryError)
					? tryError
					: null;

				if (error == null)
				{
					reader = GetTextReader(stream);
				}
			}
			catch (Exception e)
			{
				error = e;
			}

			if (error != null)
			{
				if (onFailure != null)
				{
					onFailure(error);
				}
			}
			else
			{
				VerifyLookupChangeThen<T>(reader, onSuccess, onFailure);
			}
		}

		/// <summary>
		/// Unlike AsTextReaderThen, exceptions thrown by onSuccess are handled and forwarded to
		/// onFailure, so onFailure can run after onSuccess has partly executed.
		/// </summary>
		private static void VerifyLookupChangeThen<T>([NotNull] TextReader reader, [CanBeNull] Action<TextReader> onSuccess, [CanBeNull] Action<Exception> onFailure)
		{
			try
			{
				if (onSuccess != null)
				{
					onSuccess(reader);
				}
			}
			catch (Exception e)
			{
				e.Handle();

				if (onFailure != null)
				{
					onFailure(e);
				}
			}
		}

		/// <summary>
		/// Bridges the callback-style methods to IAsyncResult so the End methods can block on
		/// completion.
		/// </summary>
		private class DataStoreAsyncResult : AsyncResult
		{
			public DataStoreAsyncResult(object asyncObject, AsyncCallback asyncCallback, object asyncState) : base(asyncObject, asyncCallback, asyncState) { }

			public void OnFailure(Exception error)
			{
				// Error is set before Complete so a thread woken by completion already sees it.
				Error = error;
				Complete(false);
			}

			public void OnSuccess(TextReader reader)
			{
				// The reader becomes the completed value that the End methods cast back to
				// TextReader.
				Complete(false, reader);
			}
		}
	}
}
