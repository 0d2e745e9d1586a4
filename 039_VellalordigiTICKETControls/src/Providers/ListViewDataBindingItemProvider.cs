/*
 * Builds a ListViewItem for a data object from a sequence of data bindings. Each binding in turn
 * is pointed at the object and its value is formatted to text. The first binding's text becomes
 * the item text and each later one becomes a subitem. The generic subclass narrows the input to T
 * and routes every entry point through one virtual overload taking T.
 */
using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Providers;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Providers
{
	public class ListViewDataBindingItemProvider : IAssociatedItemProvider<ListViewItem>
	{
		private IEnumerable<IDataBinding> _DataBindings;

		public IEnumerable<IDataBinding> DataBindings
		{
			get
			{
				return _DataBindings;
			}
			set
			{
				// Sequences with equal elements count as unchanged, so OnDataBindingsChanged fires
				// only on a real change and receives the old and new sequences.
				if (!EnumerableComparer<IDataBinding>.IsEqual(_DataBindings, value))
				{
					var originalValue = _DataBindings;

					_DataBindings = value;

					OnDataBindingsChanged(originalValue, value);
				}
			}
		}

		public ListViewDataBindingItemProvider()
		{
		}

		public ListViewDataBindingItemProvider(IEnumerable<IDataBinding> dataBindings)
		{
			// Copied into an array so later changes to the caller's sequence do not alter the
			// columns; a null sequence throws ArgumentNullException.
			_DataBindings = dataBindings.ToArray();
		}

		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			if (TryGetItem(value, out var itemResult))
			{
				result = itemResult;

				return true;
			}
			else
			{
				result = null;

				return false;
			}
		}

		bool IAssociatedItemProvider<ListViewItem>.TryGetItem(object value, out ListViewItem result)
		{
			return TryGetItem(value, out result);
		}

		/// <summary>
		/// A DateTime uses the pattern "M/dd/yyyy HH:mm", where "/" and ":" become the current
		/// culture's separators. True becomes "X", while false and null both give null cell text.
		/// </summary>
		protected virtual string FormatValue(object value)
		{
			if (value == null)
			{
				return null;
			}
			else if (value is DateTime dateTimeValue)
			{
				return
					dateTimeValue
					.ToString("M/dd/yyyy HH:mm", CultureInfo.CurrentCulture);
			}
            else if (value is bool boolValue)
            {
                return
                   boolValue ? "X" : null;
            }
            else
				return value.ToString();
		}

		private string GetColumnText(object bindingSource, IDataBinding binding)
		{
			if (bindingSource == null)
			{
				throw new ArgumentNullException(nameof(bindingSource));
			}

			object columnValue = null;

			if (binding != null)
			{
				// The same binding object serves every row. Its Source is overwritten before each
				// read, so its Value reflects this row only until the next call sets another
				// source.
				binding.Source = bindingSource;
				columnValue = binding.Value;

			}

			return FormatValue(columnValue);
		}

		/// <summary>
		/// Uses the same column layout as TryGetItem but adds subitems as plain strings. Returns
		/// null when DataBindings is empty.
		/// </summary>
		protected virtual ListViewItem GetItem(object value)
		{
			if (Object.Equals(value, null))
			{
				throw new ArgumentNullException(nameof(value));
			}

			ListViewItem result = null;

			foreach (var binding in DataBindings)
			{
				var columnText = GetColumnText(value, binding);

				if (result == null)
				{
					result = ComponentProvider.Default.CreateComponent<ListViewItem>();

					result.Text = columnText;
				}
				else
				{
					result.SubItems.Add(columnText);
				}
			}

			return result;
		}

		protected virtual void OnDataBindingsChanged(IEnumerable<IDataBinding> oldValue, IEnumerable<IDataBinding> newValue)
		{
		}

		/// <summary>
		/// With no bindings the result stays null and false is returned. A null value makes
		/// GetColumnText throw ArgumentNullException, and DataBindings must be set before calling.
		/// </summary>
		protected virtual bool TryGetItem(object value, out ListViewItem result)
		{
			result = null;

			foreach (var binding in this.DataBindings)
			{
				var columnText = this.GetColumnText(value, binding);

				if (result == null)
				{
					result = ComponentProvider.Default.CreateComponent<ListViewItem>();

					result.Text = columnText;
				}
				else
				{
					var subItem = ComponentProvider.Default.CreateComponent<ListViewItem.ListViewSubItem>();

					subItem.Text = columnText;

					result.SubItems.Add(subItem);
				}
			}

			return result != null;
		}
	}

	public class ListViewDataBindingItemProvider<T>
		: ListViewDataBindingItemProvider,
		IAssociatedItemProvider<T, ListViewItem>
	{
		public ListViewDataBindingItemProvider()
			: base()
		{
		}

		public ListViewDataBindingItemProvider(IEnumerable<IDataBinding> dataBindings)
			: base(dataBindings)
		{
		}

		bool IAssociatedItemProvider<T, ListViewItem>.TryGetItem(T value, out ListViewItem result)
		{
			return TryGetItem(value, out result);
		}

		/// <summary>
		/// Casting to T and calling the T overload makes that overload the one place subclasses
		/// override. A value not of type T throws InvalidCastException.
		/// </summary>
		protected sealed override bool TryGetItem(object value, out ListViewItem result)
		{
			return TryGetItem((T)value, out result);
		}

		protected virtual bool TryGetItem(T value, out ListViewItem result)
		{
			// The base call goes straight to the object implementation rather than back through
			// the sealed override, so the two methods do not loop.
			return base.TryGetItem(value, out result);
		}
	}
}
