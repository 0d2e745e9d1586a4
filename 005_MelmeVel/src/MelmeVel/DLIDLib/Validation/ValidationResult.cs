using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using DriverLicense;

namespace MelmeVel.DLIDLib.Validation
{
    /// <summary>
    /// Stores the outcome of validating identification data.
    /// </summary>
    public class ValidationResult
    {
        private Validity _validity;
        private List<SuspectData> _suspicions;
        private int _ageWhenIssued;

        /// <summary>
        /// The suspicions are copied into a new list, so later changes to the caller's list do not
        /// show here. A null list would throw from AddRange.
        /// </summary>
        internal ValidationResult(IIdentification identificationBlock, Validity validity, List<SuspectData> suspicions)
        {
            _suspicions = new List<SuspectData>();
            _validity = validity;
            _suspicions.AddRange(suspicions);
            // The age is computed from the birth date against today's date at construction time,
            // not against the issue date. It is fixed from then on.
            _ageWhenIssued = AgeCalculator.CalculateAge(identificationBlock.Birthdate, DateAndTime.Now.Date);
        }

        /// <summary>
        /// Gets the authenticity rating of the underlying data.
        /// </summary>
        public Validity Validity { get { return _validity; } }
        /// <summary>
        /// Gets the age of the customer, computed from the date of birth.
        /// </summary>
        public int AgeWhenIssued { get { return _ageWhenIssued; } }
        /// <summary>
        /// Gets details about reasons for suspicion.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<SuspectData> Suspicions
        {
            // Returns a read-only view of the same list, not a separate copy.
            get { return _suspicions.AsReadOnly(); }
        }

        /// <summary>
        /// Gets a string representation of this instance of <see cref="ValidationResult"/>.
        /// </summary>
        /// <returns>A <see cref="string"/>.</returns>
        public override string ToString()
        {
            return string.Format(LicensingModule.Culture, @"Validity: {0}, Suspicions: {1}", Validity.ToString(), Suspicions.Count);
        }
    }
}
