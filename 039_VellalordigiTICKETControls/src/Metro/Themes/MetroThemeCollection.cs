/*
 * Builds read-only dictionaries of MetroObject values on first read. Each one is assembled from
 * explicit entries, keys found in "copy" sources and keys found in "based-on" sources. The
 * two-parameter base sends every public read through a lazily built internal dictionary that is
 * guarded by a status flag. The three-parameter subclass builds that dictionary: it seals the
 * explicit values, collects further keys from the other sources, and creates values for those keys
 * with Merge. MetroThemeCollection applies this to themes keyed by string and also resolves the
 * current environment and platform names from AppConfig.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Svg;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes
{
	#region MetroDictionaryBase

	/// <summary>
	/// Count, Keys, Values, the indexer, enumeration and TryGetValue all read InternalDictionary,
	/// so the first of these calls triggers the full build.
	/// </summary>
	internal abstract class MetroDictionaryBase<TKey, TValue>:MetroDictionaryBase,IReadOnlyDictionary<TKey,TValue>
		where TValue:MetroObject
	{
		#region Protected Methods

		protected abstract IReadOnlyDictionary<TKey,TValue> GetInternalDictionary();
		protected abstract TValue Merge(TKey key);
		#endregion

		#region Internal Methods

		internal abstract bool Supports(TKey key);
		#endregion

		#region Protected Methods

		protected abstract bool TryParseItemKey(String key,out TKey result);
		#endregion

		#region Private Fields

		/// <summary>
		/// Build states for _InternalDictionaryStatus: not built, being built, built.
		/// </summary>
		private const Int32 STATUS_DONE=2;
		private const Int32 STATUS_NONE=0;
		private const Int32 STATUS_WORKING=1;
		private IReadOnlyDictionary<TKey,TValue> _ExplicitDictionary;
		private IReadOnlyDictionary<TKey,TValue> _InternalDictionary;
		private Int32 _InternalDictionaryStatus;
		#endregion

		#region Internal Properties

		internal IReadOnlyDictionary<TKey,TValue> ExplicitDictionary
		{
			get
			{
				return _ExplicitDictionary;
			}
			set
			{
				EnsureNotSealed();
				_ExplicitDictionary=value;
			}
		}
		internal override Object ExplicitValue
		{
			get
			{
				return ExplicitDictionary;
			}
		}
		private IReadOnlyDictionary<TKey,TValue> InternalDictionary
		{
			get
			{
				return GetInternalDictionaryInternal();
			}
		}
		/// <summary>
		/// Reading this forces the build, and an empty dictionary yields true because All over an
		/// empty sequence is true.
		/// </summary>
		internal override Boolean IsConstant
		{
			get
			{
				return Values.All((TValue x) => x.IsConstant);
			}
		}
		#endregion

		#region Private Methods

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		#region Public Methods

		public IEnumerator<KeyValuePair<TKey,TValue>> GetEnumerator()
		{
			return InternalDictionary.GetEnumerator();
		}
		#endregion

		#region Public Properties

		public Int32 Count
		{
			get
			{
				return InternalDictionary.Count;
			}
		}
		public IEnumerable<TKey> Keys
		{
			get
			{
				return InternalDictionary.Keys;
			}
		}
		public IEnumerable<TValue> Values
		{
			get
			{
				return InternalDictionary.Values;
			}
		}
		public TValue this[TKey key]
		{
			get
			{
				return InternalDictionary[key];
			}
		}
		#endregion

		#region Public Methods

		public Boolean ContainsKey(TKey key)
		{
			return InternalDictionary.ContainsKey(key);
		}

		public Boolean TryGetValue(TKey key,[Out] out TValue value)
		{
			return InternalDictionary.TryGetValue(key,out value);
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Looks only at the explicit entries and never triggers the internal build.
		/// </summary>
		internal sealed override Boolean ContainsExplicitKey(Object key)
		{
			TKey tKey;
			return _ExplicitDictionary!=null && TryGetKey(key,out tKey) && _ExplicitDictionary.ContainsKey(tKey);
		}

		/// <summary>
		/// Reports only whether the key can be turned into a TKey (a TKey or a parsable string); it
		/// does not look for an entry.
		/// </summary>
		internal sealed override Boolean ContainsKey(Object key)
		{
			TKey tKey;
			return TryGetKey(key,out tKey);
		}
		internal override IEnumerable<MetroObject> GetChildren()
		{
			return Values;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// CompareExchange moves the status from 0 to 1 for exactly one caller, which builds and
		/// then sets 2. Any read that arrives while the status is 1, whether re-entrant from Merge
		/// or from another thread, gets LockRecursionException instead of waiting. If
		/// GetInternalDictionary throws, the status stays at 1, so every later read throws as well.
		/// </summary>
		private IReadOnlyDictionary<TKey,TValue> GetInternalDictionaryInternal()
		{
			switch(Interlocked.CompareExchange(ref _InternalDictionaryStatus,STATUS_WORKING,STATUS_NONE))
			{
			case STATUS_NONE:
				_InternalDictionary=GetInternalDictionary();
				Interlocked.Exchange(ref _InternalDictionaryStatus,STATUS_DONE);
				break;
			case STATUS_WORKING:
				throw new LockRecursionException();
			case STATUS_DONE:
				break;
			default:
				throw new InvalidOperationException();
			}
			return _InternalDictionary;
		}

		/// <summary>
		/// Null or a non-TKey object gives false, because the type test fails for null.
		/// </summary>
		internal sealed override Boolean Supports(Object key)
		{
			return key is TKey && Supports((TKey)key);
		}

		internal sealed override Boolean TryGetExplicitValue(Object key,[Out] out MetroObject value)
		{
			TKey tKey;
			TValue tValue;
			if(_ExplicitDictionary!=null && TryGetKey(key,out tKey) && _ExplicitDictionary.TryGetValue(tKey,out tValue))
			{
				value=tValue;
				return true;
			}
			value=null;
			return false;
		}
		/// <summary>
		/// A TKey instance is used unchanged, and only other strings go to TryParseItemKey. When
		/// TKey is String, a string key matches the first branch and is never parsed.
		/// </summary>
		private Boolean TryGetKey(Object key,[Out] out TKey result)
		{
			if(key is TKey)
			{
				result=(TKey)key;
				return true;
			}
			String text=key as String;
			if(text!=null)
			{
				return TryParseItemKey(text,out result);
			}
			result=default(TKey);
			return false;
		}

		internal sealed override Boolean TryGetValue(Object key,[Out] out MetroObject value)
		{
			TKey tKey;
			TValue tValue;
			if(TryGetKey(key,out tKey) && TryGetValue(tKey,out tValue))
			{
				value=tValue;
				return true;
			}
			value=null;
			return false;
		}
		#endregion
	}

	#endregion
	#region MetroDictionaryBase

	/// <summary>
	/// TSelfKey is the type of this dictionary's own Key, set through Merge, while TKey keys its
	/// items.
	/// </summary>
	internal abstract class MetroDictionaryBase<TSelfKey,TKey,TValue>:MetroDictionaryBase<TKey,TValue>
		where TValue:MetroObject
	{
		private IReadOnlyDictionary<TKey,TValue> CreateInternalDictionary()
		{
			Object appliedSupport;
			// When an applied support value exists, each source contributes only keys that pass
			// Supports.
			Boolean haveSupport=TryGetAppliedSupport(out appliedSupport);
			MetroDictionaryBase.CreateInternalDictionaryStopwatch.Start();
			// The result and the key set share one comparer, so a key counts as the same key in
			// both.
			IEqualityComparer<TKey> comparer=ThemeCollectionFormatter.GetComparer<TKey>();
			Dictionary<TKey,TValue> dictionary=new Dictionary<TKey,TValue>(comparer);
			HashSet<TKey> allKeys=new HashSet<TKey>(comparer);
			IReadOnlyDictionary<TKey,TValue> explicitDictionary=ExplicitDictionary;
			if(explicitDictionary!=null && explicitDictionary.Count>0)
			{
				IEnumerable<KeyValuePair<TKey,TValue>> explicitSequence=explicitDictionary;
				IEnumerable<KeyValuePair<TKey,TValue>> items=haveSupport ? explicitSequence.Where(x => Supports(x.Key)) : explicitSequence;
				foreach(KeyValuePair<TKey,TValue> item in items)
				{
					TKey key=item.Key;
					TValue value=item.Value;
					value.Seal();
					dictionary[key]=value;
				}
				allKeys.AddRange(dictionary.Keys);
			}
			// One set is shared by the copy and based-on steps, so a dictionary reached twice adds
			// its keys once.
			var duplicateChecker=new HashSet<IReadOnlyDictionary<TKey,TValue>>();
			ParsedValueContext<IEnumerable<MetroObjectWithPath>> copyParseContext;
			if(TryGetAppliedCopies(out copyParseContext))
			{
				IEnumerable<MetroObjectWithPath> copyResults=copyParseContext.Result;
				// Cast throws InvalidCastException for a copy result of another type, whereas the
				// based-on step uses OfType and skips such results.
				IEnumerable<IReadOnlyDictionary<TKey,TValue>> copySequence=copyResults.Select((MetroObjectWithPath x) => x.Value).Cast<MetroDictionaryBase<TKey,TValue>>().Select((MetroDictionaryBase<TKey,TValue> x) => x.ExplicitDictionary);
				// Copies contribute only their explicit keys, and copies with no explicit
				// dictionary are skipped.
				IEnumerable<TKey> copyKeys=copySequence.Where((IReadOnlyDictionary<TKey,TValue> x) => x!=null && duplicateChecker.Add(x)).SelectMany((IReadOnlyDictionary<TKey,TValue> x) => x.Keys).Where((TKey x) => !allKeys.Contains(x));
				IEnumerable<TKey> items=haveSupport ? copyKeys.Where((TKey x) => Supports(x)) : copyKeys;
				allKeys.AddRange(items);
			}
			else if(copyParseContext.Error!=null)
			{
				// A parse that fails with an error is rethrown, while a failure without an error
				// simply adds no keys.
				throw copyParseContext.Error;
			}
			ParsedValueContext<IEnumerable<MetroObjectWithPath>> basedOnParseContext;
			if(TryGetAppliedBasedOns(out basedOnParseContext))
			{
				IEnumerable<MetroDictionaryBase<TKey,TValue>> basedOnResults=basedOnParseContext.Result.Select((MetroObjectWithPath x) => x.Value).OfType<MetroDictionaryBase<TKey,TValue>>();
				// Based-ons contribute all keys of their built dictionaries, so reading Keys
				// forces each of them to build.
				IEnumerable<TKey> basedOnKeys=basedOnResults.Where((MetroDictionaryBase<TKey,TValue> x) => duplicateChecker.Add(x)).SelectMany((MetroDictionaryBase<TKey,TValue> x) => x.Keys).Where((TKey x) => !allKeys.Contains(x));
				IEnumerable<TKey> items=haveSupport ? basedOnKeys.Where((TKey x) => Supports(x)) : basedOnKeys;
				allKeys.AddRange(items);
			}
			else if(basedOnParseContext.Error!=null)
			{
				throw basedOnParseContext.Error;
			}
			// Example: explicit {a}, copy keys {a,b} and based-on keys {b,c} give allKeys {a,b,c};
			// removing {a} leaves b and c to be created by Merge.
			allKeys.ExceptWith(dictionary.Keys);
			foreach(TKey key in allKeys)
			{
				TValue value=Merge(key);
				value.Seal();
				dictionary[key]=value;
			}
			MetroDictionaryBase.CreateInternalDictionaryStopwatch.Stop();
			return dictionary.AsReadOnly();
		}
		protected abstract Boolean TryParseKey(String value,[Out] out TSelfKey result);
		/// <summary>
		/// Seals this object before its explicit dictionary is read for the build.
		/// </summary>
		protected sealed override IReadOnlyDictionary<TKey,TValue> GetInternalDictionary()
		{
			Seal();
			return CreateInternalDictionary();
		}
		/// <summary>
		/// A typed parse that succeeds but yields null is still reported as failure.
		/// </summary>
		protected sealed override Boolean TryParseKey(String value,[Out] out Object result)
		{
			TSelfKey tSelfKey;
			result=TryParseKey(value,out tSelfKey) ? (Object)tSelfKey : null;
			return result!=null;
		}
		/// <summary>
		/// The new owner gets only its key and parent, and its entries come later from its own
		/// build. A null key or owner throws ArgumentNullException.
		/// </summary>
		protected static TOwnerValue Merge<TOwnerKey,TOwnerValue,TItemKey,TItemValue>([NotNull] TOwnerKey key,MetroObject owner)
						where TOwnerValue:MetroDictionaryBase<TOwnerKey,TItemKey,TItemValue>,new()
						where TItemValue:MetroObject
		{
			if(Object.Equals(key,null))
			{
				throw new ArgumentNullException("key");
			}
			if(owner==null)
			{
				throw new ArgumentNullException("owner");
			}
			TOwnerValue result=new TOwnerValue
			{
				Key=key,
			};
			result.SetParent(owner);
			return result;
		}
	}

	#endregion
	#region MetroThemeCollection

	/// <summary>
	/// Theme names are plain strings, and every key is accepted.
	/// </summary>
	[XmlType("Themes")]
	internal sealed class MetroThemeCollection:MetroDictionaryBase<String,String,MetroTheme>
	{
		#region Properties

		protected override Object DefaultSupportValue
		{
			get
			{
				return String.Empty;
			}
		}

		public IEnumerable<MetroTheme> Themes
		{
			get
			{
				return Values;
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Creates a theme for a key that appears only in copies or based-ons, with this collection
		/// as its parent.
		/// </summary>
		protected override MetroTheme Merge(String key)
		{
			return MetroTheme.Merge(key,this);
		}

		internal override Boolean Supports(String key)
		{
			return true;
		}

		/// <summary>
		/// Keeps the first value and ignores the second, failing only when the first is null.
		/// </summary>
		protected override Boolean TryCombineSupport(Object value1,Object value2,[Out] out Object result)
		{
			result=value1;
			return result!=null;
		}

		protected override Boolean TryParseItemKey(String key,[Out] out String result)
		{
			return MetroTheme.TryParseKeyValue(key,out result);
		}

		protected override Boolean TryParseKey(String value,[Out] out String result)
		{
			return TryParseKeyValue(value,out result);
		}

		/// <summary>
		/// Accepts any non-null string unchanged as the support value.
		/// </summary>
		protected override Boolean TryParseSupport(String value,[Out] out Object result)
		{
			result=value;
			return result!=null;
		}
		#endregion

		#region Private Fields

		private const String LIVE="live";
		private const String STAGING="staging";
		private const String STANDARD="standard";
		private const String TABLET="tablet";
		private const String TABLET2="tablet2";
		private const String TESTING="testing";
		private const String UPGRADE="upgrade";
		/// <summary>
		/// Cached on first read of CurrentEnvironment and not recomputed afterwards.
		/// </summary>
		private static String _CurrentEnvironment;
		#endregion

		#region Internal Properties

		internal static String CurrentEnvironment
		{
			get
			{
				EnsureCurrentEnvironment();
				return _CurrentEnvironment;
			}
		}

		internal static String CurrentPlatform
		{
			get
			{
				// Recomputed on every read. For example, a tablet with a primary screen 800 wide
				// gives "tablet2", one 600 wide gives "tablet", and a non-tablet gives "standard".
				return AppConfig.IsTablet ? (Screen.PrimaryScreen.Bounds.Width>=720 ? TABLET2 : TABLET) : STANDARD;
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// A null or unrecognised configured value falls back to "testing". Matching ignores case,
		/// so a value such as "LIVE" is stored with its configured casing.
		/// </summary>
		private static void EnsureCurrentEnvironment()
		{
			if(_CurrentEnvironment==null)
			{
				String value=AppConfig.Environment;
				if(!IsEnvironmentSupported(value))
				{
					value=TESTING;
				}
				_CurrentEnvironment=value;
			}
		}

		private static Boolean IsEnvironmentSupported(String value)
		{
			return String.Equals(value,TESTING,StringComparison.OrdinalIgnoreCase)
				|| String.Equals(value,STAGING,StringComparison.OrdinalIgnoreCase)
				|| String.Equals(value,UPGRADE,StringComparison.OrdinalIgnoreCase)
				|| String.Equals(value,LIVE,StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Identity parse in which only null fails.
		/// </summary>
		internal static Boolean TryParseKeyValue(String value,[Out] out String result)
		{
			result=value;
			return result!=null;
		}
		#endregion
	}

	#endregion
}
