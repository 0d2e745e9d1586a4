/*
 * Presents an owner's ExternalId string as a list of strings, using '|' as the separator unless
 * another is given. Every operation reads the string, splits it, changes the array and joins it
 * back. No list is cached, and Count is recomputed on each call. The owner is held weakly; once it
 * is gone, reads give an empty list and writes are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting {
	public class ExternalIdCollection : IList<string> {
		private string Value {
			get {
				IExternalMapping owner;
				if( _WeakOwner.TryGetValue( out owner ) ) {
					// Trailing separators are stripped, so "A|B|" reads as two entries, not three.
					return ( owner.ExternalId ?? string.Empty ).TrimEnd( _Separator );
				}
				else {
					return string.Empty;
				}
			}

			set {
				IExternalMapping owner;
				if( _WeakOwner.TryGetValue( out owner ) ) {
					owner.ExternalId = value;
				}
			}
		}

		private string[] ValueArray {
			get {
				var value = Value;
				// An empty string must give zero entries, because Split would return one empty
				// entry.
				return ( string.IsNullOrEmpty( value ) ? new string[0] : value.Split( _Separator ) );
			}

			set {
				// Trimming on write drops empty entries at the end, so blanking the last item
				// shortens the list.
				Value = string.Join( _Separator.ToString(), value ?? new string[0] ).TrimEnd( _Separator );
			}
		}

		private char _Separator;
		private WeakValue<IExternalMapping> _WeakOwner;

		public ExternalIdCollection( [NotNull] IExternalMapping owner, char separator ) {
			if( owner == null ) {
				throw new ArgumentNullException( "owner" );
			}

			_WeakOwner = new WeakValue<IExternalMapping>( owner );
			_Separator = separator;
		}

		public ExternalIdCollection( [NotNull] IExternalMapping owner ) : this( owner, '|' ) {
		}

		#region IList<string> Members

		public int Count {
			get {
				return ValueArray.Length;
			}
		}

		bool ICollection<string>.IsReadOnly {
			get {
				return false;
			}
		}

		public void Add( string item ) {
			if( item == null ) {
				throw new ArgumentNullException( "item" );
			}

			if( item == string.Empty ) {
				throw new Utilities.Exceptions.ArgumentEmptyException( "item" );
			}

			var oldValue = Value;

			// The separator is added only when a value already exists, so adding "A" and then "B"
			// gives "A|B".
			Value = ( string.IsNullOrEmpty( oldValue ) ? item : string.Format( "{0}{1}{2}", oldValue, _Separator, item ) );
		}

		public void Clear() {
			Value = string.Empty;
		}

		public bool Contains( string item ) {
			return IndexOf( item ) > -1;
		}

		public void CopyTo( string[] array, int arrayIndex ) {
			ValueArray.CopyTo( array, arrayIndex );
		}

		/// <summary>
		/// Remove blanks the slot instead of shifting the others. Removing "A" from "A|B" gives
		/// "|B" with Count 2, while removing "B" gives "A" with Count 1 after trimming.
		/// </summary>
		public bool Remove( string item ) {
			var valueArray = ValueArray;
			var index = valueArray.IndexOf( item );

			if( index > -1 ) {
				valueArray[index] = string.Empty;

				ValueArray = valueArray;
			}

			return ( index > -1 );
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public IEnumerator<string> GetEnumerator() {
			return ( ( IEnumerable<string> )ValueArray ).GetEnumerator();
		}

		public string this[int index] {
			get {
				if( index < 0 ) {
					throw new ArgumentOutOfRangeException( "index" );
				}

				var valueArray = ValueArray;

				// Indexes past the end read as empty rather than throwing.
				return ( index < valueArray.Length ? valueArray[index] : string.Empty );
			}

			set {
				if( index < 0 ) {
					throw new ArgumentOutOfRangeException( "index" );
				}

				var lst = ValueArray.ToList();

				// Writing past the end pads with empty entries; setting index 2 on "A" gives
				// "A||X".
				while( index >= lst.Count ) {
					lst.Add( string.Empty );
				}

				lst[index] = value;

				ValueArray = lst.ToArray();
			}
		}

		public int IndexOf( string item ) {
			return ValueArray.IndexOf( item );
		}

		public void Insert( int index, string item ) {
			if( index < -1 ) {
				throw new ArgumentOutOfRangeException( "index" );
			}

			var lst = ValueArray.ToList();

			// Insert pads up to the index and then inserts; Insert(3, "X") on "A" gives "A|||X".
			while( index > lst.Count ) {
				lst.Add( string.Empty );
			}

			lst.Insert( index, item );

			ValueArray = lst.ToArray();
		}

		public void RemoveAt( int index ) {
			if( index < 0 ) {
				throw new ArgumentOutOfRangeException( "index" );
			}

			var valueArray = ValueArray;

			// As with Remove, the slot is left empty unless it is the last one. Indexes past the
			// end are ignored.
			if( index < valueArray.Length ) {
				valueArray[index] = string.Empty;

				ValueArray = valueArray;
			}
		}

		#endregion
	}
}
