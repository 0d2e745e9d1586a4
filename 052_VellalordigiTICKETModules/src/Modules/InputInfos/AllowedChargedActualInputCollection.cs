/*
 * Groups three nullable integer inputs, allowed, charged and actual, under one container and
 * derives their pairwise differences. Either constructor ends with all three inputs set, and the
 * name-based one creates them against the same controller. CopyTo moves each value into another
 * collection and clears the target input where a value is missing, rejected or negative. Equals
 * compares only the three current values.
 */
using System;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
    public class AllowedChargedActualInputCollection : InputInfo, IEquatable<AllowedChargedActualInputCollection>, ICopyTo<AllowedChargedActualInputCollection>
    {
        public INullableInputInfo<int> Actual
        {
            get;
            private set;
        }

        /// <summary>
        /// Actual minus allowed: actual 7 and allowed 5 give 2, and a null on either side gives
        /// null.
        /// </summary>
        public int? ActualOverAllowed
        {
            get
            {
                return GetValue1OverValue2(Actual.Value, Allowed.Value);
            }
        }

        public int? ActualOverCharged
        {
            get
            {
                return GetValue1OverValue2(Actual.Value, Charged.Value);
            }
        }

        /// <summary>
        /// Adds the three inputs to those the base class already reports.
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs
        {
            get
            {
                return base.AllInputs.Concat(Allowed, Charged, Actual);
            }
        }

        public INullableInputInfo<int> Allowed
        {
            get;
            private set;
        }

        public INullableInputInfo<int> Charged
        {
            get;
            private set;
        }

        public int? ChargedOverAllowed
        {
            get
            {
                // Charged minus allowed, so a negative result means less was charged than allowed.
                return GetValue1OverValue2(Charged.Value, Allowed.Value);
            }
        }

        /// <summary>
        /// Creates a new nullable input for each name, all bound to the given controller, and
        /// passes them to the validating constructor below.
        /// </summary>
        public AllowedChargedActualInputCollection(IInputElementsController controller, string container,
                                                   string allowedName, string chargedName, string actualName)
            : this(controller, container, new NullableInputInfo<int>(controller, allowedName), new NullableInputInfo<int>(controller, chargedName), new NullableInputInfo<int>(controller, actualName))
        { }

        public AllowedChargedActualInputCollection(IInputElementsController controller, string container,
            [NotNull] INullableInputInfo<int> allowed, [NotNull] INullableInputInfo<int> charged, [NotNull] INullableInputInfo<int> actual)
            : base(controller, container)
        {
            // These null checks guarantee the three properties are set, which the difference
            // properties, CopyTo and Equals rely on when they read Value without checking.
            if (allowed == null)
            {
                throw new ArgumentNullException("allowed");
            }
            if (charged == null)
            {
                throw new ArgumentNullException("charged");
            }
            if (actual == null)
            {
                throw new ArgumentNullException("actual");
            }

            Allowed = allowed;
            Charged = charged;
            Actual = actual;
        }

        #region Private Methods

        private static int? GetValue1OverValue2(int? value1, int? value2)
        {
            // Returns null unless both operands have values; for example, 3 and 10 give -7.
            return value1.HasValue && value2.HasValue ? (int?)(value1.Value - value2.Value) : null;
        }

        #endregion Private Methods

        #region ICopyto<AllowedChargedActualInputCollection> Members

        public void CopyTo(AllowedChargedActualInputCollection target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            int allowed;
            // Short-circuiting means TrySetValue runs only after a successful read. A negative
            // value is first written to the target and then cleared, so it does not stay there,
            // and a missing source value clears the target instead of leaving its old value.
            if (!Allowed.TryGetValue(null, out allowed) || !target.Allowed.TrySetValue(null, allowed) || allowed < 0)
            {
                target.Allowed.ClearValue();
            }

            int charged;
            if (!Charged.TryGetValue(null, out charged) || !target.Charged.TrySetValue(null, charged) || charged < 0)
            {
                target.Charged.ClearValue();
            }

            int actual;
            if (!Actual.TryGetValue(null, out actual) || !target.Actual.TrySetValue(null, actual) || actual < 0)
            {
                target.Actual.ClearValue();
            }
        }

        #endregion ICopyto<AllowedChargedActualInputCollection> Members

        #region IEquatable<AllowedChargedActualInputCollection> Members

        public bool Equals(AllowedChargedActualInputCollection other)
        {
            // The lifted nullable comparison treats two empty values as equal, so collections with
            // no values entered compare equal regardless of controller or container.
            return
                other != null &&
                other.Allowed.Value == Allowed.Value &&
                other.Charged.Value == Charged.Value &&
                other.Actual.Value == Actual.Value;
        }

        #endregion IEquatable<AllowedChargedActualInputCollection> Members
    }
}
