/*
 * Builds data bindings whose paths start at a view-model property named after the TValue type:
 * each of the three GetDataBinding overloads prefixes the path before calling the
 * DataBindingHelper base.
 */
using System.Windows.Data;

namespace Vellalor.digiTICKET.Utilities.Binding
{
	public class ViewModelDataBindingHelper<TViewModel, TValue> : DataBindingHelper<TViewModel>
	{
		public override TBinding GetDataBinding<TBinding>(string path)
		{
			return base.GetDataBinding<TBinding>(FixPathForViewModel(path));
		}

		public override TBinding GetDataBinding<TBinding>(string path, IValueConverter converter)
		{
			return base.GetDataBinding<TBinding>(FixPathForViewModel(path), converter);
		}

		public override TBinding GetDataBinding<TBinding>(string path, IValueConverter converter, object converterParameter)
		{
			return base.GetDataBinding<TBinding>(FixPathForViewModel(path), converter, converterParameter);
		}

		/// <summary>
		/// A null or empty path binds to the type-named property itself; with TValue named Ticket,
		/// "Price" becomes "Ticket.Price" and "" becomes "Ticket".
		/// </summary>
		private static string FixPathForViewModel(string path)
		{
			return string.IsNullOrEmpty(path)
				? typeof(TValue).Name
				: typeof(TValue).Name + "." + path;
		}
	}
}
