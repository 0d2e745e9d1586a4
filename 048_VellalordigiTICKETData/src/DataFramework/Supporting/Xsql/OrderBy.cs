/*
 * Holds a list of sort items and turns them into one comma-separated string, ordered by each
 * item's sort index. The Add overloads build each item from a direction, an optional index, and
 * either a field or an owner type plus column name. Items added without an index get a default of
 * 255. Reading XML replaces the whole contents, and writing emits the items as one sequence.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
	/// <summary>
	/// OBE - order by expression.
	/// </summary>
	public sealed class OrderBy : CollectionBase<OrderByItem>, IStatement, IXmlConvertible
	{
		#region Fields

		/// <summary>
		/// Default index for items added without one. Because Value sorts ascending, these items
		/// come after any item with a smaller explicit index.
		/// </summary>
		private const int DEFAULT_SORT_INDEX = 255;
		private const string VALUE_FORMAT = "{0}";

		#endregion

		#region Properties

		public string Value
		{
			get
			{
				// LINQ OrderBy is a stable sort, so items with equal indexes keep their insertion
				// order. For example, items added with indexes 255, 1, 255 render as the index-1
				// item first, then the two 255 items in the order they were added. An empty
				// collection yields an empty string.
				return this.Count > 0
					? string.Format(CultureInfo.InvariantCulture,
						VALUE_FORMAT, string.Join(",", this.OrderBy(x => x.Index).Select(x => x.Value).ToArray()))
					: string.Empty;
			}
		}

		#endregion

		#region Constructors

		public OrderBy() { }


		public OrderBy(IEnumerable<OrderByItem> collection) : base(collection) { }

		#endregion

		#region Implementation of IXmlConvertible

		void IXmlConvertible.ReadXml(XmlReader reader)
		{
			reader.ReadXml(SetValueFromXml);
		}

		void IXmlConvertible.WriteXml(XmlWriter writer)
		{
			writer.AddItem(string.Empty, (IEnumerable<OrderByItem>)this);
		}

		#endregion

		#region Public methods

		public void Add(ListSortDirection direction, [NotNull] Field field)
		{
			if (field == null)
			{
				throw new ArgumentNullException("field");
			}
			Add(direction, DEFAULT_SORT_INDEX, field);
		}

		public void Add(ListSortDirection direction, int sortIndex, [NotNull] Field field)
		{
			if (field == null)
			{
				throw new ArgumentNullException("field");
			}
			Add(new OrderByItem(direction, sortIndex, field));
		}

		public void Add(ListSortDirection direction, [NotNull] Type ownerType, [NotNull] string columnName)
		{
			if (ownerType == null)
			{
				throw new ArgumentNullException("ownerType");
			}
			if (columnName == null)
			{
				throw new ArgumentNullException("columnName");
			}
			Add(direction, DEFAULT_SORT_INDEX, new Field(ownerType, columnName));
		}

		public void Add(ListSortDirection direction, int sortIndex, [NotNull] Type ownerType, [NotNull] string columnName)
		{
			if (ownerType == null)
			{
				throw new ArgumentNullException("ownerType");
			}
			if (columnName == null)
			{
				throw new ArgumentNullException("columnName");
			}
			Add(direction, sortIndex, new Field(ownerType, columnName));
		}

		#endregion

		#region Private methods

		private void SetValueFromXml(XmlReader reader)
		{
			// Cleared first so that reading XML replaces the existing items rather than appending
			// to them.
			this.Clear();
			this.AddRange(reader.ReadElementContentAsEnumerable<OrderByItem>());
		}

		#endregion
	}
}
