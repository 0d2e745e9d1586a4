#region Using Clauses

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
	/// <summary>
	/// Column property for DataFrameworkObjects that contain collections.
	/// </summary>
	internal class DataFrameworkCollectionColumnProperty : ColumnProperty
	{
		public override ColumnPropertyType ColumnPropertyType
		{ get { return ColumnPropertyType.DataFrameworkCollection; } }

		private readonly MethodInfo _AddMethodInfo;
		private readonly MethodInfo _ClearMethodInfo;

		/// <summary>
		/// Gets a value indicating whether filtering should be suppressed.
		/// </summary>
		/// <value><c>true</c> to suppress filtering; <c>false</c> to allow filtering.</value>
		public bool SuppressFiltering { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="DataFrameworkCollectionColumnProperty"/> class.
		/// </summary>
		/// <param name="ordinal">The ordinal position of this property.</param>
		/// <param name="property">The PropertyInfo object that this object will be responsible for.</param>
		/// <param name="column">The ColumnAttribute object that accompanies this property.</param>
		/// <param name="itemType">Type of the items contained within the collection.</param>
		public DataFrameworkCollectionColumnProperty(
			int ordinal, [NotNull] PropertyInfo property, [NotNull] ColumnAttribute column, [NotNull] Type itemType)
			: base(ordinal, property, column)
		{
			if (itemType == null)
			{
				throw new ArgumentNullException("itemType");
			}

			// Clear and Add are found once on ICollection<itemType>, so SetValue works on any
			// collection implementing it, even explicitly.
			var type = typeof(ICollection<>).MakeGenericType(itemType);
			_ClearMethodInfo = type.GetMethods("Clear", true).First();
			_AddMethodInfo = type.GetMethods("Add", new[] { itemType }, true).First();
			this.SuppressFiltering = column.SuppressFiltering;
		}

		/// <summary>
		/// Add the specified item to the specified collection.
		/// </summary>
		/// <param name="collection"></param>
		/// <param name="item"></param>
		private void Add(object collection, object item)
		{
			_AddMethodInfo.Invoke(collection, new[] { item });
		}

		/// <summary>
		/// Clears the specified collection.
		/// </summary>
		/// <param name="collection"></param>
		private void Clear(object collection)
		{
			_ClearMethodInfo.Invoke(collection, new object[] { });
		}

		/// <summary>
		/// Sets the property value of the specified DataFrameworkObject.
		/// </summary>
		/// <param name="owner">The DataFrameworkObject object.</param>
		/// <param name="value">The value.</param>
		public override void SetValue(object owner, object value)
		{
			// The owner's existing collection is reused and refilled, never replaced, so it keeps
			// its instance.
			var collection = GetValue(owner);
			// Items are copied before the Clear, so a value that is the owner's own collection keeps
			// them.
			var enumerable = value is IEnumerable ? ((IEnumerable)value).Cast<object>().ToList() : null;
			Clear(collection);
			// A null or non-enumerable value leaves the collection empty.
			if (enumerable != null)
			{
				foreach (var item in enumerable)
				{
					// Items are added one by one through reflection; an item of the wrong type
					// makes Invoke throw.
					Add(collection, item);
				}
			}
		}
	}
}
