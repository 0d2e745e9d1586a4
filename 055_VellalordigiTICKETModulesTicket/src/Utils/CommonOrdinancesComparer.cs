/*
 * Orders ordinances ascending by common-list value, through a shared Default instance.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Modules.Ticket.Utils
{
	public class CommonOrdinancesComparer : IComparer<IOrdinance>
	{
		public static readonly IComparer<IOrdinance> Default = new CommonOrdinancesComparer();

		private static readonly IComparer<int> _IntComparer = Comparer<int>.Default;

		public int Compare(IOrdinance x, IOrdinance y)
		{
			// A missing value compares as 0, so null and 0 tie and both sort before 1.
			return _IntComparer.Compare(x.CommonListValue.GetValueOrDefault(), y.CommonListValue.GetValueOrDefault());
		}
	}
}
