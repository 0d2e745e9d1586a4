namespace Vellalor.digiTICKET.Utilities.Collections {
    using System;

    /// <summary>
    /// A class allowing the expression of values within a range.
    /// </summary>
    public static class Range {
        #region Static comparer methods
        /// <summary>
        /// Determines whether the value is between the bounds
        /// (inclusive of both bounds)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <param name="lowerBounds">The lower bounds.</param>
        /// <param name="upperBounds">The upper bounds.</param>
        /// <returns>
        ///   bool
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// value, lowerBounds and upperBounds are all required
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// lowerBounds - Lower bounds must be less than or equal to upper bounds
        /// </exception>
        public static bool IsBetween<T>(this T value, T lowerBounds, T upperBounds) where T:IComparable {
            // object.Equals is used so that value types, which are never null, pass this check.
            if (object.Equals(value, null)) {
                throw new ArgumentNullException("value");
            }
            if (object.Equals(lowerBounds, null)) {
                throw new ArgumentNullException("lowerBounds");
            }
            if (object.Equals(upperBounds, null)) {
                throw new ArgumentNullException("upperBounds");
            }
            // Equal bounds are allowed, so IsBetween(5, 5, 5) is true.
            if (lowerBounds.CompareTo(upperBounds) > 0) {
                throw new ArgumentOutOfRangeException("lowerBounds", "Lower bounds must be less than or equal to upper bounds");
            }
            // CompareTo results below 1 or above -1 mean at most zero or at least zero, so both
            // bounds count as inside.
            return lowerBounds.CompareTo(value) < 1 && upperBounds.CompareTo(value) > -1;
        }



        /// <summary>
        /// Determines whether the value is between the bounds
        /// (not inclusive of either bound)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <param name="lowerBounds">The lower bounds.</param>
        /// <param name="upperBounds">The upper bounds.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// value, lowerBounds and upperBounds are all required
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// lowerBounds - Lower bounds must be less than upper bounds
        /// </exception>
        public static bool IsBetweenExclusive<T>(T value, T lowerBounds, T upperBounds) where T : IComparable {
            if (object.Equals(value, null)) {
                throw new ArgumentNullException("value");
            }
            if (object.Equals(lowerBounds, null)) {
                throw new ArgumentNullException("lowerBounds");
            }
            if (object.Equals(upperBounds, null)) {
                throw new ArgumentNullException("upperBounds");
            }
            // Equal bounds are rejected because they would leave no value strictly between them.
            if (lowerBounds.CompareTo(upperBounds) > -1) {
                throw new ArgumentOutOfRangeException("lowerBounds", "Lower bounds must be less than upper bounds");
            }
            return lowerBounds.CompareTo(value) < 0 && upperBounds.CompareTo(value) > 0;
        }


        /// <summary>
        /// Determines whether [is between lower exclusive] [the specified value].
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <param name="lowerBounds">The lower bounds.</param>
        /// <param name="upperBounds">The upper bounds.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// value, lowerBounds and upperBounds are all required
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// lowerBounds - Lower bounds must be less than upper bounds
        /// </exception>
        public static bool IsBetweenLowerExclusive<T>(T value, T lowerBounds, T upperBounds) where T : IComparable {
            if (object.Equals(value, null)) {
                throw new ArgumentNullException("value");
            }
            if (object.Equals(lowerBounds, null)) {
                throw new ArgumentNullException("lowerBounds");
            }
            if (object.Equals(upperBounds, null)) {
                throw new ArgumentNullException("upperBounds");
            }
            // Equal bounds throw here too, although one inclusive end could otherwise match.
            if (lowerBounds.CompareTo(upperBounds) > -1) {
                throw new ArgumentOutOfRangeException("lowerBounds", "Lower bounds must be less than upper bounds");
            }
            // Lower bound excluded, upper included: with bounds 1 and 5, the value 1 is false and
            // 5 is true.
            return lowerBounds.CompareTo(value) < 0 && upperBounds.CompareTo(value) > -1;
        }

        /// <summary>
        /// Determines whether [is between upper exclusive] [the specified value].
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <param name="lowerBounds">The lower bounds.</param>
        /// <param name="upperBounds">The upper bounds.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// value, lowerBounds and upperBounds are all required
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// lowerBounds - Lower bounds must be less than upper bounds
        /// </exception>
        public static bool IsBetweenUpperExclusive<T>(T value, T lowerBounds, T upperBounds) where T : IComparable {
            if (object.Equals(value, null)) {
                throw new ArgumentNullException("value");
            }
            if (object.Equals(lowerBounds, null)) {
                throw new ArgumentNullException("lowerBounds");
            }
            if (object.Equals(upperBounds, null)) {
                throw new ArgumentNullException("upperBounds");
            }
            if (lowerBounds.CompareTo(upperBounds) > -1) {
                throw new ArgumentOutOfRangeException("lowerBounds", "Lower bounds must be less than upper bounds");
            }
            // Lower bound included, upper excluded: with bounds 1 and 5, the value 1 is true and 5
            // is false.
            return lowerBounds.CompareTo(value) < 1 && upperBounds.CompareTo(value) > 0;
        }

        #region Min Max
        /// <summary>
        /// Returns the first instance of type <typeparamref name="T"/> that is the max, based on <see cref="IComparable{T}.CompareTo"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value1">The first value (required).</param>
        /// <param name="values">The other values.</param>
        /// <returns>
        ///   <typeparamref name="T"/>
        /// </returns>
        /// <exception cref="System.ArgumentNullException">value1 cannot be null</exception>
        public static T Max<T>(T value1, params T[] values) where T : IComparable {
            if (object.Equals(value1, null)) {
                throw new ArgumentNullException("value1");
            }
            T result = value1;
            // A null or empty values array returns value1.
            if (values != null && values.Length > 0) {
                foreach (var temp in values) {
                    // Strictly greater only, so the earliest of several equal maxima is kept. A
                    // null entry in values throws NullReferenceException.
                    if (temp.CompareTo(result) > 0) {
                        result = temp;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the first instance of type <typeparamref name="T"/> that is the min, based on <see cref="IComparable{T}.CompareTo"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value1">The value1.</param>
        /// <param name="values">The values.</param>
        /// <returns></returns>
        public static T Min<T>(T value1, params T[] values) where T : IComparable {
            if (object.Equals(value1, null)) {
                throw new ArgumentNullException("value1");
            }
            T result = value1;
            if (values != null && values.Length > 0) {
                foreach (var temp in values) {
                    // Strictly less only, so the earliest of several equal minima is kept.
                    if (temp.CompareTo(result) < 0) {
                        result = temp;
                    }
                }
            }
            return result;
        }
        #endregion
        #endregion
    }
}
