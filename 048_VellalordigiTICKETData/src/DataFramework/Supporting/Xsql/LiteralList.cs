/*
 * Builds a list of distinct literals that renders as one comma-joined SQL value fragment, with an
 * alias if one is set, and reads and writes itself as XML content. The same file also has
 * primary-key equality comparers for database objects. The non-generic comparer accepts any object
 * whose type implements IDatabaseObject. The generic one is bound to T. Both delegate key
 * comparison to Table.GetPrimaryKeyComparer or to a default comparer for the key type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
	public sealed class LiteralList : ListBase<Literal>, IXsqlValue, IXsqlObject, IXmlConvertible
	{
		#region Private Constants
		/// <summary>
		/// For literals "1" and "2" with alias "X", this gives "1,2 AS X".
		/// </summary>
		private const string VALUE_ALIAS_FORMAT = "{0} AS {1}";
		private const string VALUE_FORMAT = "{0}";
		#endregion

		#region Private Fields
		private String _Alias;
		#endregion


		#region Constructors
		public LiteralList()
			: base()
		{
		}

		/// <summary>
		/// Duplicates are dropped using Literal's own equality.
		/// </summary>
		public LiteralList([NotNull] IEnumerable<Literal> collection)
			: base(collection.Distinct())
		{
		}

		/// <summary>
		/// Raw values are deduplicated before they are wrapped, so equality here is that of the raw
		/// objects.
		/// </summary>
		public LiteralList([NotNull] IEnumerable valueCollection)
			: base(valueCollection.Cast<Object>().Distinct().Select(x => new Literal(x)).ToArray())
		{
		}
		#endregion


		#region Interface:IXmlConvertible
		void IXmlConvertible.ReadXml(XmlReader reader)
		{
			// Clearing first makes reading replace the contents instead of appending to them.
			Clear();

			IEnumerable<Literal> items = reader.ReadElementContentAsEnumerable<Literal>();

			// A null result leaves the list empty.
			if (items != null)
			{
				this.AddRange(items);
			}
		}

		void IXmlConvertible.WriteXml(XmlWriter writer)
		{
			writer.AddItem(null, (IEnumerable<Literal>)this);
		}
		#endregion


		#region Private Methods
		private String GetFormat()
		{
			// A null or empty alias selects the plain format, so the alias argument is ignored.
			return String.IsNullOrEmpty(Alias) ? LiteralList.VALUE_FORMAT : LiteralList.VALUE_ALIAS_FORMAT;
		}
		#endregion

		#region Public Properties
		public String Value
		{
			get
			{
				// Values are joined with a bare comma. An empty list with no alias yields an empty
				// string.
				return String.Format(CultureInfo.InvariantCulture, GetFormat(), new object[] { String.Join(",", this.Select(x => x.Value).ToArray()), Alias });
			}
		}

		public String Alias
		{
			get
			{
				return _Alias;
			}
			set
			{
				_Alias = value;
			}
		}
		#endregion
	}
}

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
	public class PrimaryKeyComparer : IEqualityComparer
	{
		private readonly Platform _Platform;
		private IEqualityComparer _KeyComparer;

		/// <summary>
		/// objectType must implement IDatabaseObject, or an ArgumentException is thrown.
		/// </summary>
		public PrimaryKeyComparer([NotNull] Type objectType, Platform platform)
		{
			if (objectType == null)
			{
				throw new ArgumentNullException("objectType");
			}
			if (!typeof(IDatabaseObject).IsAssignableFrom(objectType))
			{
				throw new ArgumentException("Type must be assignable to database object", "objectType");
			}

			_Platform = platform;
			_KeyComparer = Table.GetPrimaryKeyComparer(objectType, platform);
		}


		Boolean IEqualityComparer.Equals(Object x, Object y)
		{
			IDatabaseObject dx;
			IDatabaseObject dy;

			// If either argument is null or not an IDatabaseObject, the result is false, even when
			// both are null.
			if (((dx = x as IDatabaseObject) != null) && ((dy = y as IDatabaseObject) != null))
			{
				return _KeyComparer.Equals(dx.GetPrimaryKeyValue(_Platform), dy.GetPrimaryKeyValue(_Platform));
			}

			return false;
		}

		public Int32 GetHashCode([NotNull] Object obj)
		{
			IDatabaseObject dobj = obj as IDatabaseObject;

			// A non-null object that is not an IDatabaseObject also raises ArgumentNullException
			// here.
			if (dobj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return _KeyComparer.GetHashCode(dobj.GetPrimaryKeyValue(_Platform));
		}


		/// <summary>
		/// Returns a comparer for raw key values, not for the objects that carry them.
		/// </summary>
		public static IEqualityComparer CreatePrimaryKeyValueComparer([NotNull] Type objectType, Platform platform)
		{
			if (objectType == null)
			{
				throw new ArgumentNullException("objectType");
			}

			return Table.GetPrimaryKeyComparer(objectType, platform);
		}
	}

	public class PrimaryKeyComparer<T> : IEqualityComparer<T> where T : IDataFramework
	{
		private readonly IEqualityComparer _KeyComparer;
		private readonly Platform _Platform;

		/// <summary>
		/// The shared instance compares keys with the default equality comparer for T's primary key
		/// type, using the default Platform.
		/// </summary>
		private static PrimaryKeyComparer<T> _Default = new PrimaryKeyComparer<T>(EqualityComparer.GetDefault(Table<T>.PrimaryKeyType), default(Platform));
		/// <summary>
		/// Compares bare key values for T under the default Platform.
		/// </summary>
		private static IEqualityComparer _PrimaryKeyValueComparer = Table.GetPrimaryKeyComparer(typeof(T), default(Platform));

		private PrimaryKeyComparer([NotNull] IEqualityComparer keyComparer, Platform platform)
		{
			if (keyComparer == null)
			{
				throw new ArgumentNullException("keyComparer");
			}

			_KeyComparer = keyComparer;
			_Platform = platform;
		}


		Boolean IEqualityComparer<T>.Equals(T x, T y)
		{
			// Arguments equal to default(T) never compare equal, even to each other.
			if ((!Object.Equals(x, default(T))) && (!Object.Equals(y, default(T))))
			{
				return _KeyComparer.Equals(x.GetPrimaryKeyValue(_Platform), y.GetPrimaryKeyValue(_Platform));
			}

			return false;
		}

		Int32 IEqualityComparer<T>.GetHashCode(T obj)
		{
			if (Object.Equals(obj, default(T)))
			{
				throw new ArgumentNullException("obj");
			}

			return _KeyComparer.GetHashCode(obj.GetPrimaryKeyValue());
		}


		public static IEqualityComparer<T> Default
		{
			get
			{
				return _Default;
			}
		}

		public static IEqualityComparer PrimaryKeyValueComparer
		{
			get
			{
				return _PrimaryKeyValueComparer;
			}
		}
	}
}
