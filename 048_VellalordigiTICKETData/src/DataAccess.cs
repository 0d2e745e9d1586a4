/*
 * Gives client code one gateway to a shared data store for saving, selecting, syncing and running
 * named server utilities, in three styles: blocking static methods, callback-based static *Then
 * methods that take an optional WaitHandle, and instance Begin/End/Async members that raise
 * completion events. Most blocking methods take a named auto-reset handle and call the matching
 * *Then method with callbacks that store the result or error in locals. They then wait and rethrow
 * any error that was stored. The core *Then methods validate their arguments and check the store's
 * connection. If connected they hand the request to the single static DataStore; if not, they
 * report a not-connected error and set the handle themselves. Response readers become results
 * through the deserialize helpers. The nested Utilities classes build option dictionaries for
 * specific server utilities on top of the private UtilityThen overloads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// Instance members implement the IDataAccess asynchronous pattern and its events, while the
    /// static members form the blocking and callback APIs. Requests made by either group go through
    /// the one static _DataStore, so any state held by that store is shared by all instances and
    /// all threads.
    /// </summary>
    public class DataAccess : IDataAccess
    {
        #region [ Fields ]

        /// <summary>
        /// Shared no-op success callback for blocking wrappers whose operation returns nothing. For
        /// those callers only the captured error matters, so one delegate instance serves all of
        /// them.
        /// </summary>
        private static readonly Action _DoNothing = () => { };
        /// <summary>
        /// Created once when the type is initialised and never replaced. The static and instance
        /// members below read IsConnected from it or forward their requests to it.
        /// </summary>
        private static readonly IDataStore _DataStore = new DataStore();

        #endregion

        #region [ Static ]

        /// <summary>
        /// Factory that returns a fresh instance. An instance holds no request state of its own
        /// beyond its event subscriptions, because the data store behind it is static.
        /// </summary>
        public static DataAccess Create()
        {
            return new DataAccess();
        }

        #region [ Save API ]

        /// <summary>
        /// Blocking save. Argument errors thrown synchronously by SaveThen escape before WaitOne,
        /// and the using block disposes the handle as they leave. Otherwise the method waits for
        /// the callback path, then returns the deserialized transactions or rethrows the reported
        /// failure.
        /// </summary>
        public static IEnumerable<Transaction> Save<T>([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items)
            where T : IDatabaseObject
        {
            // Both locals are assigned from inside the callbacks. The method reads them only after
            // WaitOne returns.
            IEnumerable<Transaction> retVal = null;
            Exception error = null;
            // Each call obtains an auto-reset handle from EventWaitHandleProvider under the key
            // "SaveThen". The using block disposes it once the wait ends or an exception escapes.
            using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                .GetItem("SaveThen", EventResetMode.AutoReset))
            {
                // The lambda assigns its argument to an IEnumerable<Transaction> local. Of the
                // three SaveThen overloads, only the Action<IEnumerable<Transaction>> one
                // type-checks, and that overload deserializes the server response before invoking
                // the callback.
                SaveThen(credentials, items, waitHandle,
                    result => retVal = result,
                    ex => error = ex);
                // Blocks until the handle is set. On the not-connected path SaveThen sets it right
                // after calling onFailure, so the error is already stored when this returns.
                waitHandle.WaitOne();
            }
            // Errors reported through onFailure surface here as exceptions on the calling thread.
            // This keeps the blocking API exception-based, in the same way as the synchronous
            // argument checks.
            if (error != null)
            {
                throw error;
            }
            return retVal;
        }

        /// <summary>
        /// Single-item save built on the sequence overload. The item is wrapped as a sequence, and
        /// the server must answer with exactly one transaction, or an InvalidOperationException is
        /// thrown.
        /// </summary>
        public static Transaction Save<T>([NotNull] IApplicationCredentials credentials, [NotNull] T item)
            where T : IDatabaseObject
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            // For reference types this compares with null. For value types it compares with the
            // type's default, so a default-valued struct is rejected as if it were null.
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException(nameof(item));
            }
            Transaction[] items = Save(credentials, item.AsEnumerable()).ToArray();
            // Zero transactions and several transactions both mean the one-to-one answer for a
            // single item was not received. For example, an empty response gives the first message
            // and two transactions give the second.
            if (items.Length == 0)
            {
                throw new InvalidOperationException("Save did not return a valid value");
            }
            if (items.Length > 1)
            {
                throw new InvalidOperationException("Save returned more than one value");
            }
            return items[0];
        }

        #endregion

        #region [ Select API ]

        /// <summary>
        /// Blocking select over all matches of the templates. knownTypes is passed through to both
        /// the data store request and the deserializer. The lambda's assignment to an
        /// IEnumerable&lt;T&gt; local selects the overload that deserializes, rather than the raw
        /// TextReader one.
        /// </summary>
        public static IEnumerable<T> Select<T>([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> templates, [CanBeNull] params Type[] knownTypes)
            where T: IDatabaseObject
        {
            IEnumerable<T> retVal = null;
            Exception error = null;
            using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                .GetItem("SelectThen", EventResetMode.AutoReset))
            {
                // No range is passed, so the items come back exactly as deserialized, with no
                // check on the first item's key.
                SelectThen(credentials, templates, waitHandle,
                    items => retVal = items,
                    ex => error = ex, knownTypes);
                waitHandle.WaitOne();
            }
            if (error != null)
            {
                throw error;
            }
            return retVal;
        }

        /// <summary>
        /// Same as the unbounded select but forwards the range. The range becomes
        /// StartIndex/EndIndex options for the server. When range.Start is 0, it also switches on
        /// the first-item key check in DeserializeEnumerableThen.
        /// </summary>
        public static IEnumerable<T> Select<T>([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> templates, [NotNull] RangeBase<int> range, [CanBeNull] params Type[] knownTypes)
            where T : IDatabaseObject
        {
            IEnumerable<T> retVal = null;
            Exception error = null;
            using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                .GetItem("SelectThen", EventResetMode.AutoReset))
            {
                // The range precedes the handle in the argument list; this binds to the
                // range-aware SelectThen that deserializes into IEnumerable<T>.
                SelectThen(credentials, templates, range, waitHandle,
                    items => retVal = items,
                    ex => error = ex, knownTypes);
                waitHandle.WaitOne();
            }
            if (error != null)
            {
                throw error;
            }
            return retVal;
        }

        #endregion

        #region [ Sync API ]

        /// <summary>
        /// Blocking sync. The credentials must be device-scoped
        /// (IApplicationUserDeviceCredentials). As with Save, the shape of the callback picks the
        /// SyncThen overload that deserializes transactions.
        /// </summary>
        public static IEnumerable<Transaction> Sync<T>([NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] IEnumerable<T> items)
            where T : IDatabaseObject
        {
            IEnumerable<Transaction> retVal = null;
            Exception error = null;
            using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                .GetItem("SyncThen", EventResetMode.AutoReset))
            {
                SyncThen(credentials, items, waitHandle,
                    result => retVal = result,
                    ex => error = ex);
                waitHandle.WaitOne();
            }
            if (error != null)
            {
                throw error;
            }
            return retVal;
        }

        /// <summary>
        /// Single-item sync mirroring the single-item Save. It rejects a default item, wraps it as
        /// a sequence, and requires exactly one transaction back.
        /// </summary>
        public static Transaction Sync<T>([NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] T item)
            where T : IDatabaseObject
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException(nameof(item));
            }
            Transaction[] items = Sync(credentials, item.AsEnumerable()).ToArray();
            if (items.Length == 0)
            {
                throw new InvalidOperationException("Sync did not return a valid value");
            }
            if (items.Length > 1)
            {
                throw new InvalidOperationException("Sync returned more than one value");
            }
            return items[0];
        }

        #endregion

        #region [ Utility Functions ]

        /// <summary>
        /// Executes the specified deserializer using an already opened stream and passes the result to the onSuccess action if successful
        /// or the exception that occurred to the onFailure action should deserialization fail
        /// </summary>
        private static void DeserializeEnumerableThen<T>([NotNull] TextReader reader, [CanBeNull] RangeBase<int> range, [NotNull] Action<IEnumerable<T>> onSuccess, [NotNull] Action<Exception> onFailure, [CanBeNull] params Type[] knownTypes) where T : IDatabaseObject
        {
            #region [ Validation ]

            // range is not checked because null is valid and means no paging. A null reader,
            // onSuccess or onFailure throws immediately instead of being routed to onFailure.
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }
            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            if (onFailure == null)
            {
                throw new ArgumentNullException(nameof(onFailure));
            }

            #endregion

            // retVal and exception are filled inside the try and acted on only after it. The
            // callbacks therefore run outside the catch, so an exception thrown by onSuccess or
            // onFailure propagates to the caller instead of being reported as a deserialization
            // failure.
            IEnumerable<T> retVal = null;
            Exception exception = null;
            try
            {

                // From here this method owns the reader. It is disposed when the block ends, on
                // success and on failure alike.
                using (reader)
                {
                    // Peek returning -1 means the response has no characters at all. That case
                    // yields an empty sequence instead of handing empty text to the deserializer.
                    if (reader.Peek() != -1)
                    {
                        IEnumerable<T> items = Serialization.DeserializeEnumerableContent<T>(reader, knownTypes);

                        // The first-item check applies only to a paged select whose range starts
                        // at 0. Unpaged calls (range null) and later pages (Start other than 0)
                        // pass the deserialized items through unchanged.
                        if (range == null || range.Start != 0)
                        {
                            retVal = items;
                        }
                        else
                        {
                            // The enumerator is taken by hand so the first item can be inspected
                            // before deciding what to return.
                            using (IEnumerator<T> enumerator = items.GetEnumerator())
                            {
                                if (enumerator.MoveNext())
                                {
                                    T first = enumerator.Current;
                                    // A null first element is treated as malformed data. The
                                    // exception is caught below and reported through onFailure.
                                    if (ReferenceEquals(first, null))
                                    {
                                        throw new InvalidOperationException();
                                    }
                                    // A null PrimaryKeyValue counts as 0. The value is unboxed to
                                    // int, so a key boxed as another numeric type throws
                                    // InvalidCastException, which the catch below routes to
                                    // onFailure.
                                    int primaryKey = (int)(first.PrimaryKeyValue ?? 0);
                                    // Only a positive first key lets the items through. A first
                                    // item with key 17 gives the sequence built from the
                                    // enumerator. A first item with key 0, or with a null key,
                                    // gives an empty sequence even if more items followed it.
                                    retVal = primaryKey > 0 ? enumerator.Select() : Enumerable.Empty<T>();
                                }
                                else
                                {
                                    // A first page that deserializes to no items at all also ends
                                    // as an empty result.
                                    retVal = Enumerable.Empty<T>();
                                }
                            }
                        }
                    }
                    else
                    {
                        retVal = Enumerable.Empty<T>();
                    }
                }
            }
            #region [ Catch ]
            catch (Exception ex)
            {
                // Exceptions from peeking, deserializing, inspecting the first item or disposing
                // the reader all land here. Each is reported once, through onFailure.
                exception = ex;
            }
            #endregion
            if (exception != null)
            {
                onFailure(exception);
            }
            else
            {
                onSuccess(retVal);
            }
        }

        /// <summary>
        /// Executes the delegate with the provided textReader and passes the result to the onSuccess Action
        /// or the exception that occurred should a failure happen
        /// </summary>
        private static void DeserializeThen<T>([NotNull] TextReader reader, [NotNull] Func<TextReader,T> deserializeDelegate, [NotNull] Action<T> onSuccess, [NotNull] Action<Exception> onFailure)
        {
            // Generic counterpart of DeserializeEnumerableThen with no paging rules. The caller's
            // delegate decides how the response text becomes a T, and the reader is disposed as
            // soon as the delegate returns.
            T retVal = default(T);
            Exception exception = null;
            try
            {
                using (TextReader textReader = reader)
                {
                    // Exceptions from the delegate are caught and go to onFailure, for example a
                    // FormatException from a Base64 decode or a failed parse. Exceptions from
                    // onSuccess itself are not caught, because it is invoked after the try.
                    retVal = deserializeDelegate(textReader);
                }
            }
            #region [ Catch ]

            catch (Exception ex)
            {
                exception = ex;
            }
            #endregion

            if (exception != null)
            {
                onFailure(exception);
            }
            else
            {
                onSuccess(retVal);
            }
        }

        /// <summary>
        /// Disposes the TextReader and calls onSuccess, or onFailure with the exception should disposing fail
        /// </summary>
        private static void DisposeThen(TextReader reader, Action onSuccess, Action<Exception> onFailure)
        {
            // Used when the caller needs no response content. The reader is only closed, then
            // onSuccess runs. A null reader makes the Dispose call throw, and that exception is
            // routed to onFailure.
            Exception exception = null;
            try
            {
                reader.Dispose();
            }
            #region [ Catch ]

            catch (Exception ex)
            {
                exception = ex;
            }
            #endregion

            if (exception != null)
            {
                onFailure(exception);
            }
            else
            {
                onSuccess();
            }
        }
        #endregion

        #region [ Save API ]

        /// <summary>
        /// Saves the items, calling onSuccess once done or onFailure with the error that occurred
        /// </summary>
        public static void SaveThen<T>([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure) where T : IDatabaseObject
        {
            #region [ Validation ]

            // Only onSuccess is checked here, because the lambda below captures it. The remaining
            // arguments are validated by the TextReader overload this call resolves to.
            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            #endregion
            // The lambda takes a TextReader, so this binds to the Action<TextReader> overload. The
            // response is disposed, and its contents discarded, before onSuccess runs.
            SaveThen<T>(credentials, items, waitHandle, reader => DisposeThen(reader, onSuccess, onFailure), onFailure);
        }

        /// <summary>
        /// Saves the items, passing the server response to onSuccess or the error that occurred to onFailure
        /// </summary>
        public static void SaveThen<T>([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure) where T : IDatabaseObject
        {
            #region [ Validation ]

            // All argument checks throw synchronously before the connection check. A blocking
            // wrapper therefore never reaches WaitOne for them.
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }
            // An empty sequence is rejected with ArgumentEmptyException. The sequence TryGetAny
            // hands back, not the original argument, is what gets forwarded to the data store.
            if (!items.TryGetAny(out IEnumerable<T> enumerable))
            {
                throw new ArgumentEmptyException(nameof(items));
            }
            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            if (onFailure == null)
            {
                throw new ArgumentNullException(nameof(onFailure));
            }
            #endregion

            // When the store is disconnected, the request is not attempted. onFailure receives the
            // not-connected error first and only then is the handle set, so a waiting thread sees
            // the error already stored.
            if (!_DataStore.IsConnected)
            {
                onFailure(ExceptionHandler.GetNotConnectedError());
                if (waitHandle != null)
                {
                    waitHandle.Set();
                }
            }
            else
            {
                // From here the data store handles completion. It receives the handle along with
                // both callbacks.
                _DataStore.SaveThen(credentials, enumerable, waitHandle, onSuccess, onFailure);
            }
        }

        /// <summary>
        /// Saves the items, passing the resulting transactions to onSuccess or the error that occurred to onFailure
        /// </summary>
        public static void SaveThen<T>([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<Transaction>> onSuccess, [NotNull] Action<Exception> onFailure) where T : IDatabaseObject
        {
            #region [ Validation ]

            // Only onSuccess is checked before the lambda captures it. The null range passed to
            // the deserializer means save results are never subject to the first-item key check.
            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            #endregion
            SaveThen<T>(credentials, items, waitHandle, reader => DeserializeEnumerableThen(reader, null, onSuccess, onFailure), onFailure);
        }
        #endregion

        #region [ Select API ]

        /// <summary>
        /// Selects all items matching the templates, passing the server response to onSuccess or the error that occurred to onFailure
        /// </summary>
        public static void SelectThen<T>([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> templates, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure, [CanBeNull] params Type[] knownTypes)
            where T : IDatabaseObject
        {
            // Forwards with a null range. No StartIndex/EndIndex options are sent, and the raw
            // response reader goes to onSuccess.
            SelectThen(credentials, templates, null, waitHandle, onSuccess, onFailure, knownTypes);
        }

        /// <summary>
        /// Selects all items matching the templates, passing the items to onSuccess or the error that occurred to onFailure
        /// </summary>
        public static void SelectThen<T>([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> templates, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<T>> onSuccess, [NotNull] Action<Exception> onFailure, [CanBeNull] params Type[] knownTypes)
            where T : IDatabaseObject
        {
            // The null range here does two things: it omits the paging options, and it makes
            // DeserializeEnumerableThen return whatever was deserialized without the first-item
            // check.
            SelectThen(credentials, templates, null, waitHandle, onSuccess, onFailure, knownTypes);
        }

        #endregion

        #region [ Sync API ]
        /// <summary>
        /// Sync counterpart of the deserializing SaveThen. Responses become Transaction sequences,
        /// and the null range means no first-item check applies.
        /// </summary>
        public static void SyncThen<T>([NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] IEnumerable<T> items, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<Transaction>> onSuccess, [NotNull] Action<Exception> onFailure) where T : IDatabaseObject
        {
            #region [ Validation ]

            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            #endregion
            SyncThen(credentials, items, waitHandle, reader => DeserializeEnumerableThen(reader, null, onSuccess, onFailure), onFailure);
        }

        /// <summary>
        /// Validation and connection handling match SaveThen exactly. Only the credential type and
        /// the data store method called differ.
        /// </summary>
        public static void SyncThen<T>([NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] IEnumerable<T> items, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure) where T : IDatabaseObject
        {
            #region [ Validation ]

            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }
            if (!items.TryGetAny(out IEnumerable<T> enumerable))
            {
                throw new ArgumentEmptyException(nameof(items));
            }
            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            if (onFailure == null)
            {
                throw new ArgumentNullException(nameof(onFailure));
            }
            #endregion

            // Same disconnected path as the other *Then methods: report the error first, then set
            // the handle.
            if (!_DataStore.IsConnected)
            {
                onFailure(ExceptionHandler.GetNotConnectedError());
                if (waitHandle != null)
                {
                    waitHandle.Set();
                }
            }
            else
            {
                _DataStore.SyncThen(credentials, enumerable, waitHandle, onSuccess, onFailure);
            }
        }
        #endregion
        #region [ Select API ]

        /// <summary>
        /// Selects the items matching the templates within the range, passing the items to onSuccess or the error that occurred to onFailure
        /// </summary>
        /// <param name="range">The offset to apply to the server call</param>
        public static void SelectThen<T>([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> templates, [CanBeNull] RangeBase<int> range, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<T>> onSuccess, [NotNull] Action<Exception> onFailure, [CanBeNull] params Type[] knownTypes)
            where T : IDatabaseObject
        {
            #region [ Validation ]

            // Only onSuccess is checked before the lambda captures it. knownTypes goes both to the
            // store request and to the deserializer, so derived types in the response can be read.
            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            #endregion
            // range is forwarded twice. The request turns it into offset options, and the
            // deserializer uses it so that a start of 0 enables the positive-first-key check.
            SelectThen(credentials, templates, range, waitHandle, reader => DeserializeEnumerableThen(reader, range, onSuccess, onFailure, knownTypes), onFailure, knownTypes);
        }

        /// <summary>
        /// Selects the items matching the templates within the range, passing the server response to onSuccess or the error that occurred to onFailure
        /// </summary>
        /// <param name="range">The offset to apply to the server call</param>
        public static void SelectThen<T>([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> templates, [CanBeNull] RangeBase<int> range, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure, [CanBeNull] params Type[] knownTypes)
            where T : IDatabaseObject
        {
            #region [ Validation ]

            // Null or empty templates throw before anything is sent. range may be null.
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            if (templates == null)
            {
                throw new ArgumentNullException(nameof(templates));
            }
            if (!templates.TryGetAny(out IEnumerable<T> enumerable))
            {
                throw new ArgumentEmptyException(nameof(templates));
            }
            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            if (onFailure == null)
            {
                throw new ArgumentNullException(nameof(onFailure));
            }
            #endregion

            // Disconnected path: onFailure runs first and the handle is set afterwards, so
            // blocking callers never wake before the error is recorded.
            if (!_DataStore.IsConnected)
            {
                onFailure(ExceptionHandler.GetNotConnectedError());
                if (waitHandle != null)
                {
                    waitHandle.Set();
                }
            }
            else
            {
                // The range is sent as two named options. A range with Start 20 and End 40 yields
                // StartIndex 20 and EndIndex 40. A null range sends no options at all.
                IEnumerable<KeyValuePair<string, object>> offsetOptions = range != null ? 
                    new Dictionary<string, object> {{ "StartIndex", range.Start }, { "EndIndex", range.End }} : 
                    null;
                _DataStore.SelectThen(credentials, enumerable, offsetOptions, waitHandle, onSuccess, onFailure, knownTypes);
            }
        }
        #endregion

        #region [ Utility API ]
        /// <summary>
        /// Runs a utility whose response is not needed. The reader is disposed through DisposeThen
        /// before onSuccess is called, and a failure while disposing goes to onFailure.
        /// </summary>
        public static void UtilityThen([NotNull] IApplicationCredentials credentials, UtilityOption option, [CanBeNull] IEnumerable<KeyValuePair<string, object>> optionParameters, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure)
        {
            #region [ Validation ]

            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            #endregion
            UtilityThen(credentials, option, optionParameters, waitHandle, reader => DisposeThen(reader, onSuccess, onFailure), onFailure);
        }
        #region [ TextReader API ]

        /// <summary>
        /// Executes the specified utility with the provided onSuccess action allowing for the deserialization of the
        /// TextReader stream or reading from it however the caller sees fit
        /// </summary>
        public static void UtilityThen([NotNull] IApplicationCredentials credentials, UtilityOption option, [CanBeNull] IEnumerable<KeyValuePair<string, object>> optionParameters, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure)
        {
            #region [ Validation ]

            // optionParameters is not validated and may be null, for utilities that take no input.
            // Only the credentials and the two callbacks are required.
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            if (onFailure == null)
            {
                throw new ArgumentNullException(nameof(onFailure));
            }
            #endregion

            if (!_DataStore.IsConnected)
            {
                onFailure(ExceptionHandler.GetNotConnectedError());
                if (waitHandle != null)
                {
                    waitHandle.Set();
                }
            }
            else
            {
                // This overload carries no retry count. The retry-aware ExecuteUtilityThen is
                // reached only through UtilityThenValidated.
                _DataStore.ExecuteUtilityThen(credentials, option, optionParameters, waitHandle, onSuccess, onFailure);
            }
        }
        #endregion

        #region [ Custom Object API ]

        /// <summary>
        /// Executes the specified utility using the provided Func to deserialize the utility result
        /// </summary>
        private static void UtilityThen<T>([NotNull] IApplicationCredentials credentials, UtilityOption option, [CanBeNull] IEnumerable<KeyValuePair<string, object>> optionParameters, [CanBeNull] WaitHandle waitHandle, [NotNull] Func<TextReader, T> deserializeDelegate, [NotNull] Action<T> onSuccess, [NotNull] Action<Exception> onFailure)
        {
            #region [ Validation ]

            // This overload does not check the connection itself. The TextReader overload it calls
            // does, and it also checks credentials and onFailure.
            if (deserializeDelegate == null)
            {
                throw new ArgumentNullException(nameof(deserializeDelegate));
            }
            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            #endregion
            // The deserialize delegate runs inside DeserializeThen. Its exceptions therefore reach
            // onFailure, and the response reader is disposed once it has run.
            UtilityThen(credentials, option, optionParameters, waitHandle, reader => DeserializeThen(reader, deserializeDelegate, onSuccess, onFailure), onFailure);
        }
        #endregion

        #region [ Initialization API ]

        /// <summary>
        /// Executes the specified utility with the provided retry count and deserialization delegate
        /// </summary>
        private static void UtilityThen<T>([NotNull] IApplicationCredentials credentials, UtilityOption option, [CanBeNull] IEnumerable<KeyValuePair<string, object>> optionParameters, int retryCount, [CanBeNull] WaitHandle waitHandle, [NotNull] Func<TextReader, T> deserializeDelegate, [NotNull] Action<T> onSuccess, [NotNull] Action<Exception> onFailure)
        {
            #region [ Validation ]

            // Unlike the non-retry overload, this one validates every argument and checks the
            // connection itself. It then calls UtilityThenValidated, which repeats none of those
            // checks.
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            if (deserializeDelegate == null)
            {
                throw new ArgumentNullException(nameof(deserializeDelegate));
            }
            if (onSuccess == null)
            {
                throw new ArgumentNullException(nameof(onSuccess));
            }
            if (onFailure == null)
            {
                throw new ArgumentNullException(nameof(onFailure));
            }
            #endregion

            #region [ Can Proceed? ]
            if (!_DataStore.IsConnected)
            {
                onFailure(ExceptionHandler.GetNotConnectedError());
                if (waitHandle != null)
                {
                    waitHandle.Set();
                }
            }
            else
            {
                // Only the retry count distinguishes this path. The response is still turned into
                // T by DeserializeThen.
                UtilityThenValidated(credentials, option, optionParameters, retryCount, waitHandle, reader => DeserializeThen(reader, deserializeDelegate, onSuccess, onFailure), onFailure);
            }
            #endregion
        }

        /// <summary>
        /// Executes the specified utility with the provided retry count once the arguments have been validated
        /// </summary>
        private static void UtilityThenValidated([NotNull] IApplicationCredentials credentials, UtilityOption option, [CanBeNull] IEnumerable<KeyValuePair<string, object>> optionParameters, int retryCount, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure)
        {
            // Relies on its caller having validated the arguments and checked the connection. In
            // this class it is reached only from the retry-aware UtilityThen<T>, which only Login
            // uses, with a retry count of 0.
            _DataStore.ExecuteUtilityThen(credentials, option, optionParameters, retryCount, waitHandle,
                onSuccess, onFailure
            );
        }
        #endregion
        #endregion
        #endregion

        #region [ Events ]

        #region [ Delete ]

        /// <summary>
        /// Occurs when a delete operation completes
        /// </summary>
        public event EventHandler<DeleteCompletedEventArgs> DeleteCompleted;
        #endregion

        #region [ Save ]
        
        /// <summary>
        /// Occurs when a save operation completes
        /// </summary>
        public event EventHandler<SaveCompletedEventArgs> SaveCompleted;
        #endregion

        #region [ Select ]
        /// <summary>
        /// Occurs when a select operation completes
        /// </summary>
        public event EventHandler<SelectCompletedEventArgs> SelectCompleted;
        #endregion

        #region [ Sync ]
        /// <summary>
        /// Occurs when a sync operation completes
        /// </summary>
        public event EventHandler<SaveCompletedEventArgs> SyncCompleted;
        #endregion
        #region [ Utility ]
        /// <summary>
        /// Occurs when a utility operation completes
        /// </summary>
        public event EventHandler<UtilityCompletedEventArgs> UtilityCompleted;
        #endregion
        #endregion

        #region [ IDataAccess Implementation ]

        #region [ Asynchronous Pattern ]

        #region [ Delete Pattern ]

        #region [ Methods ]
        /// <summary>
        /// Initiates an asynchronous delete operation
        /// </summary>
        public IAsyncResult BeginDelete<T>(IApplicationCredentials credentials, AsyncCallback callback, object state, params Type[] knownTypes)
            where T : IDatabaseObject
        {
            // Delete is offered only through Begin. The request and its callback go straight to
            // the shared data store, together with the caller's state.
            return _DataStore.BeginDelete<T>(credentials, callback, state, knownTypes);
        }

        /// <summary>
        /// Initiates an asynchronous delete operation using the provided items
        /// </summary>
        public IAsyncResult BeginDelete<T>(IApplicationCredentials credentials, IEnumerable<T> items, AsyncCallback callback, object state, params Type[] knownTypes)
            where T : IDatabaseObject
        {
            // The item-based delete forwards the items unvalidated. Null or empty handling is left
            // to the data store.
            return _DataStore.BeginDelete(credentials, items, callback, state, knownTypes);
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public void DeleteAsync<T>(IApplicationCredentials credentials, params Type[] knownTypes) where T : IDatabaseObject
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public void DeleteAsync<T>(IApplicationCredentials credentials, IEnumerable<T> items, params Type[] knownTypes) where T : IDatabaseObject
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public int EndDelete(IAsyncResult ar, out Exception error)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region [ Events ]
        /// <summary>
        /// Copies the event to a local before the null test. A handler removed on another thread
        /// between the test and the call therefore cannot cause a null invocation.
        /// </summary>
        protected virtual void OnDeleteCompleted(DeleteCompletedEventArgs e)
        {
            EventHandler<DeleteCompletedEventArgs> handler = DeleteCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
        #endregion

        #region [ Save Pattern ]

        #region [ Methods ]
        /// <summary>
        /// Returns the store's IAsyncResult unchanged. The caller passes it to EndSave to obtain
        /// the transactions.
        /// </summary>
        public IAsyncResult BeginSave<T>(IApplicationCredentials credentials, IEnumerable<T> items, AsyncCallback callback, object state) where T : IDatabaseObject
        {
            return _DataStore.BeginSave(credentials, items, callback, state);
        }

        /// <summary>
        /// Provides an Async method to Save an item to the Server Database
        /// </summary>
        public void SaveAsync<T>(IApplicationCredentials credentials, IEnumerable<T> items) where T : IDatabaseObject
        {
            // Uses OnSaveCallback as the completion callback, with no state. The outcome is
            // delivered through the SaveCompleted event rather than through a returned
            // IAsyncResult.
            _DataStore.BeginSave(credentials, items, new AsyncCallback(OnSaveCallback), null);
        }

        /// <summary>
        /// Ends the an Save asynchronous operation and returns the result from the server, will receive null (or a valid result) for error
        /// depending on if an error has occurred
        /// </summary>
        public IEnumerable<Transaction> EndSave(IAsyncResult ar, out Exception error)
        {
            // The reader is disposed when this method returns. A null reader, reported together
            // with an error, yields a null result rather than an exception, so the out error must
            // be checked.
            using (TextReader reader = _DataStore.EndSave(ar, out error))
            {
                return reader?.DeserializeEnumerable<Transaction>();
            }
        }
        #endregion

        #region [ Events ]
        /// <summary>
        /// Handles the Save callback from the DataStorage object, retrieving the various info and passing it through to the users listeners
        /// </summary>
        private void OnSaveCallback(IAsyncResult ar)
        {
            // Completes the store operation and forwards the raw reader and the error. The reader
            // is not disposed here; it travels inside the event args.
            Exception error;
            TextReader results = _DataStore.EndSave(ar, out error);
            OnSaveCompleted(results, error);
        }

        /// <summary>
        /// Raises the SaveCompleted event
        /// </summary>
        private void OnSaveCompleted([CanBeNull] TextReader reader, [CanBeNull] Exception error)
        {
            // Same copy-then-check pattern as OnDeleteCompleted. With no subscribers, nothing
            // further is done with the reader.
            EventHandler<SaveCompletedEventArgs> handler = SaveCompleted;
            if (handler != null)
            {
                handler(this, new SaveCompletedEventArgs(reader, error));
            }
        }
        #endregion
        #endregion

        #region [ Select Pattern ]

        #region [ Methods ]
        /// <summary>
        /// Asynchronously selects the items matching the provided templates within the range
        /// </summary>
        /// <param name="range">The offset to apply to the server query</param>
        /// <param name="knownTypes">The types required for deserialization</param>
        public IAsyncResult BeginSelect<T>(IApplicationCredentials credentials, IEnumerable<T> items, RangeBase<int> range, AsyncCallback callback, object state, params Type[] knownTypes) where T : IDatabaseObject
        {
            // Here a null range is an error, whereas the static SelectThen treats a null range as
            // no paging.
            if (range == null)
            {
                throw new ArgumentNullException(nameof(range));
            }
            // Builds the same StartIndex/EndIndex pair as SelectThen. Start 0 and End 25 send
            // StartIndex 0 and EndIndex 25.
            IEnumerable<KeyValuePair<string, object>> offsetOptions = new Dictionary<string, object>
                {
                    { "StartIndex", range.Start }, { "EndIndex", range.End }
                };
            return _DataStore.BeginSelect(credentials, items, offsetOptions, callback, state, knownTypes);
        }

        /// <summary>
        /// Asynchronously selects the items matching the provided templates
        /// </summary>
        /// <param name="knownTypes">The types required for deserialization</param>
        public IAsyncResult BeginSelect<T>(IApplicationCredentials credentials, IEnumerable<T> items, AsyncCallback callback, object state, params Type[] knownTypes) where T : IDatabaseObject
        {
            // The unbounded form sends null in place of offset options.
            return _DataStore.BeginSelect(credentials, items, null, callback, state, knownTypes);
        }

        /// <summary>
        /// Asynchronously selects the items matching the provided templates within the range, raising SelectCompleted when done
        /// </summary>
        /// <param name="range">The offset to apply to the server query</param>
        public void SelectAsync<T>(IApplicationCredentials credentials, IEnumerable<T> items, RangeBase<int> range, params Type[] knownTypes) where T : IDatabaseObject
        {
            // Validation and option building match BeginSelect. Completion is routed to
            // OnSelectCallback and the SelectCompleted event, and no IAsyncResult is returned.
            if (range == null)
            {
                throw new ArgumentNullException(nameof(range));
            }
            IEnumerable<KeyValuePair<string, object>> offsetOptions = new Dictionary<string, object>
                {
                    { "StartIndex", range.Start }, { "EndIndex", range.End }
                };
            _DataStore.BeginSelect(credentials, items, offsetOptions, new AsyncCallback(OnSelectCallback), null, new Type[0]);
        }

        /// <summary>
        /// Asynchronously selects the items matching the provided templates, raising SelectCompleted when done
        /// </summary>
        public void SelectAsync<T>(IApplicationCredentials credentials, IEnumerable<T> items, params Type[] knownTypes) where T : IDatabaseObject
        {
            _DataStore.BeginSelect(credentials, items, null, new AsyncCallback(OnSelectCallback), null, new Type[0]);
        }

        /// <summary>
        /// Ends the an Select asynchronous operation, if able to return a non-null result, will also assign any error (if one occurs) to error
        /// </summary>
        public IEnumerable<T> EndSelect<T>(IAsyncResult ar, out Exception error) where T : IDatabaseObject
        {
            // Deserializes the whole response as T and disposes the reader on return. A null
            // reader gives a null result, with the error in the out parameter.
            using (TextReader reader = _DataStore.EndSelect(ar, out error))
            {
                return reader?.DeserializeEnumerable<T>();
            }
        }
        #endregion

        #region [ Events ]
        /// <summary>
        /// Handles the Select callback from the DataStorage object, retrieving the various info and passing it through to the users listeners
        /// </summary>
        private void OnSelectCallback(IAsyncResult ar)
        {
            // Mirrors OnSaveCallback: the raw reader and error are passed to the event without
            // deserializing.
            Exception error;
            TextReader results = _DataStore.EndSelect(ar, out error);
            OnSelectCompleted(results, error);
        }

        /// <summary>
        /// Raises the SelectCompleted event
        /// </summary>
        private void OnSelectCompleted([CanBeNull] TextReader reader, [CanBeNull] Exception error)
        {
            EventHandler<SelectCompletedEventArgs> handler = SelectCompleted;
            if (handler != null)
            {
                handler(this, new SelectCompletedEventArgs(reader, error));
            }
        }
        #endregion
        #endregion

        #region [ Sync Pattern ]

        #region [ Methods ]
        /// <summary>
        /// Device-scoped credentials are required, as in the static Sync API. The IAsyncResult is
        /// meant for EndSync.
        /// </summary>
        public IAsyncResult BeginSync<T>(IApplicationUserDeviceCredentials credentials, IEnumerable<T> items, AsyncCallback callback, object state) where T : IDatabaseObject
        {
            return _DataStore.BeginSync(credentials, items, callback, state);
        }

        /// <summary>
        /// Provides an Async method to Sync items with the Server Database
        /// </summary>
        public void SyncAsync<T>(IApplicationUserDeviceCredentials credentials, IEnumerable<T> items) where T : IDatabaseObject
        {
            // Completion is reported through OnSyncCallback and the SyncCompleted event.
            _DataStore.BeginSync(credentials, items, new AsyncCallback(OnSyncCallback), null);
        }

        /// <summary>
        /// Ends the an Sync asynchronous operation and returns the result from the server, will receive null (or a valid result) for error
        /// depending on if an error has occurred
        /// </summary>
        public IEnumerable<Transaction> EndSync(IAsyncResult ar, out Exception error)
        {
            // Like EndSave, the response is read as Transaction items and the reader is disposed.
            // A null reader gives a null result.
            using (TextReader reader = _DataStore.EndSync(ar, out error))
            {
                return reader?.DeserializeEnumerable<Transaction>();
            }
        }
        #endregion

        #region [ Events ]
        /// <summary>
        /// Handles the Sync callback from the DataStorage object, retrieving the various info and passing it through to the users listeners
        /// </summary>
        private void OnSyncCallback(IAsyncResult ar)
        {
            Exception error;
            TextReader results = _DataStore.EndSync(ar, out error);
            OnSyncCompleted(results, error);
        }

        /// <summary>
        /// Raises the SyncCompleted event
        /// </summary>
        private void OnSyncCompleted([CanBeNull] TextReader reader, [CanBeNull] Exception error)
        {
            // The SyncCompleted event reuses SaveCompletedEventArgs, so sync and save subscribers
            // receive the same argument type.
            EventHandler<SaveCompletedEventArgs> handler = SyncCompleted;
            if (handler != null)
            {
                handler(this, new SaveCompletedEventArgs(reader, error));
            }
        }
        #endregion
        #endregion

        #region [ Utility Pattern ]

        #region [ Methods ]
        /// <summary>
        /// Starts an Async Utility request on the server for the specified TargetUtility type
        /// </summary>
        public IAsyncResult BeginUtility(IApplicationCredentials credentials, UtilityOption utilityOption, IEnumerable<KeyValuePair<string, object>> options, AsyncCallback callback, object state)
        {
            // Options are forwarded as given and may be null. The caller completes the call with
            // EndUtility.
            return _DataStore.BeginUtility(credentials, utilityOption, options, callback, state);
        }

        /// <summary>
        /// Starts an Async Utility request on the server for the specified TargetUtility type
        /// </summary>
        public void UtilityAsync(IApplicationCredentials credentials, UtilityOption utilityOption, IEnumerable<KeyValuePair<string, object>> options)
        {
            _DataStore.BeginUtility(credentials, utilityOption, options, new AsyncCallback(OnUtilityCallback), null);
        }

        /// <summary>
        /// Ends an Utility request
        /// </summary>
        public TextReader EndUtility(IAsyncResult ar, out Exception error)
        {
            // Unlike EndSave and EndSelect, this returns the raw reader undisposed. Reading and
            // disposing it is left to the caller.
            return _DataStore.EndUtility(ar, out error);
        }

        #endregion

        #region [ Events ]
        /// <summary>
        /// Handles the Utility callback from the DataStorage object, retrieving the various info and passing it through to the users listeners
        /// </summary>
        private void OnUtilityCallback(IAsyncResult ar)
        {
            // Completes the utility call and raises UtilityCompleted with the raw reader and the
            // error.
            Exception error;
            TextReader results = _DataStore.EndUtility(ar, out error);
            OnUtilityCompleted(results, error);
        }

        /// <summary>
        /// Raises the UtilityCompleted event
        /// </summary>
        private void OnUtilityCompleted([CanBeNull] TextReader reader, [CanBeNull] Exception error)
        {
            EventHandler<UtilityCompletedEventArgs> handler = UtilityCompleted;
            if (handler != null)
            {
                handler(this, new UtilityCompletedEventArgs(reader, error));
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion

        #region [ Utilities ]

        /// <summary>
        /// Groups the named server utilities. Most come as a pair. A blocking method waits on a
        /// named handle and rethrows any error. A *Then method validates its inputs, builds an
        /// option dictionary and calls one of the enclosing class's private UtilityThen overloads,
        /// which nested classes can reach.
        /// </summary>
        public static class Utilities
        {
            #region [ Fields ]

            /// <summary>
            /// Lower bound for the last-check and last-modified dates accepted by the Scofflaw
            /// methods. Earlier dates are rejected before any request is made.
            /// </summary>
            private static readonly DateTime _MinDateTime = new DateTime(1753, 1, 1);

            #endregion

            #region [ Methods ]

            #region [ GetCourtDockets ]

            /// <summary>
            /// Blocking form of GetCourtDocketsThen. A start date after the end date throws
            /// synchronously, before the wait begins.
            /// </summary>
            public static IEnumerable<CourtDocket> GetCourtDockets([NotNull] IApplicationUserCredentials credentials, DateTime startDate, DateTime endDate)
            {
                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                IEnumerable<CourtDocket> retVal = null;
                Exception error = null;
                using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                    .GetItem("GetCourtDocketsThen", EventResetMode.AutoReset))
                {
                    GetCourtDocketsThen(credentials, startDate, endDate, waitHandle,
                        courtDockets => retVal = courtDockets,
                        err => error = err);
                    waitHandle.WaitOne();
                }
                if (error != null)
                {
                    throw error;
                }
                return retVal;
            }

            /// <summary>
            /// Sends USERID, STARTDATE and ENDDATE to the GetCourtDocketTotals utility and reads
            /// the response as a CourtDocket sequence.
            /// </summary>
            public static void GetCourtDocketsThen([NotNull] IApplicationUserCredentials credentials, DateTime startDate, DateTime endDate, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<CourtDocket>> onSuccess, [NotNull] Action<Exception> onFailure)
            {
                #region [ Validation ]

                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                // Equal dates are allowed, so a window whose start equals its end passes. Only a
                // start strictly after the end throws.
                if (startDate > endDate)
                {
                    throw new ArgumentOutOfRangeException(nameof(startDate));
                }
                #endregion

                Dictionary<string, object> options = new Dictionary<string, object>
                    {
                        { "USERID", credentials.UserId },
                        { "STARTDATE", startDate },
                        { "ENDDATE", endDate }
                    };
                // The lambda returns a value, so this binds to the private UtilityThen<T>. T is
                // inferred as the deserialized sequence type.
                UtilityThen(credentials, UtilityOption.GetCourtDocketTotals, options, waitHandle,
                    reader => reader.DeserializeEnumerable
                        <CourtDocket>(), onSuccess, onFailure);
            }
            #endregion

            #region [ GetPreparedUserSignature ]

            /// <summary>
            /// Round-trips signature bytes through the server. The bytes go out Base64-encoded, and
            /// the whole response text is Base64-decoded back into bytes for onSuccess.
            /// </summary>
            public static void GetPreparedUserSignatureThen([NotNull] IApplicationUserCredentials credentials, [NotNull] byte[] signatureData, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<byte[]> onSuccess, [NotNull] Action<Exception> onFailure)
            {
                #region [ Validation ]

                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                if (signatureData == null)
                {
                    throw new ArgumentNullException(nameof(signatureData));
                }
                // A zero-length array throws ArgumentEmptyException before any request is made.
                if (signatureData.Length == 0)
                {
                    throw new ArgumentEmptyException(nameof(signatureData));
                }
                #endregion

                // Bytes 1, 2, 3 are sent as "AQID". ModifiedBy carries the caller's user id.
                Dictionary<string, object> options = new Dictionary<string, object>
                    {
                        { "UserSignature", Convert.ToBase64String(signatureData) },
                        { "ModifiedBy", credentials.UserId }
                    };
                // ReadToEnd takes the entire response. Text that is not valid Base64 makes
                // FromBase64String throw a FormatException, which DeserializeThen reports through
                // onFailure.
                UtilityThen(credentials, UtilityOption.GetPreparedUserSignature, options, waitHandle,
                    reader => Convert.FromBase64String(reader.ReadToEnd()), onSuccess, onFailure);
            }
            #endregion

            #region [ GetServerUtc ]

            /// <summary>
            /// Blocking form. retVal starts at default(DateTime), but it is returned only when no
            /// error was captured.
            /// </summary>
            public static DateTime GetServerUtc([NotNull] IApplicationCredentials credentials)
            {
                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                DateTime retVal = default (DateTime);
                Exception error = null;
                using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                    .GetItem("GetServerUtcThen", EventResetMode.AutoReset))
                {
                    GetServerUtcThen(credentials, waitHandle,
                        time => retVal = time,
                        err => error = err);
                    waitHandle.WaitOne();
                }
                if (error != null)
                {
                    throw error;
                }
                return retVal;
            }

            /// <summary>
            /// Removes the ServerUTC element tags as plain text, leaving only the inner text to
            /// parse. The tags are removed wherever they occur, not only at the ends.
            /// </summary>
            private static DateTime DeserializeServerUtc([NotNull] TextReader reader)
            {
                string textResult = reader.ReadToEnd().
                    Replace("<ServerUTC>", string.Empty).Replace("</ServerUTC>", string.Empty);
                // A null format provider means the current culture's date formats are used.
                // AssumeUniversal treats text without an offset as UTC, and the parsed value comes
                // back in local time, which is why it is converted below.
                if (!DateTime.TryParse(textResult, null, DateTimeStyles.AssumeUniversal, out DateTime result))
                {
                    throw new InvalidOperationException("Unable to parse server time");
                }
                // Converts the parsed value back to a UTC-kind DateTime, so callers can subtract
                // DateTime.UtcNow from it directly.
                return result.ToUniversalTime();
            }

            /// <summary>
            /// Calls the ServerGetUtc utility with no options, passing DeserializeServerUtc as a
            /// method-group deserializer.
            /// </summary>
            public static void GetServerUtcThen([NotNull] IApplicationCredentials credentials, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<DateTime> onSuccess, [NotNull] Action<Exception> onFailure)
            {
                #region [ Validation ]
                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                #endregion

                UtilityThen(credentials, UtilityOption.ServerGetUtc, null, waitHandle, DeserializeServerUtc, onSuccess, onFailure);
            }
            #endregion

            #region [ GetSystemTimeOffset ]
            /// <summary>
            /// Blocking form. TimeSpan.MinValue is only the starting value and is replaced on
            /// success.
            /// </summary>
            public static TimeSpan GetSystemTimeOffset([NotNull] IApplicationCredentials credentials)
            {
                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                TimeSpan retVal = TimeSpan.MinValue;
                Exception error = null;
                using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                    .GetItem("GetSystemTimeOffsetThen", EventResetMode.AutoReset))
                {
                    GetSystemTimeOffsetThen(credentials, waitHandle,
                        offset => retVal = offset,
                        err => error = err);
                    waitHandle.WaitOne();
                }
                if (error != null)
                {
                    throw error;
                }
                return retVal;
            }

            /// <summary>
            /// Retrieves the difference between the server and system time
            /// </summary>
            public static void GetSystemTimeOffsetThen([NotNull] IApplicationCredentials credentials, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TimeSpan> onSuccess, [NotNull] Action<Exception> onFailure)
            {
                #region [ Validation ]

                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                #endregion

                // Offset is server UTC minus local UTC, so a positive value means the server is
                // ahead. A server 5 seconds ahead gives +00:00:05. DateTime.UtcNow is read when
                // this callback runs, after the reply has arrived.
                GetServerUtcThen(credentials, waitHandle, serverUtc => onSuccess(serverUtc.Subtract(DateTime.UtcNow)), onFailure);
            }
            #endregion

            #region [ TryGetCourtDockets ]

            /// <summary>
            /// Try variant. Failures reported asynchronously become a false return with a null
            /// result. Argument errors, such as a start after the end, still throw.
            /// </summary>
            public static bool TryGetCourtDockets([NotNull] IApplicationUserCredentials credentials, DateTime startDate, DateTime endDate, out IEnumerable<CourtDocket> result)
            {
                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                IEnumerable<CourtDocket> retVal = null;
                Exception error = null;
                using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                    .GetItem("GetCourtDocketsThen", EventResetMode.AutoReset))
                {
                    GetCourtDocketsThen(credentials, startDate, endDate, waitHandle,
                        courtDockets => retVal = courtDockets,
                        err => error = err);
                    waitHandle.WaitOne();
                }
                // result is assigned even on failure, so it is null whenever no success callback
                // ran.
                result = retVal;
                return error == null;
            }
            #endregion

            #region [ GetChangeSets ]

            /// <summary>
            /// Retrieves any change sets for the provided objects
            /// </summary>
            public static IEnumerable<IChangeSet> GetChangeSets<T>([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> changeSetResolvers)
                where T : IChangeSetResolver
            {
                #region [ Validation ]

                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                if (changeSetResolvers == null)
                {
                    throw new ArgumentNullException(nameof(changeSetResolvers));
                }
                #endregion

                IEnumerable<IChangeSet> retVal = null;
                Exception error = null;
                using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                    .GetItem("GetChangeSetsThen", EventResetMode.AutoReset))
                {
                    // Each resolver contributes its ObjectType and LastCheckDate. The projection
                    // is lazy and is materialised by the ToArray in GetChangeSetsThen.
                    GetChangeSetsThen(credentials, changeSetResolvers.Select(x => new KeyValuePair<Type, DateTime?>(x.ObjectType, x.LastCheckDate)), waitHandle,
                        changeSets => retVal = changeSets,
                        err => error = err);
                    waitHandle.WaitOne();
                }
                if (error != null)
                {
                    throw error;
                }
                return retVal;
            }

            /// <summary>
            /// Retrieves any change sets for the provided types since their last modified dates
            /// </summary>
            public static void GetChangeSetsThen([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<KeyValuePair<Type, DateTime?>> targetsWithLastModifieds, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<IChangeSet>> onSuccess, [NotNull] Action<Exception> onFailure)
            {
                #region [ Validation ]

                // credentials is not checked here. The UtilityThen overloads below check it, after
                // the type lookup has been built.
                if (targetsWithLastModifieds == null)
                {
                    throw new ArgumentNullException(nameof(targetsWithLastModifieds));
                }
                // Materialised once, so the type lookup and the OBJECTS option are built from the
                // same snapshot.
                KeyValuePair<Type, DateTime?>[] targets = targetsWithLastModifieds.ToArray();
                if (targets.Length == 0)
                {
                    throw new ArgumentEmptyException(nameof(targetsWithLastModifieds));
                }
                #endregion

                // Maps the serializer's name for each type back to the Type, compared ordinally.
                // Passing the same type twice makes the names collide, and ToDictionary then
                // throws ArgumentException synchronously.
                Dictionary<string, Type> typeNameLookup = targets.ToDictionary(x => Serialization.GetTypeName(x.Key), x => x.Key, StringComparer.Ordinal);
                // Attaches the requested Type to each returned change set by looking up its
                // TypeName. A name that is not among the requested types throws
                // InvalidOperationException.
                Func<ChangeSet, IChangeSet> setType = item =>
                {
                    if (!typeNameLookup.TryGetValue(item.TypeName, out Type objectType))
                    {
                        throw new InvalidOperationException($"Unable to locate change set type with name '{item.TypeName}'.");
                    }
                    item.ObjectType = objectType;
                    return item;
                };
                // Each target becomes "Name|timestamp", using the short type name and millisecond
                // formatting, and the targets are joined by commas. A null date formats as empty:
                // if the first of two types has no date, the text is "First|,Second|" followed by
                // the second's timestamp.
                Dictionary<string, object> options = new Dictionary<string, object>
                    {
                        { "OBJECTS", string.Join(",", targets.Select(x => string.Format("{0}|{1:yyyy-MM-dd HH:mm:ss.fff}", x.Key.Name, x.Value)).ToArray()) }
                    };
                // Select is deferred. setType therefore runs, and can throw, only when the caller
                // enumerates the sequence passed to onSuccess, not inside DeserializeThen's try.
                UtilityThen(credentials, UtilityOption.GetChangeSets, options, waitHandle,
                    reader => reader.DeserializeEnumerable<ChangeSet>(), items => onSuccess(items.Select(setType)), onFailure);
            }
            #endregion

            #region [ Sync Files ]

            /// <summary>
            /// Synchronizes the provided files with the server
            /// </summary>
            public static SyncedFileCollection SyncFiles([NotNull] IApplicationDeviceCredentials credentials, [NotNull] SyncedFileCollection files)
            {
                #region [ Validation ]

                // Only credentials is checked here. Null or empty files throw from SyncFilesThen
                // before the wait begins.
                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                #endregion

                SyncedFileCollection retVal = null;
                Exception error = null;
                using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                    .GetItem("SyncFilesThen", EventResetMode.AutoReset))
                {
                    SyncFilesThen(credentials, files, waitHandle,
                        syncedFiles => retVal = syncedFiles,
                        err => error = err);
                    waitHandle.WaitOne();
                }
                if (error != null)
                {
                    throw error;
                }
                return retVal;
            }

            public static void SyncFilesThen([NotNull] IApplicationDeviceCredentials credentials, [NotNull] SyncedFileCollection files, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<SyncedFileCollection> onSuccess, [NotNull] Action<Exception> onFailure)
            {
                #region [ Validation ]

                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                if (files == null)
                {
                    throw new ArgumentNullException(nameof(files));
                }
                // An empty collection throws ArgumentEmptyException rather than sending an empty
                // FILES option.
                if (files.Count == 0)
                {
                    throw new ArgumentEmptyException(nameof(files));
                }
                #endregion

                // The whole collection is serialized to text and sent as a single FILES option.
                // The response is read back as a new SyncedFileCollection; the collection passed
                // in is not modified here.
                Dictionary<string, object> options = new Dictionary<string, object>
                    {
                        { "FILES", Serialization.SerializeAsText(files).ToString() }
                    };
                UtilityThen(credentials, UtilityOption.SyncFiles, options, waitHandle,
                    reader => reader.Deserialize<SyncedFileCollection>(), onSuccess, onFailure);
            }
            #endregion

            #region [ DemoCenterMapPoints ]

            /// <summary>
            /// Executes the DemoCenterMapPoints Utility for the provided coordinates
            /// </summary>
            public static void DemoCenterMapPointsThen([NotNull] IApplicationCredentials credentials, double longitude, double latitude, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure)
            {
                #region [ Validation ]

                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                #endregion

                // The coordinates go as raw doubles under LONGITUDE and LATITUDE, with no range
                // check. Because onSuccess is an Action, the response is disposed unread.
                Dictionary<string, object> options = new Dictionary<string, object>
                {
                    {"LONGITUDE", longitude},
                    {"LATITUDE", latitude}
                };
                UtilityThen(credentials, UtilityOption.DemoCenterMapPoints, options, waitHandle, onSuccess, onFailure);
            }

            #endregion
            #region [ ExpungeRecord ]

            /// <summary>
            /// Asks the server to expunge one record, identified by its table name and primary key,
            /// along with the caller's user id and a comment.
            /// </summary>
            public static void ExpungeRecordThen([NotNull] IApplicationUserCredentials credentials, [NotNull] IDatabaseObject record, [NotNull] string comments, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure)
            {
                #region [ Validation ]

                if (credentials == null)
                {
                    throw new ArgumentNullException(nameof(credentials));
                }
                if (record == null)
                {
                    throw new ArgumentNullException(nameof(record));
                }
                if (comments == null)
                {
                    throw new ArgumentNullException(nameof(comments));
                }
                // Whitespace-only comments pass. Only null and the exact empty string are
                // rejected.
                if (comments == string.Empty)
                {
                    throw new ArgumentEmptyException(nameof(comments));
                }
                #endregion

                // The table name comes from the record's runtime type, so a derived object is
                // mapped by Table.GetTableName for its own type rather than for IDatabaseObject.
                Dictionary<string, object> options = new Dictionary<string, object>
                {
                    { "TableName", Table.GetTableName(record.GetType()) },
                    { "UserId", credentials.UserId },
                    { "PrimaryKey", record.PrimaryKeyValue },
                    { "Comments", comments }
                };
                // The Action overload disposes the response and calls onSuccess without reading
                // any content.
                UtilityThen(credentials, UtilityOption.ExpungeRecord, options, waitHandle, onSuccess, onFailure);
            }
            #endregion
            #endregion

            #region [ Classes ]

            /// <summary>
            /// Notification utilities for the current user. Both require device-bound user
            /// credentials and send the user id as USERID.
            /// </summary>
            public static class Notifications
            {
                #region [ Methods ]

                #region [ AcknowledgePendingNotifications ]

                /// <summary>
                /// Acknowledges any pending notifications associated with the user
                /// </summary>
                public static void AcknowledgePendingNotifications([NotNull] IApplicationUserDeviceCredentials credentials, IEnumerable<Notification> notifications)
                {
                    #region [ Validation ]

                    // notifications is not checked here. A null or empty sequence throws from
                    // AcknowledgePendingNotificationsThen before the wait.
                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    Exception error = null;
                    using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                        .GetItem("AcknowledgePendingNotificationsThen", EventResetMode.AutoReset))
                    {
                        // Success carries no value, so the shared no-op is passed and only the
                        // error is captured.
                        AcknowledgePendingNotificationsThen(credentials, notifications, waitHandle, _DoNothing, ex => error = ex);
                        waitHandle.WaitOne();
                    }
                    if (error != null)
                    {
                        throw error;
                    }
                }
                #endregion

                #region [ GetPendingNotifications ]

                /// <summary>
                /// Retrieves any pending notifications associated with the user
                /// </summary>
                public static IEnumerable<Notification> GetPendingNotifications([NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] object targetId, [NotNull] Type targetType)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    IEnumerable<Notification> retVal = null;
                    Exception error = null;
                    using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                        .GetItem("GetPendingNotificationsThen", EventResetMode.AutoReset))
                    {
                        GetPendingNotificationsThen(credentials, targetId, targetType, waitHandle,
                            notifications => retVal = notifications,
                            ex => error = ex);
                        waitHandle.WaitOne();
                    }
                    if (error != null)
                    {
                        throw error;
                    }
                    return retVal;
                }

                /// <summary>
                /// Retrieves any pending notifications associated with the user
                /// </summary>
                public static IEnumerable<Notification> GetPendingNotifications<TTarget>([NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] object targetId)
                {
                    // The type argument only supplies targetType. Validation happens in the
                    // non-generic overload.
                    return GetPendingNotifications(credentials, targetId, typeof (TTarget));
                }
                #endregion

                #region [ Async ]

                public static void AcknowledgePendingNotificationsThen([NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] IEnumerable<Notification> notifications, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (notifications == null)
                    {
                        throw new ArgumentNullException(nameof(notifications));
                    }
                    // Empty input throws ArgumentEmptyException. The sequence returned by
                    // TryGetAny supplies the ids.
                    if (!notifications.TryGetAny(out IEnumerable<Notification> notificationResults))
                    {
                        throw new ArgumentEmptyException(nameof(notifications));
                    }
                    #endregion

                    // Ids are joined by commas with no spaces. Notifications 4 and 9 produce
                    // "4,9".
                    Dictionary<string, object> options = new Dictionary<string, object>
                    {
                        {"USERID", credentials.UserId},
                        {"NOTIFICATIONIDS", string.Join(",", notificationResults.Select(x => x.NotificationId.ToString()).ToArray())}
                    };
                    UtilityThen(credentials, UtilityOption.NotificationAcknowledgePendingNotifications, options, waitHandle, onSuccess, onFailure);
                }

                public static void GetPendingNotificationsThen([NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] object targetId, [NotNull] Type targetType, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<Notification>> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (targetId == null)
                    {
                        throw new ArgumentNullException(nameof(targetId));
                    }
                    if (targetType == null)
                    {
                        throw new ArgumentNullException(nameof(targetType));
                    }
                    #endregion

                    // TARGETTYPE carries the short type name (Type.Name), without a namespace.
                    // targetId is sent as the object given.
                    Dictionary<string, object> options = new Dictionary<string, object>
                    {
                        {"USERID", credentials.UserId},
                        {"TARGETID", targetId},
                        {"TARGETTYPE", targetType.Name}
                    };
                    // The response is read as a Notification sequence and passed to onSuccess.
                    UtilityThen(credentials, UtilityOption.NotificationGetPendingNotifications, options, waitHandle,
                        reader => reader.DeserializeEnumerable<Notification>(), onSuccess, onFailure);
                }
                #endregion

                #endregion
            }

            /// <summary>
            /// Ticket-book allocation, checkout, release and unallocation. The blocking methods
            /// capture errors and rethrow them. The *Then methods validate the ids and send
            /// TicketTypeParameterId only when a ticket type with a positive ParameterId is given;
            /// checkout always sends it.
            /// </summary>
            public static class TicketBooks
            {
                #region [ Classes ]

                /// <summary>
                /// TicketBook extended with the BlockStatusBitmask value that the checkout response
                /// carries. It serves as the deserialization target in CheckoutTicketBookThen.
                /// </summary>
                public class CheckedOutTicketBook : DataFramework.TicketBook
                {
                    #region [ Fields ]

                    /// <summary>
                    /// The same element name is used when reading and when writing the bitmask, so
                    /// the two stay in step.
                    /// </summary>
                    private const string BLOCK_STATUS_BITMASK = "BlockStatusBitmask";

                    #endregion

                    #region [ Properties ]

                    public int BlockStatusBitmask { get; set; }

                    #endregion

                    #region [ IXmlConvertible Members ]

                    /// <summary>
                    /// Intercepts the bitmask element and returns at once, so the base class never
                    /// sees it. Every other element is handed to the base implementation.
                    /// </summary>
                    protected override void SetValueFromXml(System.Xml.XmlReader reader)
                    {
                        switch (reader.Name)
                        {
                            case BLOCK_STATUS_BITMASK:
                                BlockStatusBitmask = reader.ReadElementContentAsInt();
                                return;
                        }
                        base.SetValueFromXml(reader);
                    }

                    protected override void WriteXml(System.Xml.XmlWriter writer)
                    {
                        // The bitmask element is written before the base content.
                        writer.AddItem(BLOCK_STATUS_BITMASK, BlockStatusBitmask);
                        base.WriteXml(writer);
                    }
                    #endregion
                }
                #endregion

                #region [ Methods ]

                #region [ AssignTicketBooks ]

                /// <summary>
                /// Negative ids throw from AllocateTicketBookThen; zero is accepted for both.
                /// </summary>
                public static void AllocateTicketBook([NotNull] IApplicationUserCredentials credentials, int deviceId, int officerId, [CanBeNull] IParameter ticketType)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    Exception error = null;
                    using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                        .GetItem("AllocateTicketBookThen", EventResetMode.AutoReset))
                    {
                        // Passes the shared no-op because allocation returns no value.
                        AllocateTicketBookThen(credentials, deviceId, officerId, ticketType, waitHandle, _DoNothing, ex => error = ex);
                        waitHandle.WaitOne();
                    }
                    if (error != null)
                    {
                        throw error;
                    }
                }

                /// <summary>
                /// Convenience overload that passes no ticket type, so TicketTypeParameterId is
                /// left out of the request.
                /// </summary>
                public static void AllocateTicketBook([NotNull] IApplicationUserCredentials credentials, int deviceId, int officerId)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    AllocateTicketBook(credentials, deviceId, officerId, null);
                }
                #endregion

                #region [ CheckoutTicketBook ]

                /// <summary>
                /// Blocking checkout. The success callback checks the returned status and shows an
                /// informational message when it equals 3. Any other value is ignored, and the
                /// returned book itself is not kept.
                /// </summary>
                public static void CheckoutTicketBook([NotNull] IApplicationUserCredentials credentials, int officerId, IParameter ticketType)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    Exception error = null;
                    using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                        .GetItem("CheckoutTicketBookThen", EventResetMode.AutoReset))
                    {
                        CheckoutTicketBookThen(credentials, officerId, ticketType, waitHandle,
                            (ticketBook, status) =>
                            {
                                // status is the BlockStatusBitmask read from the checkout
                                // response.
                                if (status == 3)
                                {
                                    MessageHandler.ShowInfo("Partial ticket book checkout.", "Warning");
                                }
                            }, ex => error = ex);
                        waitHandle.WaitOne();
                    }
                    if (error != null)
                    {
                        throw error;
                    }
                }
                #endregion

                #region [ ReleaseTicketBooks ]

                /// <summary>
                /// Blocking release of a block of tickets for an officer. An officerId or blockSize
                /// below 1 throws before the wait.
                /// </summary>
                public static void ReleaseTicketBooks([NotNull] IApplicationCredentials credentials, int officerId, int blockSize, IParameter ticketType)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    Exception error = null;
                    using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                        .GetItem("AllocateTicketBookThen", EventResetMode.AutoReset))
                    {
                        ReleaseTicketBooksThen(credentials, officerId, blockSize, ticketType, waitHandle, _DoNothing, ex => error = ex);
                        waitHandle.WaitOne();
                    }
                    if (error != null)
                    {
                        throw error;
                    }
                }

                /// <summary>
                /// Overload without a ticket type; null means TicketTypeParameterId is not sent.
                /// </summary>
                public static void ReleaseTicketBooks([NotNull] IApplicationCredentials credentials, int officerId, int blockSize)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    ReleaseTicketBooks(credentials, officerId, blockSize, null);
                }
                #endregion

                #region [ UnassignTicketBooks ]

                /// <summary>
                /// Unallocates with neither an officer nor a ticket-type filter, so both optional
                /// options are left out.
                /// </summary>
                public static void UnallocateTicketBooks([NotNull] IApplicationCredentials credentials, int deviceId)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    UnallocateTicketBooks(credentials, deviceId, null, null);
                }

                /// <summary>
                /// Adds the officer filter. The int converts to int?, so OfficerId is sent.
                /// </summary>
                public static void UnallocateTicketBooks([NotNull] IApplicationCredentials credentials, int deviceId, int officerId)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    UnallocateTicketBooks(credentials, deviceId, officerId, null);
                }

                /// <summary>
                /// Core blocking unallocation. A deviceId below 1 throws synchronously from
                /// UnallocateTicketBookThen.
                /// </summary>
                public static void UnallocateTicketBooks([NotNull] IApplicationCredentials credentials, int deviceId, int? officerId, IParameter ticketType)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    Exception error = null;
                    using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                        .GetItem("UnallocateTicketBookThen", EventResetMode.AutoReset))
                    {
                        UnallocateTicketBookThen(credentials, deviceId, officerId, ticketType, waitHandle, _DoNothing, ex => error = ex);
                        waitHandle.WaitOne();
                    }
                    if (error != null)
                    {
                        throw error;
                    }
                }
                #endregion

                #region [ AllocateTicketBookThen ]

                /// <summary>
                /// Allocates a TicketBook to the specified device
                /// </summary>
                public static void AllocateTicketBookThen([NotNull] IApplicationUserCredentials credentials, int deviceId, int officerId, [CanBeNull] IParameter ticketType, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    // Zero is accepted for both ids, and only negative values throw.
                    // UnallocateTicketBookThen, by contrast, requires a deviceId of at least 1.
                    if (deviceId < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(deviceId));
                    }
                    if (officerId < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(officerId));
                    }
                    #endregion

                    // Declared as IDictionary so the optional ticket-type entry can be added
                    // below.
                    IDictionary<string, object> options = new Dictionary<string, object>
                    {
                        {"UserId", credentials.UserId},
                        {"DeviceId", deviceId},
                        {"OfficerId", officerId}
                    };
                    // A ticket type whose ParameterId is 0 or less is treated as absent. With
                    // ParameterId 0, only UserId, DeviceId and OfficerId are sent.
                    if (ticketType != null && ticketType.ParameterId > 0)
                    {
                        options.Add("TicketTypeParameterId", ticketType.ParameterId);
                    }
                    UtilityThen(credentials, UtilityOption.AllocateTicketBook, options, waitHandle, onSuccess, onFailure);
                }
                #endregion

                #region [ CheckoutTicketBookThen ]

                /// <summary>
                /// Checkout the ticket books for the specified officer from the remote server
                /// </summary>
                public static void CheckoutTicketBookThen([NotNull] IApplicationUserCredentials credentials, int officerId, [NotNull] IParameter ticketType, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<DataFramework.TicketBook, int> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    // officerId must be 1 or more. A ticket type is required because its
                    // ParameterId is always sent.
                    if (officerId < 1)
                    {
                        throw new ArgumentOutOfRangeException(nameof(officerId));
                    }
                    if (ticketType == null)
                    {
                        throw new ArgumentNullException(nameof(ticketType));
                    }
                    #endregion

                    IDictionary<string, object> options = new Dictionary<string, object>
                    {
                        {"OfficerId", officerId},
                        {"TicketTypeParameterId", ticketType.ParameterId},
                        {"ModifiedBy", credentials.UserId}
                    };
                    // The response is read as a CheckedOutTicketBook. onSuccess receives the book
                    // together with its BlockStatusBitmask as the int argument.
                    UtilityThen(credentials, UtilityOption.OfficerCheckoutTickets, options, waitHandle,
                        reader => reader.Deserialize<CheckedOutTicketBook>(), checkedOutTicketBook => onSuccess(checkedOutTicketBook, checkedOutTicketBook.BlockStatusBitmask), onFailure);
                }
                #endregion

                #region [ ReleaseTicketBooksThen ]
                /// <summary>
                /// Private core that takes an explicit block size. The public overload supplies the
                /// configured checkout increment instead.
                /// </summary>
                private static void ReleaseTicketBooksThen([NotNull] IApplicationCredentials credentials, [NotNull] int officerId, [NotNull] int blockSize, [CanBeNull] IParameter ticketType, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (officerId < 1)
                    {
                        throw new ArgumentOutOfRangeException(nameof(officerId));
                    }
                    // A block size of 0 or less throws. A configured increment of 0 would
                    // therefore fail here when the public overload is used.
                    if (blockSize < 1)
                    {
                        throw new ArgumentOutOfRangeException(nameof(blockSize));
                    }
                    #endregion

                    IDictionary<string, object> options = new Dictionary<string, object>
                    {
                        {"OfficerId", officerId},
                        {"BlockSize", blockSize},
                    };
                    // Same positive-ParameterId rule as allocation.
                    if (ticketType != null && ticketType.ParameterId > 0)
                    {
                        options.Add("TicketTypeParameterId", ticketType.ParameterId);
                    }
                    UtilityThen(credentials, UtilityOption.CheckoutReleaseTicketBooks, options, waitHandle, onSuccess, onFailure);
                }

                public static void ReleaseTicketBooksThen([NotNull] IApplicationCredentials credentials, [NotNull] int officerId, [CanBeNull] IParameter ticketType, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    // The block size is read from
                    // Configuration.Current.Server.Ticket.Checkout.Increment on each call, so a
                    // later configuration change applies to later calls.
                    ReleaseTicketBooksThen(credentials, officerId, Configuration.Configuration.Current.Server.Ticket.Checkout.Increment, ticketType, waitHandle, onSuccess, onFailure);
                }
                #endregion

                #region [ AssignTicketBooksThen ]

                /// <summary>
                /// deviceId must be at least 1. The officer and ticket-type options are added only
                /// when given.
                /// </summary>
                public static void UnallocateTicketBookThen([NotNull] IApplicationCredentials credentials, int deviceId, [CanBeNull] int? officerId, [CanBeNull] IParameter ticketType, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (deviceId < 1)
                    {
                        throw new ArgumentOutOfRangeException(nameof(deviceId));
                    }
                    #endregion

                    IDictionary<string, object> options = new Dictionary<string, object>
                    {
                        { "DeviceId", deviceId }
                    };
                    // A null officerId leaves the OfficerId option out entirely, rather than
                    // sending a null value.
                    if (officerId.HasValue)
                    {
                        options.Add("OfficerId", officerId.Value);
                    }
                    if (ticketType != null && ticketType.ParameterId > 0)
                    {
                        options.Add("TicketTypeParameterId", ticketType.ParameterId);
                    }
                    UtilityThen(credentials, UtilityOption.UnallocateTicketBook, options, waitHandle, onSuccess, onFailure);
                }
                #endregion
                #endregion
            }

            /// <summary>
            /// Password change and login utilities. Both read the server response as a User.
            /// </summary>
            public static class Authentication
            {
                #region [ Methods ]

                #region [ ChangePassword ]

                /// <summary>
                /// Only credentials is checked before the wait. The string checks in
                /// ChangePasswordThen throw synchronously.
                /// </summary>
                public static IUser ChangePassword([NotNull] IApplicationCredentials credentials, [NotNull] string userName, [NotNull] string oldPassword, [NotNull] string newPassword)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    IUser retVal = null;
                    Exception error = null;
                    using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                        .GetItem("ChangePasswordThen", EventResetMode.AutoReset))
                    {
                        ChangePasswordThen(credentials, userName, oldPassword, newPassword, waitHandle,
                            user => retVal = user,
                            err => error = err);
                        waitHandle.WaitOne();
                    }
                    if (error != null)
                    {
                        throw error;
                    }
                    return retVal;
                }

                /// <summary>
                /// oldPassword may be null and is sent as given. userName and newPassword must be
                /// non-empty.
                /// </summary>
                public static void ChangePasswordThen([NotNull] IApplicationCredentials credentials, [NotNull] string userName, [CanBeNull] string oldPassword, [NotNull] string newPassword, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IUser> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (userName == null)
                    {
                        throw new ArgumentNullException(nameof(userName));
                    }
                    if (userName == string.Empty)
                    {
                        throw new ArgumentEmptyException(nameof(userName));
                    }
                    if (newPassword == null)
                    {
                        throw new ArgumentNullException(nameof(newPassword));
                    }
                    if (newPassword == string.Empty)
                    {
                        throw new ArgumentEmptyException(nameof(newPassword));
                    }
                    #endregion

                    Dictionary<string, object> options = new Dictionary<string, object>
                    {
                        {"USERNAME", userName},
                        {"OLDPASSWORD", oldPassword},
                        {"NEWPASSWORD", newPassword}
                    };
                    // The response is deserialized as a concrete User and handed to onSuccess as
                    // IUser.
                    UtilityThen(credentials, UtilityOption.ChangePassword, options, waitHandle,
                        reader => reader.Deserialize<User>(), onSuccess, onFailure);
                }
                #endregion

                #region [ Login ]

                /// <summary>
                /// Blocking login. The string checks live in LoginThen and throw before the wait.
                /// </summary>
                public static IUser Login([NotNull] IApplicationCredentials credentials, [NotNull] string userName, [NotNull] string password)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    IUser retVal = null;
                    Exception error = null;
                    using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                        .GetItem("LoginThen", EventResetMode.AutoReset))
                    {
                        LoginThen(credentials, userName, password, waitHandle,
                            user => retVal = user,
                            err => error = err);
                        waitHandle.WaitOne();
                    }
                    if (error != null)
                    {
                        throw error;
                    }
                    return retVal;
                }

                /// <summary>
                /// Both userName and password must be non-null and non-empty.
                /// </summary>
                public static void LoginThen([NotNull] IApplicationCredentials credentials, [NotNull] string userName, [NotNull] string password, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IUser> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (userName == null)
                    {
                        throw new ArgumentNullException(nameof(userName));
                    }
                    if (userName == string.Empty)
                    {
                        throw new ArgumentEmptyException(nameof(userName));
                    }
                    if (password == null)
                    {
                        throw new ArgumentNullException(nameof(password));
                    }
                    if (password == string.Empty)
                    {
                        throw new ArgumentEmptyException(nameof(password));
                    }
                    #endregion

                    Dictionary<string, object> options = new Dictionary<string, object>
                    {
                        {"USERNAME", userName},
                        {"PASSWORD", password}
                    };
                    // The one call here that passes an explicit retry count (0). It therefore goes
                    // through the retry-aware UtilityThen<T>, which does its own connection check.
                    UtilityThen(credentials, UtilityOption.Login, options, 0, waitHandle,
                        reader => reader.Deserialize<User>(), onSuccess, onFailure);
                }
                #endregion
                #endregion
            }

            #region [ Scofflaw ]

            /// <summary>
            /// Scofflaw data is fetched in two steps: change sets for scofflaw types since a
            /// last-check date, then the scofflaw rows themselves, in pages, by type. The entry
            /// points repeat the same checks: types must derive from DataObjects.Scofflaw, and
            /// dates must not be earlier than _MinDateTime.
            /// </summary>
            public static class Scofflaw
            {
                #region [ Methods ]

                #region [ GetChangeSets ]

                /// <summary>
                /// Retrieves any change sets for the provided objects
                /// </summary>
                public static IReadOnlyCollection<IChangeSet> GetChangeSets([NotNull] IApplicationUserCredentials credentials, [NotNull] IEnumerable<KeyValuePair<Type, DateTime?>> customerDataTypesWithLastCheck)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (customerDataTypesWithLastCheck == null)
                    {
                        throw new ArgumentNullException(nameof(customerDataTypesWithLastCheck));
                    }
                    // Copied to an array so the checks and the request enumerate one snapshot.
                    KeyValuePair<Type, DateTime?>[] types = customerDataTypesWithLastCheck.ToArray();
                    if (types.Length == 0)
                    {
                        throw new ArgumentException("Value is empty", nameof(customerDataTypesWithLastCheck));
                    }
                    // The first type not assignable to DataObjects.Scofflaw is reported by name.
                    // Passing typeof(string) fails with "String" in the message.
                    Type invalidType = types.Select(x => x.Key).FirstOrDefault(x => !typeof(DataObjects.Scofflaw).IsAssignableFrom(x));
                    if (invalidType != null)
                    {
                        throw new ArgumentException($"Type '{invalidType.Name}' must be assignable to type '{typeof (DataObjects.Scofflaw).Name}'", nameof(customerDataTypesWithLastCheck));
                    }
                    // Null dates are skipped. Among the remaining dates only the smallest is
                    // compared with _MinDateTime, so a single early date rejects the whole call.
                    if (types.Where(x => x.Value.HasValue).Select(x => x.Value.Value).TryGetMin(out DateTime minDate) && minDate < _MinDateTime)
                    {
                        throw new ArgumentException($"Last check date '{minDate.ToShortDateString()}' is less than the minimum allowed date '{_MinDateTime.ToShortDateString()}'", nameof(customerDataTypesWithLastCheck));
                    }
                    #endregion

                    IReadOnlyCollection<IChangeSet> retVal = null;
                    Exception error = null;
                    using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                        .GetItem("GetDataThen", EventResetMode.AutoReset))
                    {
                        // Resolves to Scofflaw.GetChangeSetsThen, not Utilities.GetChangeSetsThen,
                        // because name lookup finds the method in the nearer class first. That
                        // version uses the GetScofflawChangeSets utility and returns a read-only
                        // collection.
                        GetChangeSetsThen(credentials, types, waitHandle,
                            changeSets => retVal = changeSets,
                            err => error = err);
                        waitHandle.WaitOne();
                    }
                    if (error != null)
                    {
                        throw error;
                    }
                    return retVal;
                }

                /// <summary>
                /// Retrieves any change sets for the provided objects
                /// </summary>
                public static bool TryGetChangeSets(IApplicationUserCredentials credentials, IEnumerable<KeyValuePair<Type, DateTime?>> customerDataTypesWithLastCheck, out IReadOnlyCollection<IChangeSet> result, out Exception error)
                {
                    // Both out values start as null, so an early validation failure returns false
                    // with a null result.
                    error = null;
                    result = null;
                    #region [ Validation ]

                    // Validation mirrors GetChangeSets but records the first failure in error
                    // instead of throwing. Once one check fails, the later checks are skipped.
                    if (credentials == null)
                    {
                        error = new ArgumentNullException(nameof(credentials));
                    }
                    else if (customerDataTypesWithLastCheck == null)
                    {
                        error = new ArgumentNullException(nameof(customerDataTypesWithLastCheck));
                    }
                    else
                    {
                        KeyValuePair<Type, DateTime?>[] types = customerDataTypesWithLastCheck.ToArray();
                        if (types.Length == 0)
                        {
                            error = new ArgumentException("Value is empty", nameof(customerDataTypesWithLastCheck));
                        }
                        else
                        {
                            Type invalidType = types.Select(x => x.Key).FirstOrDefault(x => !typeof(DataObjects.Scofflaw).IsAssignableFrom(x));
                            if (invalidType != null)
                            {
                                error = new ArgumentException($"Type '{invalidType.Name}' must be assignable to type '{typeof(DataObjects.Scofflaw).Name}'", nameof(customerDataTypesWithLastCheck));
                            }
                            else if (types.Where(x => x.Value.HasValue).Select(x => x.Value.Value).TryGetMin(out DateTime minDate) && minDate < _MinDateTime)
                            {
                                error = new ArgumentException($"Last check date '{minDate.ToShortDateString()}' is less than the minimum allowed date '{_MinDateTime.ToShortDateString()}'", nameof(customerDataTypesWithLastCheck));
                            }
                            else
                            {
                                // Here too, GetChangeSetsThen resolves to this class's scofflaw
                                // version.
                                IReadOnlyCollection<IChangeSet> changeSets = null;
                                Exception innerError = null;
                                using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                                    .GetItem("GetChangeSetsThen", EventResetMode.AutoReset))
                                {
                                    GetChangeSetsThen(credentials, types, waitHandle,
                                        x => changeSets = x,
                                        err => innerError = err);
                                    waitHandle.WaitOne();
                                }
                                // The captured error and result are copied out only after the
                                // wait. A false return means error holds the failure.
                                error = innerError;
                                result = changeSets;
                            }
                        }
                    }
                    #endregion

                    return error == null;
                }

                /// <summary>
                /// Builds the scofflaw change-set request: USERID, plus OBJECTS as comma-joined
                /// "TypeName|timestamp" pairs. A null last-check date leaves the text after the bar
                /// empty, giving "TypeA|,TypeB|" followed by TypeB's timestamp when only TypeB has
                /// a date.
                /// </summary>
                private static IDictionary<string, object> FormatGetChangeSetsOptions(
                    IApplicationUserCredentials credentials,
                    IEnumerable<KeyValuePair<Type, DateTime?>> customerDataTypesWithLastCheck)
                {
                    return new Dictionary<string, object>
                    {
                        {"USERID", credentials.UserId},
                        {"OBJECTS", string.Join(",", customerDataTypesWithLastCheck.Select(x => $"{x.Key.Name}|{x.Value?.ToString("yyyy-MM-dd HH:mm:ss.fff")}").ToArray())}
                    };
                }

                /// <summary>
                /// Builds one page request for a type. OFFSETINDEX is range.Start and COUNT is
                /// range.End minus range.Start, so Start 100 and End 150 request a count of 50 from
                /// offset 100.
                /// </summary>
                private static IDictionary<string, object> FormatGetDataOptions(Type customerDataType, DateTime lastModifiedDate, RangeBase<int> range)
                {
                    return new Dictionary<string, object>
                    {
                        {"TYPENAME", customerDataType.Name},
                        {"LASTCHECKDATE", lastModifiedDate.ToString("yyyy-MM-dd HH:mm:ss.fff")},
                        {"OFFSETINDEX", range.Start},
                        { "COUNT", range.End - range.Start}
                    };
                }

                /// <summary>
                /// Retrieves any change sets for the provided scofflaw types since their last check dates
                /// </summary>
                public static void GetChangeSetsThen([NotNull] IApplicationUserCredentials credentials, [NotNull] IEnumerable<KeyValuePair<Type, DateTime?>> scofflawDataTypesWithLastCheck, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IReadOnlyCollection<IChangeSet>> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    // Same checks as GetChangeSets, plus null checks on the callbacks. All of them
                    // throw synchronously.
                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (scofflawDataTypesWithLastCheck == null)
                    {
                        throw new ArgumentNullException(nameof(scofflawDataTypesWithLastCheck));
                    }
                    KeyValuePair<Type, DateTime?>[] types = scofflawDataTypesWithLastCheck.ToArray();
                    if (types.Length == 0)
                    {
                        throw new ArgumentException("Value is empty", nameof(scofflawDataTypesWithLastCheck));
                    }
                    Type invalidType = types.Select(x => x.Key).FirstOrDefault(x => !typeof(DataObjects.Scofflaw).IsAssignableFrom(x));
                    if (invalidType != null)
                    {
                        throw new ArgumentException($"Type '{invalidType.Name}' must be assignable to type '{typeof (DataObjects.Scofflaw).Name}'", nameof(scofflawDataTypesWithLastCheck));
                    }
                    if (types.Where(x => x.Value.HasValue).Select(x => x.Value.Value).TryGetMin(out DateTime minDate) && minDate < _MinDateTime)
                    {
                        throw new ArgumentException($"Last check date '{minDate.ToShortDateString()}' is less than the minimum allowed date '{_MinDateTime.ToShortDateString()}'", nameof(scofflawDataTypesWithLastCheck));
                    }
                    if (onSuccess == null)
                    {
                        throw new ArgumentNullException(nameof(onSuccess));
                    }
                    if (onFailure == null)
                    {
                        throw new ArgumentNullException(nameof(onFailure));
                    }
                    #endregion

                    IDictionary<string, object> options = FormatGetChangeSetsOptions(credentials, types);
                    // The response is read as IChangeSet items and wrapped as a read-only
                    // collection before onSuccess runs.
                    UtilityThen(credentials, UtilityOption.GetScofflawChangeSets, options, waitHandle,
                        reader => reader.DeserializeEnumerable<IChangeSet>().AsReadOnlyCollection(), onSuccess, onFailure);
                }
                #endregion

                #region [ SelectNewer ]

                /// <summary>
                /// Blocking paged fetch of scofflaws of type T changed after lastModifiedDate. The
                /// callback overload it calls is also named SelectNewer.
                /// </summary>
                public static IEnumerable<T> SelectNewer<T>([NotNull] IApplicationUserCredentials credentials, DateTime lastModifiedDate, [NotNull] RangeBase<int> range)
                    where T : DataObjects.Scofflaw
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    // Dates earlier than _MinDateTime throw, and a negative range start throws.
                    // range.End is not checked.
                    if (lastModifiedDate < _MinDateTime)
                    {
                        throw new ArgumentOutOfRangeException(nameof(lastModifiedDate));
                    }
                    if (range == null)
                    {
                        throw new ArgumentNullException(nameof(range));
                    }
                    if (range.Start < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(range));
                    }
                    #endregion

                    IEnumerable<T> retVal = null;
                    Exception error = null;
                    using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                        .GetItem("GetDataThen", EventResetMode.AutoReset))
                    {
                        // Resolves to the six-argument SelectNewer<T> that takes callbacks.
                        SelectNewer<T>(credentials, lastModifiedDate, range, waitHandle,
                            result => retVal = result,
                            err => error = err);
                        waitHandle.WaitOne();
                    }
                    if (error != null)
                    {
                        throw error;
                    }
                    return retVal;
                }

                /// <summary>
                /// Non-generic variant for a type known only at run time. The type must derive from
                /// DataObjects.Scofflaw.
                /// </summary>
                public static IEnumerable<DataObjects.Scofflaw> SelectNewer([NotNull] IApplicationUserCredentials credentials, [NotNull] Type scofflawType, DateTime lastModifiedDate, [NotNull] RangeBase<int> range)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (scofflawType == null)
                    {
                        throw new ArgumentNullException(nameof(scofflawType));
                    }
                    if (!typeof(DataObjects.Scofflaw).IsAssignableFrom(scofflawType))
                    {
                        throw new ArgumentException($"Type '{scofflawType.Name}' must be assignable to type '{typeof (DataObjects.Scofflaw).Name}'", nameof(scofflawType));
                    }
                    if (lastModifiedDate < _MinDateTime)
                    {
                        throw new ArgumentOutOfRangeException(nameof(lastModifiedDate));
                    }
                    if (range == null)
                    {
                        throw new ArgumentNullException(nameof(range));
                    }
                    if (range.Start < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(range));
                    }
                    #endregion

                    IEnumerable<DataObjects.Scofflaw> retVal = null;
                    Exception error = null;
                    using (EventWaitHandle waitHandle = new EventWaitHandleProvider()
                        .GetItem("SelectNewer", EventResetMode.AutoReset))
                    {
                        // Forwards to SelectNewerThen, which deserializes by the runtime type.
                        SelectNewerThen(credentials, scofflawType, lastModifiedDate, range, waitHandle,
                            result => retVal = result,
                            err => error = err);
                        waitHandle.WaitOne();
                    }
                    if (error != null)
                    {
                        throw error;
                    }
                    return retVal;
                }

                /// <summary>
                /// Retrieves the scofflaws of the provided type modified after the provided date
                /// </summary>
                /// <typeparam name="T">The type of scofflaws to select</typeparam>
                public static void SelectNewer<T>([NotNull] IApplicationUserCredentials credentials, DateTime lastModifiedDate, [NotNull] RangeBase<int> range, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<T>> onSuccess, [NotNull] Action<Exception> onFailure)
                    where T : DataObjects.Scofflaw
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (lastModifiedDate < _MinDateTime)
                    {
                        throw new ArgumentOutOfRangeException(nameof(lastModifiedDate));
                    }
                    if (range == null)
                    {
                        throw new ArgumentNullException(nameof(range));
                    }
                    if (range.Start < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(range));
                    }
                    if (onSuccess == null)
                    {
                        throw new ArgumentNullException(nameof(onSuccess));
                    }
                    if (onFailure == null)
                    {
                        throw new ArgumentNullException(nameof(onFailure));
                    }
                    #endregion

                    // typeof(T) supplies the TYPENAME option. FormatGetDataOptions turns the range
                    // into an offset and a count.
                    IDictionary<string, object> options = FormatGetDataOptions(typeof(T), lastModifiedDate, range);
                    // Both SelectNewer variants use the GetScofflaw utility and read the response
                    // as a sequence of the requested type.
                    UtilityThen(credentials, UtilityOption.GetScofflaw, options, waitHandle,
                        reader => reader.DeserializeEnumerable<T>(), onSuccess, onFailure);
                }

                /// <summary>
                /// Retrieves the scofflaws of the provided type modified after the provided date
                /// </summary>
                /// <param name="scofflawDataType">The type of the scofflaws to select</param>
                public static void SelectNewerThen([NotNull] IApplicationUserCredentials credentials, [NotNull] Type scofflawDataType, DateTime lastModifiedDate, [NotNull] RangeBase<int> range, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<DataObjects.Scofflaw>> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (scofflawDataType == null)
                    {
                        throw new ArgumentNullException(nameof(scofflawDataType));
                    }
                    if (!typeof(DataObjects.Scofflaw).IsAssignableFrom(scofflawDataType))
                    {
                        throw new ArgumentException($"Type '{scofflawDataType.Name}' must be assignable to type '{typeof (DataObjects.Scofflaw).Name}'", nameof(scofflawDataType));
                    }
                    if (lastModifiedDate < _MinDateTime)
                    {
                        throw new ArgumentOutOfRangeException(nameof(lastModifiedDate));
                    }
                    if (range == null)
                    {
                        throw new ArgumentNullException(nameof(range));
                    }
                    if (range.Start < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(range));
                    }
                    if (onSuccess == null)
                    {
                        throw new ArgumentNullException(nameof(onSuccess));
                    }
                    if (onFailure == null)
                    {
                        throw new ArgumentNullException(nameof(onFailure));
                    }
                    #endregion

                    IDictionary<string, object> options = FormatGetDataOptions(scofflawDataType, lastModifiedDate, range);
                    // Deserializes by runtime type, then Cast converts lazily. An element that is
                    // not a DataObjects.Scofflaw therefore throws only when the caller enumerates
                    // the result.
                    UtilityThen(credentials, UtilityOption.GetScofflaw, options, waitHandle,
                        reader => Serialization.DeserializeEnumerable(scofflawDataType, reader).Cast<DataObjects.Scofflaw>(), onSuccess, onFailure);
                }
                #endregion
                #endregion
            }
            #endregion

            #region [ Mobile To Mobile ]

            /// <summary>
            /// Parsing-data utilities that hand the raw response reader straight to the caller's
            /// onSuccess.
            /// </summary>
            public static class MobileToMobile
            {
                #region [ Methods ]

                #region [ GetFallbackParsingData ]

                /// <summary>
                /// The Version object itself is placed in the options as VERSIONNUMBER. The reader
                /// given to onSuccess is neither read nor disposed here.
                /// </summary>
                public static void GetFallbackParsingDataThen([NotNull] IApplicationCredentials credentials, [NotNull] Version version, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (version == null)
                    {
                        throw new ArgumentNullException(nameof(version));
                    }
                    if (onSuccess == null)
                    {
                        throw new ArgumentNullException(nameof(onSuccess));
                    }
                    if (onFailure == null)
                    {
                        throw new ArgumentNullException(nameof(onFailure));
                    }
                    #endregion

                    IDictionary<string, object> optionParameters = new Dictionary<string, object>
                        {
                            {"VERSIONNUMBER", version}
                        };
                    UtilityThen(credentials, UtilityOption.GetFallbackParsingData, optionParameters, waitHandle, onSuccess, onFailure);
                }
                #endregion

                #region [ GetParsingData ]
                /// <summary>
                /// Adds a data source and a state code to the version. Both strings must be
                /// non-empty.
                /// </summary>
                public static void GetParsingDataThen([NotNull] IApplicationCredentials credentials, [NotNull] Version version, [NotNull] string dataSource, [NotNull] string state, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (version == null)
                    {
                        throw new ArgumentNullException(nameof(version));
                    }
                    if (dataSource == null)
                    {
                        throw new ArgumentNullException(nameof(dataSource));
                    }
                    if (dataSource == string.Empty)
                    {
                        throw new ArgumentEmptyException(nameof(dataSource));
                    }
                    if (state == null)
                    {
                        throw new ArgumentNullException(nameof(state));
                    }
                    if (state == string.Empty)
                    {
                        throw new ArgumentEmptyException(nameof(state));
                    }
                    #endregion

                    // STATECODE carries the state argument unchanged.
                    IDictionary<string, object> optionParameters = new Dictionary<string, object>
                        {
                            { "VERSIONNUMBER", version },
                            { "DATASOURCE", dataSource },
                            { "STATECODE", state }
                        };
                    UtilityThen(credentials, UtilityOption.GetParsingData, optionParameters, waitHandle, onSuccess, onFailure);
                }
                #endregion
                #endregion
            }
            #endregion

            #region [ ExportUtils ]

            /// <summary>
            /// Export utilities: request records ready for export, create export data for chosen
            /// items, and update an export request's status.
            /// </summary>
            public static class Exporting
            {
                #region [ Methods ]

                #region [ AutoExportRequest ]

                /// <summary>
                /// Retrieves any records ready to be exported
                /// </summary>
                public static void AutoExportRequestThen([NotNull] IApplicationUserCredentials credentials, [NotNull] string exporterName, int quantity, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (exporterName == null)
                    {
                        throw new ArgumentNullException(nameof(exporterName));
                    }
                    if (exporterName == string.Empty)
                    {
                        throw new ArgumentEmptyException(nameof(exporterName));
                    }
                    // At least one record must be requested; a quantity of 0 or less throws.
                    if (quantity < 1)
                    {
                        throw new ArgumentOutOfRangeException(nameof(quantity));
                    }
                    #endregion

                    IDictionary<string, object> optionParameters = new Dictionary<string, object>
                        {
                            { "USERID", credentials.UserId },
                            { "ExporterName", exporterName },
                            { "Quantity", quantity }
                        };
                    UtilityThen(credentials, UtilityOption.AutoExportRequest, optionParameters, waitHandle, onSuccess, onFailure);
                }
                #endregion

                #region [ CaseCreateExportData ]

                /// <summary>
                /// Creates export data for the given items under an exporter id of at least 1.
                /// items must be non-empty.
                /// </summary>
                public static void CreateExportDataThen<T>([NotNull] IApplicationUserCredentials credentials, int exporterId, [NotNull] IEnumerable<T> items, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure)
                    where T : IDatabaseObject
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (exporterId < 1)
                    {
                        throw new ArgumentOutOfRangeException(nameof(exporterId));
                    }
                    if (items == null)
                    {
                        throw new ArgumentNullException(nameof(items));
                    }
                    if (!items.TryGetAny(out IEnumerable<T> enumerable))
                    {
                        throw new ArgumentEmptyException(nameof(items));
                    }
                    #endregion

                    // Item ids are the primary keys' string forms joined by commas. Keys 12 and 15
                    // give "12,15".
                    IEnumerable<KeyValuePair<string, object>> options = new Dictionary<string, object>
                        {
                            { "ExporterId", exporterId },
                            { "ActualExportItemIds", string.Join(",", enumerable.Select(x => x.PrimaryKeyValue.ToString()).ToArray()) }
                        };
                    UtilityThen(credentials, UtilityOption.CreateExportData, options, waitHandle, onSuccess, onFailure);
                }
                #endregion

                #region [ UpdateAutoExportStatus ]

                /// <summary>
                /// Updates the status of one auto-export request and reads the response as a bool.
                /// </summary>
                public static void UpdateAutoExportStatusThen([NotNull] IApplicationUserCredentials credentials, [NotNull] string exporterName, [NotNull] string requestKey, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<bool> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    // Only null is rejected for exporterName and requestKey. Empty strings are
                    // sent to the server as given.
                    if (exporterName == null)
                    {
                        throw new ArgumentNullException(nameof(exporterName));
                    }
                    if (exporterName == null)
                    {
                        throw new ArgumentNullException(nameof(exporterName));
                    }
                    if (requestKey == null)
                    {
                        throw new ArgumentNullException(nameof(requestKey));
                    }
                    if (requestKey == null)
                    {
                        throw new ArgumentNullException(nameof(requestKey));
                    }
                    #endregion

                    Dictionary<string, object> options = new Dictionary<string, object>
                    {
                        { "USERID", credentials.UserId },
                        { "ExporterName", exporterName },
                        { "AutoExportRequestKey", requestKey }
                    };
                    // Deserialize<bool> turns the response into the bool passed to onSuccess. A
                    // parse failure goes to onFailure.
                    UtilityThen(credentials, UtilityOption.UpdateAutoExportStatus, options, waitHandle,
                        reader => reader.Deserialize<bool>(), onSuccess, onFailure);
                }
                #endregion
                #endregion
            }
            #endregion

            #region [ Charting ]

            /// <summary>
            /// Chart data utilities built on the same utility call path.
            /// </summary>
            public static class Charts
            {
                #region [ Methods ]

                #region [ SupportingAgency ]

                /// <summary>
                /// Retrieves chart data from the server for the provided utility option using the provided deserializer
                /// </summary>
                public static void GetChartDataThen<T>([NotNull] IApplicationCredentials credentials, UtilityOption option, [CanBeNull] IEnumerable<KeyValuePair<string, object>> optionParameters, [CanBeNull] WaitHandle waitHandle, [NotNull] Func<TextReader, T> deserialize, [NotNull] Action<T> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    // Thin wrapper in which the caller chooses the utility option, its parameters
                    // and the deserializer. The deserializer runs inside DeserializeThen, so its
                    // exceptions reach onFailure.
                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (deserialize == null)
                    {
                        throw new ArgumentNullException(nameof(deserialize));
                    }
                    #endregion

                    UtilityThen(credentials, option, optionParameters, waitHandle, deserialize, onSuccess, onFailure);
                }
                #endregion

                #region [ SupportOfficer ]

                /// <summary>
                /// Retrieves the monthly ticket chart data for the provided officer
                /// </summary>
                public static void MonthlyOfficerTicketsThen([NotNull] IApplicationUserCredentials credentials, int officerId, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    // officerId must be at least 1.
                    if (officerId < 1)
                    {
                        throw new ArgumentOutOfRangeException(nameof(officerId));
                    }
                    #endregion

                    // The dictionary is named results, but it holds the request options: USERID
                    // and OfficerId.
                    Dictionary<string, object> results = new Dictionary<string, object>
                    {
                        { "USERID", credentials.UserId },
                        { "OfficerId", officerId }
                    };
                    UtilityThen(credentials, UtilityOption.GraphMonthlyOfficerTickets, results, waitHandle, onSuccess, onFailure);
                }
                #endregion
                #endregion
            }
            #endregion

            #region [ Ticket Blocks ]

            /// <summary>
            /// Ticket-block utilities: checkout of a numbered range, and retrieval of block
            /// information.
            /// </summary>
            public static class TicketBlocks
            {
                #region [ Methods ]

                #region [ CheckoutTicketBlocks ]

                public static void CheckoutTicketBlocksThen([NotNull] IApplicationUserCredentials credentials, [NotNull] IParameter ticketType, int startNumber, int endNumber, int increment, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    if (ticketType == null)
                    {
                        throw new ArgumentNullException(nameof(ticketType));
                    }
                    // Accepted values: startNumber 0 or more, endNumber not below startNumber
                    // (equal is allowed, e.g. 100 to 100), and increment 0 or more.
                    if (startNumber < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(startNumber));
                    }
                    if (endNumber < startNumber)
                    {
                        throw new ArgumentOutOfRangeException(nameof(endNumber));
                    }
                    if (increment < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(increment));
                    }
                    #endregion

                    // USERID and ModifiedBy both carry the caller's user id.
                    Dictionary<string, object> options = new Dictionary<string, object>
                    {
                        { "USERID", credentials.UserId },
                        { "TicketTypeParameterId", ticketType.ParameterId },
                        { "Start", startNumber },
                        { "End", endNumber },
                        { "Increment", increment },
                        { "ModifiedBy", credentials.UserId }
                    };
                    UtilityThen(credentials, UtilityOption.CheckoutTicketBlocks, options, waitHandle, onSuccess, onFailure);
                }
                #endregion

                #region [ GetTicketCheckoutBlockInfos ]

                /// <summary>
                /// No options are sent. The response is read as a TicketCheckoutBlockInfo sequence.
                /// </summary>
                public static void GetTicketCheckoutBlockInfosThen([NotNull] IApplicationCredentials credentials, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<TicketCheckoutBlockInfo>> onSuccess, [NotNull] Action<Exception> onFailure)
                {
                    #region [ Validation ]

                    if (credentials == null)
                    {
                        throw new ArgumentNullException(nameof(credentials));
                    }
                    #endregion

                    UtilityThen(credentials, UtilityOption.GetTicketCheckoutBlockInfo, null, waitHandle,
                        reader => reader.DeserializeEnumerable<TicketCheckoutBlockInfo>(), onSuccess, onFailure);
                }
                #endregion
                #endregion
            }
            #endregion
            #endregion
        }
        #endregion
    }
}
