/*
 * Gives a fixed-length, indexed view of Xsql values without storing them. Every read and write
 * goes through the get and set delegates supplied by the owner, so the owner's storage is the only
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
	internal class MultiValue : IMultiValue
	{
		private readonly Func<int, IXsqlValue> _GetValueDelegate;
		private readonly Action<int, IXsqlValue> _SetValueDelegte;

		public MultiValue(Int32 length, [NotNull] Func<int, IXsqlValue> getValueDelegate, [NotNull] Action<int, IXsqlValue> setValueDelegte)
		{
			if (getValueDelegate == null)
			{
				throw new ArgumentNullException("getValueDelegate");
			}
			if (setValueDelegte == null)
			{
				throw new ArgumentNullException("setValueDelegte");
			}

			// Length is not validated. Zero or a negative value makes enumeration yield nothing.
			Length = length;
			_GetValueDelegate = getValueDelegate;
			_SetValueDelegte = setValueDelegte;
		}

		public IEnumerator<IXsqlValue> GetEnumerator()
		{
			// Enumeration first copies every value into a list, so sets made during iteration do
			// not change what the enumerator returns.
			List<IXsqlValue> list = new List<IXsqlValue>();

			for (Int32 index = 0; index < Length; index++)
			{
				list.Add(this[index]);
			}

			return list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IXsqlValue this[Int32 index]
		{
			get
			{
				return _GetValueDelegate(index);
			}
			set
			{
				// Index range is not checked here; that is left to the set delegate.
				_SetValueDelegte(index, value);
			}
		}

		public Int32 Length
		{
			get;
			private set;
		}
	}
}
