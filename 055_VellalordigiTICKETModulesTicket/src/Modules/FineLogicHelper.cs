/*
 * Computes tiered speeding fines from configured parameters: each parameter in a category gives an
 * mph range and a cost per mph. Every tier charges its cost for each mph of the excess that falls
 * inside its range, and the tier charges are summed, optionally on top of a base fine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Utilities.Collections;


namespace Vellalor.digiTICKET.Modules.Ticket.Modules
{
	public static class FineLogicHelper
	{
		/// <summary>
		/// Kept only so that callers using the old string pair fail to compile; it always returns
		/// 0.
		/// </summary>
		[Obsolete("Use GetTieredSpeedingFine(paramterCategory, mphOver)", true)]
		public static decimal GetTieredSpeedingFine(string tierRange, string costPerMph)
		{
			return 0;
		}
        
		public static decimal GetTieredSpeedingFine(string parameterCategory, int mphOver)
		{
			var tierRangesAndCosts = GetTierRangesAndCosts(parameterCategory);

			return GetTieredSpeedingFine(tierRangesAndCosts, mphOver);
		}

        public static decimal GetTieredSpeedingFine(string parameterCategory, decimal baseFine, int mphOver)
        {
            var tierRangesAndCosts = GetTierRangesAndCosts(parameterCategory);

            return baseFine + GetTieredSpeedingFine(tierRangesAndCosts, mphOver);
        }

		private static decimal GetTieredSpeedingFine(IEnumerable<KeyValuePair<RangeBase<int>, decimal>> tierRangesAndCosts, int mphOver)
		{
			decimal fine = 0;

			foreach (var kvp in tierRangesAndCosts)
			{
				RangeBase<int> range = kvp.Key;
				decimal costPerMph = kvp.Value;

				// Mph of the excess inside this tier, capped at the tier's width; e.g. tiers 1-10
				// at 2 and 11-20 at 5 with 15 mph over give 10*2 + 5*5 = 45.
				int spillOver = Math.Min(mphOver - (range.Start - 1), range.End - (range.Start - 1));

				// An excess below the tier's start makes spillOver negative or zero, which adds
				// nothing.
				fine += (spillOver > 0) ? costPerMph * spillOver : 0;
			}

			return fine;
		}

        private static IEnumerable<KeyValuePair<RangeBase<int>, decimal>> GetTierRangesAndCosts(string paramterCategory)
		{
			List<KeyValuePair<RangeBase<int>, decimal>> result = new List<KeyValuePair<RangeBase<int>, decimal>>();
			foreach (IParameter info in ParameterCache.Default.Lookup(paramterCategory))
			{
				int lower;
				int upper;
				// A key or description that won't parse throws FormatException, so one bad
				// parameter stops the whole fine calculation; an empty category gives no tiers and
				// a fine of 0.
				if (!PipeParser.TryParse<int, int>(info.Key, out lower, out upper))
				{
					throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid speeding tier range format '{0}'", info.Key));
				}
				string s;
				decimal costPerMph;
				if (!PipeParser.TryParse(info.Description, out s, out costPerMph))
				{
					throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid speeding tier amount format'{0}'", info.Description));
				}
				result.Add(new KeyValuePair<RangeBase<int>, decimal>(new Range<int>(lower, upper), costPerMph));
			}
			return result;
		}
	}
}
