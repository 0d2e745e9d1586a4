/*
 * Compares strings so that runs of digits are ordered by numeric value, putting "a2" before "a10".
 * Other characters are compared by char code, and null sorts before any string.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
	public class NaturalComparer : Comparer<String>
	{
		public override int Compare(String x, String y)
		{
			if (x == y)
				return 0;

			bool xNull = x == null;
			bool yNull = y == null;

			if (xNull)
				return -1;

			if (yNull)
				return 1;

			int rv = 0, xi = 0, yi = 0, xl = x.Length, yl = y.Length;

			while (xi < xl && yi < yl)
			{
				char xc = x[xi], yc = y[yi];

				if (Char.IsDigit(xc) && Char.IsDigit(yc))
				{
					// Each digit run is summed into a double, and leading zeros vanish, so "a01"
					// and "a1" compare equal.
					double xd = (xc - '0');

					while (xi + 1 < xl && Char.IsDigit(x[xi + 1]))
						xd = xd * 10 + x[++xi] - '0';

					double yd = (yc - '0');

					while (yi + 1 < yl && Char.IsDigit(y[yi + 1]))
						yd = yd * 10 + y[++yi] - '0';

					if ((rv = xd.CompareTo(yd)) != 0)
						break;
				}
				else if ((rv = xc.CompareTo(yc)) != 0)
				{
					break;
				}

				xi++;
				yi++;
			}

			if (rv == 0)
			{
				// same but one is longer
				if (xi < xl) // x has more left so
					rv = 1;    // is greater
				else if (yi < yl) // y has more left so
					rv = -1; // is greater
			}

			return rv;
		}
	}
}
