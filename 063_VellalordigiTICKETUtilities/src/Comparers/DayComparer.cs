#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace Vellalor.digiTICKET.Utilities.Comparers
{
    /// <summary>
    /// Compares and equates <see cref="DateTime"/> values based on day-only, i.e. differences in time are ignored.
    /// </summary>
    public class DayComparer : IEqualityComparer<DateTime>, IComparer<DateTime>
    {
        #region Properties

        /// <summary>
        /// Gets a <see cref="DayComparer"/> used to compare different dates based on day-only,
        /// i.e. differences in time are being ignored.
        /// </summary>
        /// <value>
        /// A <see cref="DayComparer"/> used to compare different dates based on day-only.
        /// </value>
        public static DayComparer Default
        {
            get { return _Default; }
        }

        #endregion
        #region Fields

        private static DayComparer _Default = new DayComparer();

        #endregion
        #region Methods

        /// <summary>
        /// Compare the <paramref name="x"/> against the <paramref name="y"/> based on day-only, 
        /// i.e. differences in time are being ignored.
        /// </summary>
        /// <param name="x">
        /// First value to compare.
        /// </param>
        /// <param name="y">
        /// Second value to compare.
        /// </param>
        /// <returns>
        /// 0 when <paramref name="x"/> and <paramref name="y"/> are equal, -1 when <paramref name="x"/> &lt;
        /// <paramref name="y"/>, or 1 when <paramref name="x"/> &gt; <paramref name="y"/>.
        /// </returns>
        public int Compare(DateTime x, DateTime y)
        {
            // Date drops the time of day but keeps the Kind, so values of different kinds are
            // compared by their date ticks alone.
            return x.Date.CompareTo(y.Date);
        }

        /// <summary>
        /// Determine whether the two <see cref="DateTime"/> represent the same day, i.e. differences in time are 
        /// ignored.
        /// </summary>
        /// <param name="x">
        /// First value to compare.
        /// </param>
        /// <param name="y">
        /// Second value to compare.
        /// </param>
        /// <returns>
        /// <c>true</c> when <paramref name="x"/> and <paramref name="y"/> represent the same day, otherwise
        /// <c>false</c>.
        /// </returns>
        public bool Equals(DateTime x, DateTime y)
        {
            // Two times on the same calendar day are equal here, which must agree with GetHashCode
            // for dictionary use.
            return DateTime.Equals(x.Date, y.Date);
        }

        /// <summary>
        /// Return a hash code for this instance of <paramref name="obj"/>.
        /// </summary>
        /// <param name="obj">
        /// The object for whom to compute a hash code.
        /// </param>
        /// <returns>
        /// A hash code value based only on those parts of the <see cref="DateTime.Date"/> component of 
        /// <paramref name="obj"/>.
        /// </returns>
        public int GetHashCode(DateTime obj)
        {
            // Hashing the date part keeps equal days in the same bucket regardless of time.
            return obj.Date.GetHashCode();
        }

        #endregion
    }
}
