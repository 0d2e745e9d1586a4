/*
 * Keeps a case-insensitive map from input names to values and copies values between it, the live
 * inputs and a source object. Only inputs from SnapshotInputs and their descendants that exist,
 * use the Value flag and have a binding take part. That set is recomputed on every lookup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Modules
{
	public abstract class DataSnapshot :
		IReadOnlyDictionary<string, object>
	{
		#region Instance Fields

		/// <summary>
		/// Entries can outlive the inputs that made them valid. TryGetValue and the indexer hide
		/// such keys, but Count, Keys, Values, ContainsKey and enumeration still show them.
		/// </summary>
		private Dictionary<string, object> _Snapshot;

		#endregion

		#region Instance Methods

		IEnumerator IEnumerable.GetEnumerator()
			{ return GetEnumerator(); }

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
			{ return _Snapshot.GetEnumerator(); }

		#endregion

		#region Abstract Properties

		public abstract bool IsReadOnly
			{ get; }

		protected abstract IEnumerable<IInputInfo> SnapshotInputs
			{ get; }

		protected IEnumerable<IInputInfo> SnapshotInputsWithValues
			{ get { return SnapshotInputs.GetDescendantsAndSelf().Where(x => x.Exists && (x.Input.Utilization & InputElements.InputElementUtilization.Value) != 0 && x.Input.Binding != null); } }

		#endregion

		#region Constructors

		protected DataSnapshot()
			{ _Snapshot = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase); }

		#endregion

		#region IReadOnlyDictionary<string, object> Members

		public int Count
			{ get { return _Snapshot.Count; } }

		public IEnumerable<string> Keys
			{ get { return _Snapshot.Keys; } }

		public IEnumerable<object> Values
			{ get { return _Snapshot.Values; } }

		public object this[string key]
		{
			get
			{
				object value;
				// A missing key, or a key with no matching valued input, reads as null instead of
				// throwing.
				return TryGetValue(key, out value) ? value : null;
			}
			set
			{
				if (IsReadOnly)
					{ throw new System.InvalidOperationException("Cannot edit"); }
				// Assigning null removes the key without the validity check. A non-null value goes
				// through SetSnapshotValue, which throws for unknown names.
				if (value != null)
				{
					Utilities.DebugX.WriteLine("{0}[{1}] = {2}", GetType().Name, key, value);
					SetSnapshotValue(key, value);
				}
				else
					{ _Snapshot.Remove(key); }
			}
		}

		public bool ContainsKey(string key)
			{ return _Snapshot.ContainsKey(key); }

		public bool TryGetValue(string key, out object value)
		{
			value = null;
			return IsValidSnapshotInput(key) &&
				_Snapshot.TryGetValue(key, out value);
		}

		#endregion

		#region Instance Methods

		private bool IsValidSnapshotInput(string key)
			{ return SnapshotInputsWithValues.Any(x => string.Equals(x.Name, key, System.StringComparison.OrdinalIgnoreCase)); }

		private void SetSnapshotValue(string key, object value)
		{
			if (!IsValidSnapshotInput(key))
				{ throw new System.InvalidOperationException(); }
			Utilities.DebugX.WriteLine("{0}[{1}] = {2}", GetType().Name, key, value);
			_Snapshot[key] = value;
		}

		public virtual void UpdateInputsFromSnapshot()
		{
			foreach (var input1 in SnapshotInputsWithValues)
			{
				object value;
				// Inputs with no snapshot entry are cleared, so afterwards the inputs match the
				// snapshot.
				if (TryGetValue(input1.Name, out value))
					{ input1.ForceSetValue(value); }
				else
					{ input1.ClearValue(); }
			}
		}

		public virtual void UpdateSnapshotFromInputs()
		{
			// The map is rebuilt from scratch, and hidden inputs are left out.
			_Snapshot.Clear();
			SnapshotInputsWithValues
				.Where(x => x.IsActuallyVisible())
				.ForEach(x => _Snapshot[x.Name] = x.Value);
		}

		public virtual void UpdateSnapshotFromSource(object source)
		{
			_Snapshot.Clear();
			// Only inputs that were locked are collected, so PreventExternalChanges later relocks
			// exactly those. The array fixes that set for both calls.
			var inputs = SnapshotInputsWithValues
				.Select(x => x.Input)
				.Where(x => !x.ExternalChangesAllowed)
				.ToArray();
			inputs.ForEach(x => x.AllowExternalChanges());
			foreach (var input in SnapshotInputsWithValues)
			{
				var name = input.Name;
				object value;
				// An input the source has no value for keeps its current value and gets no entry.
				if (input.TryGetValue(source, out value))
				{
					_Snapshot[name] = value;
					input.ForceSetValue(value);
				}
			}
			inputs.ForEach(x => x.PreventExternalChanges());
		}

		public virtual void UpdateSourceFromSnapshot(object source)
		{
			foreach (var input in SnapshotInputsWithValues)
			{
				var name = input.Name;
				object value;
				// A missing entry is written to the source as null. The first failed write throws
				// and leaves earlier writes in place.
				object data = _Snapshot.TryGetValue(name, out value) ? value : null;
				if (!input.TrySetValue(source, data))
					{ throw new System.InvalidOperationException(); }
			}
		}

		#endregion
	}
}
