/*
 * Keeps per-type groups of lookup records in memory, built from XML or from item lists, and tracks
 * their newest modification time and their integer primary keys. LookupGroup stores the items,
 * takes its Key from the runtime type of the first item it is given, and lazily builds an id range
 * that Clear discards. IndependentLookupGroup also loads the same items into the
 * DataFrameworkCacheHelper cache for its Key and passes them on to each DependentLookupGroup in
 * LookupGroups.Default whose DependsOn holds it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;

using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;


namespace Vellalor.digiTICKET.Data.Client.DataUpdater
{
	public class LookupGroup : EnumerableBase<IDataFramework>, IDatabaseObject, IXmlConvertible
	{
		#region Fields

		private RangeCollection<int> _Ids = null;
		#endregion


		#region Properties

		public bool IsEmpty
		{
			get { return ItemCount == 0; }
		}



		private Type _Key;
		public Type Key
		{
			get { return _Key; }
			private set { _Key = value; }
		}



		/// <summary>
		/// An empty group reports DateTime.MinValue, so a server query for records newer than this
		/// returns every record of the type.
		/// </summary>
		public DateTime MostRecent
		{
			get { return IsEmpty ? DateTime.MinValue : this.Max<IDataFramework, DateTime>(x => x.ModifiedDate); }
		}



		public RangeCollection<int> Ids
		{
			get
			{
				// Built once from the current items and reused until Clear sets the field back to
				// null; each primary key must be an int.
				if (_Ids == null)
				{
					this._Ids = new RangeCollection<int>((from x in this select ((IDatabaseObject)x).PrimaryKeyValue).Cast<int>());
				}
				return _Ids;
			}
		}



		#region IDatabaseObject Members

		[DataFramework.Supporting.Attributes.Column, DataFramework.Supporting.Attributes.LocalIndex]
		public DateTime ModifiedDate
		{
			get { return this.Max<IDataFramework, DateTime>(x => x.ModifiedDate); }
		}



		/// <summary>
		/// The group is stored under its type name, so the key is read-only and setting it throws.
		/// </summary>
		object IDatabaseObject.PrimaryKeyValue { get { return Name; } set { throw new NotSupportedException(); } }


		[PrimaryKeyColumn]
		public string Name
		{
			get { return Key.Name; }
		}
		#endregion
		#endregion


		#region Constructors

		public LookupGroup()
			: base()
		{

		}



		public LookupGroup(Type key)
			: this()
		{
			Key = key;
		}
		#endregion


		#region IXmlConvertable Members

		void IXmlConvertible.WriteXml(XmlWriter writer)
		{
			writer.AddItem(null, this);
		}



		public void ReadXml(XmlReader reader)
		{
			SetItems(reader.ReadElementContentAsEnumerable<IDataFramework>());
		}
		#endregion


		#region Functions

		internal void RemoveIds(IEnumerable<int> idsToRemove)
		{
			var remove = idsToRemove.ToArray();
			// Keeps every item whose int primary key is not in the removal list, e.g. items 1,2,3
			// with removal 2 keep 1 and 3.
			var kept = (from x in this where !remove.Contains((int)((IDatabaseObject)x).PrimaryKeyValue) select x).ToArray();
			// SetItems only clears when it is given items, so an empty result must be cleared here
			// or the old items would stay.
			if (kept.Length == 0)
			{
				Clear();
			}
			SetItems(kept);
		}



		internal virtual void SetItems(IEnumerable<IDataFramework> items)
		{
			var itemArray = items.ToArray();
			// Only a non-empty list replaces the contents and resets Key; an empty list leaves the
			// group as it was.
			if (items.Any())
			{
				this.Clear();
				if (itemArray.Length > 0)
				{
					Key = itemArray[0].GetType();
				}
			}
			this.AddItems(itemArray);
		}



		internal virtual void Clear()
		{
			this.ClearItems();
			this._Ids = null;
		}
		#endregion
	}



	#region IndependentLookupGroup Class

	[XmlAlias("LookupGroup")]
	internal class IndependentLookupGroup : LookupGroup
	{
		#region Fields

		private DependentLookupGroup[] _Dependents = null;
		#endregion


		#region Properties

		private DependentLookupGroup[] Dependents
		{
			get
			{
				if (_Dependents == null)
				{
					// Found once, on first use, by scanning every group in LookupGroups.Default,
					// and then cached for later calls.
					_Dependents = (from x in LookupGroups.Default.OfType<DependentLookupGroup>() where x.DependsOn.Contains(this) select x).ToArray();
				}
				return _Dependents;
			}
		}
		#endregion


		#region Constructors

		public IndependentLookupGroup()
			: base()
		{

		}



		public IndependentLookupGroup(Type key)
			: base(key)
		{

		}
		#endregion


		#region Functions

		internal override void SetItems(IEnumerable<IDataFramework> items)
		{
			base.SetItems(items);

			// Loads the new items into the shared cache for this type and then into each dependent
			// group, keeping both in step with this group.
			DataFrameworkCacheHelper.GetCache(this.Key).Load(items);

			if (Dependents.Length > 0)
			{
				foreach (var item in Dependents)
				{
					item.ApplyDependentItems(items);
				}
			}
		}



		internal override void Clear()
		{
			// The cache is emptied only when the group holds items, so clearing an empty group
			// leaves the cache as it is.
			if (!IsEmpty)
			{
				base.Clear();

				var cache = DataFrameworkCacheHelper.GetCache(this.Key);
				cache.Clear();
			}
		}
		#endregion
	}
	#endregion
}
