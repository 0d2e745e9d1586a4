/*
 * Base for providers that turn a headered layout into exactly one header view object, which the
 * subclass builds in CreateHeaderView.
 */
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.UserInterface.Layouts.HeaderViewProviders
{
	public abstract class HeaderViewProvider<T> : ExtendedItemsProvider<IHeaderedLayout, object>
	{
		protected abstract T CreateHeaderView(IHeaderedLayout value);

		protected virtual string Name
		{
			get
			{
				return typeof (T).Name;
			}
		}

		protected override bool TryCreateItems(IHeaderedLayout value, out System.Collections.Generic.IEnumerable<object> result)
		{
			// A null layout yields a null result and false, so CreateHeaderView never receives
			// null.
			result = value == null ? null : new object[]
			{
				CreateHeaderView(value),
			};

			return result != null;
		}
	}
}
