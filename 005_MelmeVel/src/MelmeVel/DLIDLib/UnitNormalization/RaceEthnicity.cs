using System;
using Microsoft.VisualBasic;
using DriverLicense;

namespace MelmeVel.DLIDLib.UnitNormalization
{
    /// <summary>
    /// Combined Race/Ethnicity data.
    /// </summary>
    public struct RaceEthnicity : IEquatable<RaceEthnicity>
    {
        /// <summary>
        /// Empty structure data.
        /// </summary>
        public static readonly RaceEthnicity Empty = new RaceEthnicity();

        private Race _race;
        private Ethnicity _ethnicity;

        /// <summary>
        /// Expects at least two characters, with the last one the ethnicity code and all the
        /// characters before it the race code. Null or a single character leaves both fields at
        /// their default values, the same as Empty.
        /// </summary>
        internal RaceEthnicity(string value)
            : this()
        {
            if (value != null && value.Length > 1)
            {
                // The race part is everything but the last character, so a longer value such as
                // "AWH" gives "AW", which falls to Invalid rather than being cut to its first
                // letter.
                string lval = Strings.Left(value, value.Length - 1).ToUpper(LicensingModule.Culture);
                switch (lval)
                {
                    case "A":
                        _race = Race.Alaskan_AmericanIndian;
                        break;
                    case "P":
                        _race = Race.Asian_PacificIslander;
                        break;
                    case "B":
                        _race = Race.Black;
                        break;
                    case "W":
                        _race = Race.White;
                        break;
                    default:
                        _race = Race.Invalid;
                        break;
                }

                // The ethnicity code is always the final character, independent of how long the
                // race part is.
                string rval = Strings.Right(value, 1).ToUpper(LicensingModule.Culture);
                switch (rval)
                {
                    case "H":
                        _ethnicity = Ethnicity.Hispanic;
                        break;
                    case "O":
                        _ethnicity = Ethnicity.Other;
                        break;
                    case "U":
                        _ethnicity = Ethnicity.Unknown;
                        break;
                    // An unrecognized ethnicity letter does not reset the race that was already
                    // set, so the two parts can be valid and invalid on their own.
                    default:
                        _ethnicity = Ethnicity.Invalid;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the raw race data.
        /// </summary>
        public Race Race { get { return _race; } }

        /// <summary>
        /// Gets the raw ethnicity data.
        /// </summary>
        public Ethnicity Ethnicity { get { return _ethnicity; } }

        /// <summary>
        /// Representation of how this object is stored in the internal hashing system.
        /// </summary>
        /// <returns>
        /// A <see cref="int"/> containing the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            // XOR of the two enum hashes, so equal values always hash alike. Swapped race and
            // ethnicity values can collide, which is allowed for hash codes.
            int hc = 0;

            hc ^= _race.GetHashCode();
            hc ^= _ethnicity.GetHashCode();

            return hc;
        }
        /// <summary>
        /// Checks the given object against this object to determine if they represent
        /// the same mathematical thing.
        /// </summary>
        /// <param name="obj">The object to be checked.</param>
        /// <returns>
        /// A <see cref="bool"/> with a value of <c>true</c> if the two objects are equal; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(Object obj)
        {
            return (obj is RaceEthnicity) && Equals((RaceEthnicity)obj);
        }
        /// <summary>
        /// Checks the given object against this object to determine if they represent
        /// the same mathematical thing.
        /// </summary>
        /// <param name="other">The object to be checked.</param>
        /// <returns>
        /// A <see cref="bool"/> with a value of <c>true</c> if the two objects are equal; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(RaceEthnicity other)
        {
            // Field-wise equality, so every instance built from null or one character equals
            // Empty.
            return (_race == other._race) && (_ethnicity == other._ethnicity);
        }

        /// <summary>
        /// Compares two instances of a <see cref="RaceEthnicity"/> to see if they are the same.
        /// </summary>
        /// <param name="x">An instance of a <see cref="RaceEthnicity"/>.</param>
        /// <param name="y">A second instance of a <see cref="RaceEthnicity"/> to compare against x.</param>
        /// <returns>
        /// A <see cref="bool"/> with a value of <c>true</c> if the two objects are equal; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator ==(RaceEthnicity x, RaceEthnicity y)
        {
            return x.Equals(y);
        }
        /// <summary>
        /// Compares two instances of a <see cref="RaceEthnicity"/> to see if they are the same.
        /// </summary>
        /// <param name="x">An instance of a <see cref="RaceEthnicity"/>.</param>
        /// <param name="y">A second instance of a <see cref="RaceEthnicity"/> to compare against x.</param>
        /// <returns>
        /// A <see cref="bool"/> with a value of <c>false</c> if the two objects are equal; otherwise, <c>true</c>.
        /// </returns>
        public static bool operator !=(RaceEthnicity x, RaceEthnicity y)
        {
            return !x.Equals(y);
        }


        /// <summary>
        /// Gets the name or value as defined within the internal use of a given object.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> representing how this object is used or defined within the internals of 
        /// the object usage.
        /// </returns>
        public override string ToString()
        {
            // Example: "WH" prints "White, Hispanic".
            return _race.ToString() + ", " + _ethnicity.ToString();
        }
    }
}
