/*
 * Declares the contracts of the data layer. IDataAccess can be used in two ways: the Begin/End
 * pattern, or the event-based Async pattern. The internal IDataStore hands back raw TextReader
 * content, either from its End methods or through the onSuccess callbacks of its Then methods. The
 * credential interfaces add a device or a user id to IApplicationCredentials. Object caches load
 * through LoadThen with success and failure callbacks and add lookups by key, and alternate keys
 * return lists of objects. IExternalMapping pairs an ExternalId string with an
 * ExternalIdCollection view of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Data {
	/// <summary>
	/// Credentials that also carry the device they come from, on top of what
	/// IApplicationCredentials provides.
	/// </summary>
	public interface IApplicationDeviceCredentials : IApplicationCredentials {
		DataFramework.IDevice Device {
			get;
		}
	}

	public interface IApplicationUserCredentials : IApplicationCredentials {
		Int32 UserId {
			get;
		}
	}

	/// <summary>
	/// Each operation comes in two forms. BeginX returns an IAsyncResult that the caller passes to
	/// the matching EndX. XAsync returns nothing, and its result arrives through the matching
	/// XCompleted event. The End methods pass any failure back through the out error parameter,
	/// alongside the return value.
	/// </summary>
	public interface IDataAccess {
		event EventHandler<DeleteCompletedEventArgs> DeleteCompleted;
		event EventHandler<SaveCompletedEventArgs> SaveCompleted;
		event EventHandler<SelectCompletedEventArgs> SelectCompleted;
		/// <summary>
		/// Sync completion reuses SaveCompletedEventArgs, and EndSync returns Transaction lists
		/// just as EndSave does.
		/// </summary>
		event EventHandler<SaveCompletedEventArgs> SyncCompleted;
		event EventHandler<UtilityCompletedEventArgs> UtilityCompleted;

		/// <summary>
		/// This overload takes no items, so the delete is identified only by T, the credentials and
		/// the known types.
		/// </summary>
		IAsyncResult BeginDelete<T>( [NotNull] IApplicationCredentials credentials, [CanBeNull] AsyncCallback callback, [CanBeNull] Object state, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject;
		IAsyncResult BeginDelete<T>( [NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items, [CanBeNull] AsyncCallback callback, [CanBeNull] Object state, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject;
		IAsyncResult BeginSave<T>( [NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items, [CanBeNull] AsyncCallback callback, [CanBeNull] Object state ) where T : IDatabaseObject;
		/// <summary>
		/// knownTypes is a params array. Leaving it out gives an empty array, while passing null
		/// explicitly gives null, which the CanBeNull annotation allows.
		/// </summary>
		IAsyncResult BeginSelect<T>( [NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items, [NotNull] RangeBase<Int32> range, [CanBeNull] AsyncCallback callback, [CanBeNull] Object state, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject;
		IAsyncResult BeginSelect<T>( [NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items, [CanBeNull] AsyncCallback callback, [CanBeNull] Object state, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject;
		/// <summary>
		/// Sync is the only operation here that needs credentials identifying both the user and the
		/// device.
		/// </summary>
		IAsyncResult BeginSync<T>( [NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] IEnumerable<T> items, [CanBeNull] AsyncCallback callback, [CanBeNull] Object state ) where T : IDatabaseObject;
		IAsyncResult BeginUtility( [NotNull] IApplicationCredentials credentials, UtilityOption utilityOption, [CanBeNull] IEnumerable<KeyValuePair<String, Object>> options, [CanBeNull] AsyncCallback callback, [CanBeNull] Object state );
		void DeleteAsync<T>( [NotNull] IApplicationCredentials credentials, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject;
		void DeleteAsync<T>( [NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject;
		/// <summary>
		/// The End methods return different shapes: EndDelete gives an Int32, EndSelect gives typed
		/// objects, and EndUtility gives a TextReader for the caller to read.
		/// </summary>
		Int32 EndDelete( IAsyncResult ar, out Exception error );
		IEnumerable<Transaction> EndSave( IAsyncResult ar, out Exception error );
		IEnumerable<T> EndSelect<T>( IAsyncResult ar, out Exception error ) where T : IDatabaseObject;
		IEnumerable<Transaction> EndSync( IAsyncResult ar, out Exception error );
		TextReader EndUtility( IAsyncResult ar, out Exception error );
		void SaveAsync<T>( [NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items ) where T : IDatabaseObject;
		void SelectAsync<T>( [NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items, [NotNull] RangeBase<Int32> range, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject;
		void SelectAsync<T>( [NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<T> items, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject;
		void SyncAsync<T>( [NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] IEnumerable<T> items ) where T : IDatabaseObject;
		void UtilityAsync( [NotNull] IApplicationCredentials credentials, UtilityOption utilityOption, [CanBeNull] IEnumerable<KeyValuePair<String, Object>> options );
	}

	/// <summary>
	/// Lower-level store contract whose results are raw TextReader content rather than typed
	/// objects. Each Then method runs an operation and then calls onSuccess with the reader, or
	/// onFailure with the exception, and also takes a WaitHandle argument.
	/// </summary>
	internal interface IDataStore {
		Boolean IsConnected {
			get;
		}

		void ExecuteUtilityThen( [NotNull] IApplicationCredentials credentials, UtilityOption option, [CanBeNull] IEnumerable<KeyValuePair<String, Object>> optionParameters, WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure );
		/// <summary>
		/// This overload adds a retry count to the utility call.
		/// </summary>
		void ExecuteUtilityThen( [NotNull] IApplicationCredentials credentials, UtilityOption option, [CanBeNull] IEnumerable<KeyValuePair<String, Object>> optionParameters, Int32 retryCount, WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure );

		void SaveThen<T>( [NotNull] IApplicationCredentials credentials, [NotNull]IEnumerable<T> items, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure ) where T : IDatabaseObject;
		void SelectThen<T>( [NotNull] IApplicationCredentials credentials, [NotNull]IEnumerable<T> templates, [CanBeNull] IEnumerable<KeyValuePair<String, Object>> options, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure, [CanBeNull] Type[] knownTypes ) where T : IDatabaseObject;
		void SyncThen<T>( [NotNull] IApplicationUserDeviceCredentials credentials, [NotNull]IEnumerable<T> items, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TextReader> onSuccess, [NotNull] Action<Exception> onFailure ) where T : IDatabaseObject;

		IAsyncResult BeginDelete<T>( [NotNull] IApplicationCredentials credentials, AsyncCallback callback, Object state, [CanBeNull] params Type[] knownTypes) where T : IDatabaseObject;
		IAsyncResult BeginDelete<T>( [NotNull] IApplicationCredentials credentials, [NotNull]IEnumerable<T> items, AsyncCallback callback, Object state, [CanBeNull] params Type[] knownTypes) where T : IDatabaseObject;
		IAsyncResult BeginSave<T>( [NotNull] IApplicationCredentials credentials, [NotNull]IEnumerable<T> items, AsyncCallback callback, Object state ) where T : IDatabaseObject;
		/// <summary>
		/// Unlike IDataAccess, select here takes a key/value options list instead of an Int32
		/// range.
		/// </summary>
		IAsyncResult BeginSelect<T>( [NotNull] IApplicationCredentials credentials, [NotNull]IEnumerable<T> items, [CanBeNull]IEnumerable<KeyValuePair<String, Object>> options, AsyncCallback callback, Object state, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject;
		IAsyncResult BeginSync<T>( [NotNull] IApplicationUserDeviceCredentials credentials, [NotNull]IEnumerable<T> items, AsyncCallback callback, Object state ) where T : IDatabaseObject;
		IAsyncResult BeginUtility( [NotNull] IApplicationCredentials credentials, UtilityOption utilityOption, [CanBeNull] IEnumerable<KeyValuePair<String, Object>> options, AsyncCallback callback, Object state );
		/// <summary>
		/// Every End method of the store returns a TextReader, leaving parsing to the caller.
		/// </summary>
		TextReader EndDelete( IAsyncResult ar, out Exception error );
		TextReader EndSave( IAsyncResult ar, out Exception error );
		TextReader EndSelect( IAsyncResult ar, out Exception error );
		TextReader EndSync( IAsyncResult ar, out Exception error );
		TextReader EndUtility( IAsyncResult ar, out Exception error );
	}

	/// <summary>
	/// Lets an object expose a second key, by name, with a settable value kept apart from its
	/// primary key.
	/// </summary>
	public interface IDatabaseAltPrimaryKey {
		String AltPrimaryKeyName {
			get;
		}

		Object AltPrimaryKeyValue {
			get;
			set;
		}
	}

	/// <summary>
	/// Non-generic view of a cache. It exposes the count, the load state and the object type,
	/// raises change notifications through INotifyCollectionChanged, and loads through LoadThen.
	/// </summary>
	public interface IDatabaseObjectCache : IEnumerable, INotifyCollectionChanged {
		Int32 Count {
			get;
		}

		IDataAccess DataAccess {
			get;
			set;
		}

		Boolean IsLoaded {
			get;
		}

		Type ObjectType {
			get;
		}

		void Clear();
		/// <summary>
		/// Completion is reported through onSuccess or onFailure instead of a return value.
		/// waitHandle may be null.
		/// </summary>
		void LoadThen( [NotNull] IApplicationCredentials credentials, [CanBeNull] WaitHandle waitHandle, [NotNull] Action onSuccess, [NotNull] Action<Exception> onFailure );
	}

	/// <summary>
	/// Adds dictionary-style lookup by TKey over the cached objects: Keys, an indexer, ContainsKey
	/// and TryGetValue.
	/// </summary>
	public interface IDatabaseObjectCache<TKey, TLookup> : IDatabaseObjectCache<TLookup> where TLookup : IDatabaseObject {
		IEnumerable<TKey> Keys {
			get;
		}

		TLookup this[TKey key] {
			get;
		}

		Boolean ContainsKey( TKey key );
		Boolean TryGetValue( TKey key, out TLookup value );
	}

	/// <summary>
	/// An alternate key may match several objects, so alternate lookups return read-only lists. The
	/// NotNull annotations mark that altKey must be supplied.
	/// </summary>
	public interface IDatabaseObjectCache<TKey, TAltKey, TLookup> : IDatabaseObjectCache<TKey, TLookup> where TLookup : IDatabaseObject {
		IEnumerable<TAltKey> AltKeys {
			get;
		}

		IReadOnlyList<TLookup> AltGetValue([NotNull] TAltKey altKey);
		Boolean AltTryGetValue( [NotNull] TAltKey altKey, out IReadOnlyList<TLookup> value);
		Boolean ContainsAltKey( [NotNull] TAltKey altKey );
	}

	/// <summary>
	/// ExternalIdCollection reads and writes its owner's ExternalId as one string joined by a
	/// separator, so ExternalIds presents that single string as a list.
	/// </summary>
	public interface IExternalMapping : IDatabaseObject, Utilities.Xml.IXmlConvertible {
		String ExternalId {
			get;
			set;
		}

		DataFramework.Supporting.ExternalIdCollection ExternalIds {
			get;
		}
	}
}
