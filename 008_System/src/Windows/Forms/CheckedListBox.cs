/*
 * Presents a checked-list API on top of a ListView that is fixed to List view with checkboxes.
 * ObjectCollection keeps a dictionary from each ListViewItem to the caller's object, while the
 * ListView's own item list holds the order and the check marks. Item text comes from GetItemText,
 * which reads the DisplayMember property by reflection; changing DisplayMember rewrites the text
 * of every item. CheckedIndexCollection and CheckedItemCollection store nothing themselves. Every
 * access rescans all items for checked ones, so each call costs time proportional to the item
 * count. CheckState.Indeterminate is rejected with NotSupportedException wherever a state is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace System.Windows.Forms {
	public class CheckedListBox : ListView {
		private CheckedIndexCollection _CheckedIndices;
		private CheckedItemCollection _CheckedItems;
		private object _DataSource;
		/// <summary>
		/// Cached property used by GetItemText; it is cleared when DisplayMember changes and looked
		/// up again when an item's type does not match it.
		/// </summary>
		private PropertyInfo _DisplayMemberProperty;
		private string _DisplayMember;
		private ObjectCollection _Items;
		private bool _ThreeDCheckBoxes;
		private string _ValueMember;

		public CheckedListBox () {
			// Goes through the View property below, which accepts only View.List.
			View = System.Windows.Forms.View.List;
			CheckBoxes = true;
		}

		#region Public Events
		public new event EventHandler BackColorChanged;
		public new event EventHandler FontChanged;
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		public event EventHandler DataSourceChanged;
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		public event EventHandler DisplayMemberChanged;
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		public event EventHandler ValueMemberChanged;
		#endregion
		
		#region Public Properties
		public override Color BackColor {
			get { return base.BackColor; }
			set {
				if (base.BackColor != value) {
					base.BackColor = value;
					OnBackColorChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gives ObjectCollection access to the ListView's own items, which the Items property of
		/// this class hides.
		/// </summary>
		private ListViewItemCollection BaseItems {
			get { return base.Items; }
		}

		[Browsable(false)]
		public CheckedIndexCollection CheckedIndices {
			get {
				if (_CheckedIndices == null) {
					// Created once on first access and bound to Items; it reads check state live,
					// so it never needs rebuilding.
					_CheckedIndices = new CheckedIndexCollection (Items);
				}

				return _CheckedIndices;
			}
		}

		[Browsable(false)]
		public CheckedItemCollection CheckedItems {
			get {
				if (_CheckedItems == null) {
					_CheckedItems = new CheckedItemCollection (Items);
				}

				return _CheckedItems;
			}
		}

		[DefaultValue(false)]
		public bool CheckOnClick { get; set; }
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		public object DataSource {
			get { return _DataSource; }
			set {
				// The comparison is by reference. The value is only stored and announced; nothing
				// here loads items from it.
				if (_DataSource != value) {
					_DataSource = value;
					OnDataSourceChanged (EventArgs.Empty);
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		public string DisplayMember {
			get { return _DisplayMember; }
			set {
				if (_DisplayMember != value) {
					_DisplayMember = value;
					// The cache must be cleared before RefreshItems. GetItemText looks the
					// property up again only when the cache is null or the item's type does not
					// fit it, so items of the same type would otherwise keep the old member's
					// text.
					_DisplayMemberProperty = null;
					RefreshItems ();
					OnDisplayMemberChanged (EventArgs.Empty);
				}
			}
		}

		public override Font Font {
			get { return base.Font; }
			set {
				if (base.Font != value) {
					base.Font = value;
					OnFontChanged (EventArgs.Empty);
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public int ItemHeight { get; set; }
		public ObjectCollection Items {
			get {
				if (_Items == null) {
					_Items = new ObjectCollection (this);
				}

				return _Items;
			}
		}

		[DefaultValue(false)]
		public bool ThreeDCheckBoxes {
			get { return _ThreeDCheckBoxes; }
			set {
				// Only false is accepted; setting true throws before anything is stored.
				if (value) {
					throw new NotSupportedException ();
				}
				_ThreeDCheckBoxes = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		public string ValueMember {
			get { return _ValueMember; }
			set {
				if (_ValueMember != value) {
					_ValueMember = value;
					OnValueMemberChanged (EventArgs.Empty);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public new View View {
			get { return base.View; }
			set {
				// Any view other than List throws, so the checkbox list layout cannot be switched
				// off.
				if (value != System.Windows.Forms.View.List) {
					throw new NotSupportedException ();
				}

				base.View = value;
			}
		}
		#endregion

		#region Public Methods
		public CheckState GetItemCheckState (int index) {
			return Items.GetCheckState (index);
		}

		public bool GetItemChecked (int index) {
			return Items.GetChecked (index);
		}
		#endregion

		#region Protected Methods
		protected virtual void OnBackColorChanged (EventArgs e) {
			if (BackColorChanged != null) {
				BackColorChanged (this, e);
			}
		}
		protected virtual void OnDataSourceChanged (EventArgs e) {
			if (DataSourceChanged != null) {
				DataSourceChanged (this, e);
			}
		}
		protected virtual void OnDisplayMemberChanged (EventArgs e) {
			if (DisplayMemberChanged != null) {
				DisplayMemberChanged (this, e);
			}
		}
		protected virtual void OnFontChanged (EventArgs e) {
			if (FontChanged != null) {
				FontChanged (this, e);
			}
		}
		protected virtual void OnValueMemberChanged (EventArgs e) {
			if (ValueMemberChanged != null) {
				ValueMemberChanged (this, e);
			}
		}

		protected virtual void RefreshItems () {
			// Items creates its collection on demand, so this check never skips the loop; each
			// item's text is rebuilt from its object.
			if (Items != null) {
				for (int i = 0; i < Items.Count; i ++) {
					Items.RefreshItem (i);
				}
			}
		}
		#endregion

		#region Public Methods
		public void SetItemCheckState (int index, CheckState value) {
			Items.SetCheckState (index, value);
		}

		public void SetItemChecked (int index, bool value) {
			Items.SetChecked (index, value);
		}

		public string GetItemText (object item) {
			string value;
			if (item == null) {
				value = string.Empty;
			} else {
				// Null items become an empty string. Otherwise the cached property is reused while
				// the item is an instance of its declaring type; for any other item it is looked
				// up on the item's runtime type, or left null when DisplayMember is empty.
				if (_DisplayMemberProperty == null || !_DisplayMemberProperty.DeclaringType.IsInstanceOfType (item)) {
					_DisplayMemberProperty = string.IsNullOrEmpty (_DisplayMember) ? null : item.GetType ().GetProperty (_DisplayMember);
				}

				// Without a matching property, the item itself is formatted. With DisplayMember
				// "Name" and an object whose Name is "Ann", the text is "Ann"; for the integer 5,
				// no Name property exists, so the text is "5".
				value = string.Format ("{0}", _DisplayMemberProperty != null ? _DisplayMemberProperty.GetValue (item, null) : item);
			}

			return value;
		}
		#endregion

		#region Public Types
		public class ObjectCollection : IList, ICollection, IEnumerable
		{
			/// <summary>
			/// Maps each ListViewItem to the caller's object. Display order lives only in the
			/// ListView's items, so every add or remove must update both stores.
			/// </summary>
			private IDictionary<ListViewItem, object> _InternalDictionary;
			private readonly CheckedListBox _Owner;

			/// <summary>
			/// A new array is built on each access, in display order, so enumeration and CopyTo see
			/// a snapshot.
			/// </summary>
			private object[] Collection {
				get {
					int count = _Owner.BaseItems.Count;
					object[] collection = new object[count];

					for (int i = 0; i < count; i++) {
						ListViewItem item = _Owner.BaseItems [i];
						collection [i] = _InternalDictionary [item];
					}

					return collection;
				}
			}

			public ObjectCollection (CheckedListBox owner) {
				_Owner = owner;
				_InternalDictionary = new Dictionary<ListViewItem, object> ();
			}

			#region Public Methods
			public int Add (object obj) {
				if (obj == null) {
					throw new ArgumentNullException ("obj");
				}

				// Equality is tested with object.Equals against every stored object, so equal
				// duplicates are rejected with ArgumentException before anything is changed.
				if (Contains (obj)) {
					throw new ArgumentException ();
				}

				ListViewItem item = CreateListViewItem (obj);

				_InternalDictionary.Add (item, obj);
				_Owner.BaseItems.Add (item);

				// The index is found by searching for the item, not taken from the end of the
				// list.
				return _Owner.BaseItems.IndexOf (item);
			}

			public virtual void Clear () {
				// Both stores are emptied together, which keeps the dictionary and the ListView
				// items matched.
				_InternalDictionary.Clear ();
				_Owner.BaseItems.Clear ();
			}

			public bool Contains (object obj) {
				ListViewItem value;
				return TryGetListViewItem (obj, out value);
			}

			public int IndexOf (object obj) {
				ListViewItem value;
				if (TryGetListViewItem (obj, out value)) {
					return _Owner.BaseItems.IndexOf (value);
				}

				return -1;
			}

			/// <summary>
			/// Same null and duplicate checks as Add; the index range is checked only by the
			/// ListView's Insert, after the dictionary entry is added.
			/// </summary>
			public void Insert (int index, object obj) {
				if (obj == null) {
					throw new ArgumentNullException ("obj");
				}

				if (Contains (obj)) {
					throw new ArgumentException ();
				}

				ListViewItem item = CreateListViewItem (obj);

				_InternalDictionary.Add (item, obj);
				_Owner.BaseItems.Insert (index, item);
			}

			/// <summary>
			/// An object that is not present is ignored without an error.
			/// </summary>
			public void Remove (object obj) {
				ListViewItem value;
				if (TryGetListViewItem (obj, out value)) {
					_InternalDictionary.Remove (value);
					_Owner.BaseItems.Remove (value);
				}
			}

			public void RemoveAt (int index) {
				ListViewItem item = _Owner.BaseItems [index];
				_InternalDictionary.Remove (item);
				_Owner.BaseItems.RemoveAt (index);
			}
			#endregion

			#region Private Methods
			void ICollection.CopyTo (Array array, int index) {
				Collection.CopyTo (array, index);
			}

			public IEnumerator GetEnumerator () {
				return Collection.GetEnumerator ();
			}
			#endregion

			#region Public Properties
			public int Count {
				get { return _Owner.BaseItems.Count; }
			}
			
			public bool IsReadOnly {
				get { return false; }
			}

			public virtual object this[int index] {
				get {
					ListViewItem item = _Owner.BaseItems[index];
					return _InternalDictionary [item];
				}
				set {
					// The slot gets a new ListViewItem, which starts unchecked, and no duplicate
					// check is made for the new value.
					ListViewItem oldItem = _Owner.BaseItems[index];
					ListViewItem newItem = CreateListViewItem (value);

					_InternalDictionary.Remove (oldItem);
					_InternalDictionary.Add (newItem, value);

					_Owner.BaseItems[index] = newItem;

					RefreshItem (value, newItem);
				}
			}

			bool ICollection.IsSynchronized {
				get { return false; }
			}

			object ICollection.SyncRoot {
				get { return null; }
			}

			bool IList.IsFixedSize {
				get { return false; }
			}
			#endregion

			#region Private Methods
			private bool TryGetListViewItem (object key, out ListViewItem value) {
				// When no entry matches, FirstOrDefault yields a default pair whose Key is null,
				// which is the not-found signal; the search is linear.
				value = _InternalDictionary
					.FirstOrDefault (x => object.Equals(x.Value, key))
					.Key;

				return value != null;
			}

			internal void RefreshItem (int index) {
				ListViewItem item = _Owner.BaseItems [index];
				object obj = _InternalDictionary [item];
				RefreshItem (obj, item);
			}

			internal void RefreshItem (object obj, ListViewItem item) {
				item.Text = _Owner.GetItemText (obj);
			}

			private ListViewItem CreateListViewItem (object value) {
				return new ListViewItem (_Owner.GetItemText (value));
			}

			internal CheckState GetCheckState (int index) {
				return Convert (_Owner.BaseItems [index].Checked );
			}

			/// <summary>
			/// Indeterminate throws in Convert before the item is touched; Checked is assigned only
			/// when it differs.
			/// </summary>
			internal void SetCheckState (int index, CheckState value) {
				bool newValue = Convert (value);
				ListViewItem item = _Owner.BaseItems [index];
				if (item.Checked != newValue) {
					item.Checked = newValue;
				}
			}

			internal bool GetChecked (int index) {
				return _Owner.BaseItems [index].Checked;
			}

			internal void SetChecked (int index, bool value) {
				ListViewItem item = _Owner.BaseItems [index];
				if (item.Checked != value) {
					item.Checked = value;
				}
			}
			#endregion

			#region Public Methods
			public int Add (object item, bool isChecked) {
				// If Add throws, for example on a duplicate, nothing is checked.
				int index = Add (item);
				SetChecked (index, isChecked);
				return index;
			}

			public int Add (object item, CheckState check) {
				int index = Add (item);
				SetCheckState (index, check);
				return index;
			}
			#endregion

			#region Private Methods
			private static bool Convert (CheckState value) {
				// A ListViewItem holds only a boolean check, so the third state cannot be
				// represented.
				if (value == CheckState.Indeterminate) {
					throw new NotSupportedException ();
				}

				return value == CheckState.Checked;
			}

			private static CheckState Convert (bool value) {
				return value ? CheckState.Checked : CheckState.Unchecked;
			}
			#endregion
		}

		public class CheckedIndexCollection : IList, ICollection, IEnumerable
		{
			readonly CheckedListBox.ObjectCollection _Owner;

			[Browsable(false)]
			public int this [int index] {
				get { return (int)CheckedIndexes [index]; }
			}

			/// <summary>
			/// Rebuilt on every access as boxed item indices. Example: four items with 1 and 3
			/// checked give [1, 3], so this[1] returns 3.
			/// </summary>
			private IList CheckedIndexes {
				get {
					List<object> list = new List<object> ();

					for (int i = 0; i < _Owner.Count; i++) {
						if (_Owner.GetChecked (i)) {
							list.Add (i);
						}
					}

					return list;
				}
			}

			public CheckedIndexCollection (ObjectCollection owner) {
				_Owner = owner;
			}

			#region Private Methods
			int IList.Add (object value) {
				// The value is an item index. The item is checked, and its position within the
				// checked list is returned.
				int index = (int)value;
				_Owner.SetChecked (index, true);
				return IndexOf (index);
			}

			void IList.Clear () {
				// This iterates a freshly built list, so unchecking items during the loop does not
				// disturb the enumeration.
				foreach (int index in CheckedIndexes) {
					_Owner.SetChecked (index, false);
				}
			}

			void IList.Insert (int index, object value) {
				throw new NotSupportedException ();
			}

			/// <summary>
			/// The value is an item index, whereas RemoveAt below takes a position in the checked
			/// list.
			/// </summary>
			void IList.Remove (object value) {
				int index = (int)value;
				_Owner.SetChecked (index, false);
			}

			void IList.RemoveAt (int index) {
				// With checked indices [1, 3], RemoveAt(1) unchecks item 3.
				int actualIndex = (int)CheckedIndexes [index];
				_Owner.SetChecked (actualIndex, false);
			}

			bool IList.Contains (object index) {
				return CheckedIndexes.Contains (index);
			}

			public void CopyTo (Array dest, int index) {
				CheckedIndexes.CopyTo (dest, index);
			}

			public IEnumerator GetEnumerator () {
				return CheckedIndexes.GetEnumerator ();
			}

			int IList.IndexOf (object index) {
				return CheckedIndexes.IndexOf (index);
			}
			#endregion

			#region Public Properties
			public int Count {
				get { return ((ICollection)CheckedIndexes).Count; }
			}
			
			object ICollection.SyncRoot {
				get { return this; }
			}
			
			bool ICollection.IsSynchronized {
				get { return false; }
			}

			bool IList.IsFixedSize {
				get { return false; }
			}
			
			public bool IsReadOnly {
				get { return false; }
			}

			object IList.this[int index] {
				get { return CheckedIndexes[index]; }
				set { throw new NotSupportedException (); }
			}

			public bool Contains (int index) {
				return CheckedIndexes.Contains (index);
			}

			public int IndexOf (int index) {
				return CheckedIndexes.IndexOf (index);
			}
			#endregion
		}

		public class CheckedItemCollection : IList, ICollection, IEnumerable
		{
			readonly CheckedListBox.ObjectCollection _Owner;

			/// <summary>
			/// Rebuilt on each access from the caller's objects of the checked items, in display
			/// order.
			/// </summary>
			private IList CheckedItems {
				get {
					var col = new List<object> ();

					for (var i = 0; i < _Owner.Count; i++) {
						if (_Owner.GetChecked (i)) {
							col.Add (_Owner [i]);
						}
					}

					return col;
				}
			}

			public CheckedItemCollection (ObjectCollection owner) {
				this._Owner = owner;
			}
			
			public bool Contains (object item) {
				return CheckedItems.Contains (item);
			}

			public int IndexOf (object item) {
				return CheckedItems.IndexOf (item);
			}

			int IList.Add (object value) {
				if (value == null) {
					throw new ArgumentNullException ("value");
				}

				// The object must already be in Items; an object that is not there throws instead
				// of being added.
				int index = _Owner.IndexOf (value);

				if (index == -1) {
					throw new ArgumentException ("Value not in list", "value");
				}

				_Owner.SetChecked (index, true);

				return IndexOf (value);
			}

			void IList.Clear () {
				// Enumerating this walks a snapshot list, so each uncheck is safe during the loop.
				foreach (object item in this) {
					int index = _Owner.IndexOf (item);
					_Owner.SetChecked (index, false);
				}
			}

			void IList.Insert (int index, object value) {
				throw new NotSupportedException ();
			}

			void IList.Remove (object value) {
				if (value == null) {
					throw new ArgumentNullException ("value");
				}

				int index = _Owner.IndexOf (value);

				if (index == -1) {
					throw new ArgumentException ("Value not in list", "value");
				}

				_Owner.SetChecked (index, false);
			}

			void IList.RemoveAt (int index) {
				// Any other out-of-range position fails in the indexer of the checked list.
				if (index == -1) {
					throw new ArgumentException ("Invalid Index", "index");
				}

				// Turns a position in the checked list into an item index before unchecking.
				int actualIndex = _Owner.IndexOf (CheckedItems [index]);
				_Owner.SetChecked (actualIndex, false);
			}

			public void CopyTo (Array dest, int index) {
				CheckedItems.CopyTo (dest, index);
			}

			public IEnumerator GetEnumerator () {
				return CheckedItems.GetEnumerator ();
			}

			public int Count {
				get { return CheckedItems.Count; }
			}

			[Browsable(false)]
			public object this[int index] {
				get { return CheckedItems[index]; }
				set { throw new NotSupportedException (); }
			}

			object ICollection.SyncRoot {
				get { return this; }
			}

			bool ICollection.IsSynchronized {
				get { return false; }
			}

			bool IList.IsFixedSize {
				get { return false; }
			}

			public bool IsReadOnly {
				get { return false; }
			}
		}
		#endregion
	}
}
