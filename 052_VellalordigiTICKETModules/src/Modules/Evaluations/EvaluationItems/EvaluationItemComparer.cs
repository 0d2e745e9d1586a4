/*
 * Orders evaluation items by passing their Value properties to the wrapped IComparer, after
 * handling null items first. A null item sorts after any non-null item, and two nulls are equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Comparers;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems
{
	internal class EvaluationItemComparer<TEvaluationItem> : IComparer<TEvaluationItem>, IComparer where TEvaluationItem : class, IEvaluationItem
	{
		private readonly IComparer _Comparer;

		public EvaluationItemComparer([NotNull]IComparer comparer)
		{
			if (comparer == null)
				throw new ArgumentNullException("comparer");
			_Comparer = comparer;
		}

		/// <summary>
		/// Any argument that is not a TEvaluationItem becomes null through the cast, so it is
		/// ordered as a null item.
		/// </summary>
		int IComparer.Compare(object x, object y)
		{
			return Compare(x as TEvaluationItem, y as TEvaluationItem);
		}

		public int Compare(TEvaluationItem x, TEvaluationItem y)
		{
			int failure = 0;
			if (x == null)
				failure = y == null ? 0 : 1;
			else
				if (y == null)
					failure = -1;
				else
					if (Utilities.Comparers.Comparer.TryValidateParameters(x, y, out failure))
						failure = _Comparer.Compare(x.Value, y.Value);
			return failure;
		}
	}
}
