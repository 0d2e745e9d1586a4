/*
 * Extension methods that walk a RawDataItem tree lazily in depth-first pre-order, relying on each
 * item enumerating its own children.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing
{
	public static class RawDataItemExtends
	{
		#region Public Methods

		public static IEnumerable<RawDataItem> GetDescendants([NotNull] this RawDataItem source)
		{
			// These are iterators, so the null check runs when enumeration starts, not at the
			// call.
			if (source == null)
			{
				throw new System.ArgumentNullException("source");
			}

			foreach (var currentItem in source)
			{
				// Each child comes before its descendants: for children B (holding C) and D, the
				// order is B, C, D.
				yield return currentItem;

				foreach (var nextItem in currentItem.GetDescendants())
				{
					yield return nextItem;
				}
			}
		}

		public static IEnumerable<RawDataItem> GetDescendantsAndSelf([NotNull] this RawDataItem source)
		{
			if (source == null)
			{
				throw new System.ArgumentNullException("source");
			}

			yield return source;

			foreach (var nextItem in source.GetDescendants())
			{
				yield return nextItem;
			}
		}


		#endregion
	}
}
