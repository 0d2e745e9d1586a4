/*
 * Holds a postal address as six public string fields and rewrites a few recognized input shapes
 * when built through the constructor. Equality compares all six fields with ordinal string
 * equality, treating null and empty as different, and the hash XORs the hashes of the non-null
 * fields. ToString joins the parts with fixed separator strings and skips empty ones. Empty is the
 * default value, with every field null.
 */
namespace MelmeVel.DLIDLib.UnitNormalization
{
    using DriverLicense;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Text;

    public struct Address : IEquatable<Address>
    {
        public string Address1;
        public string Address2;
        public string City;
        public string State;
        public string ZipCode;
        public string Country;
        public static readonly Address Empty;
        public Address(string Address1, string Address2, string City, string State, string ZipCode, string Country)
        {
            this = new Address();
            this.Address1 = Address1;
            this.Address2 = Address2;
            this.City = City;
            this.State = State;
            this.ZipCode = ZipCode;
            this.Country = Country;
            // For one country value, a non-empty State that matches a pattern while ZipCode is
            // empty is split: its last 7 characters become ZipCode, and its last 8 characters are
            // cut from State before trailing spaces are trimmed. For a 12-character State, ZipCode
            // gets characters 5 to 11 and State keeps characters 0 to 3.
            if (((Operators.CompareString(Country, EmbeddedResources.hz(0x3568), false) == 0) && !string.IsNullOrEmpty(State)) && (string.IsNullOrEmpty(ZipCode) && LikeOperator.LikeString(State, EmbeddedResources.hz(0x3575), CompareMethod.Text)))
            {
                this.ZipCode = Strings.Right(State, 7);
                this.State = this.State.Substring(0, this.State.Length - 8).TrimEnd(new char[] { ' ' });
            }
            // This test reads the State argument as passed, but the prefix below uses this.State,
            // which the step above may have shortened. An Address2 that begins with that
            // city-and-state line is cleared to null.
            if (((Operators.CompareString(State, EmbeddedResources.hz(0x3588), false) == 0) || (Operators.CompareString(State, EmbeddedResources.hz(0x358d), false) == 0)) && !string.IsNullOrEmpty(this.Address2))
            {
                string[] cityStateLine = new string[] { this.City, EmbeddedResources.hz(0xa10), this.State };
                if (this.Address2.StartsWith(string.Concat(cityStateLine)))
                {
                    this.Address2 = null;
                }
            }
            // Here Address2 becomes an empty string, not null; both print the same in ToString but
            // compare unequal in Equals.
            if ((Operators.CompareString(State, EmbeddedResources.hz(0x3592), false) == 0) && (Operators.CompareString(this.Address2, EmbeddedResources.hz(0x3597), false) == 0))
            {
                this.Address2 = "";
            }
        }

        public override int GetHashCode()
        {
            // With XOR, identical values in two fields cancel out; for example, Address1 equal to
            // Address2 adds nothing to the hash. Equal addresses still hash alike.
            int hash = 0;
            if (this.Address1 != null)
            {
                hash ^= this.Address1.GetHashCode();
            }
            if (this.Address2 != null)
            {
                hash ^= this.Address2.GetHashCode();
            }
            if (this.City != null)
            {
                hash ^= this.City.GetHashCode();
            }
            if (this.State != null)
            {
                hash ^= this.State.GetHashCode();
            }
            if (this.ZipCode != null)
            {
                hash ^= this.ZipCode.GetHashCode();
            }
            if (this.Country != null)
            {
                hash ^= this.Country.GetHashCode();
            }
            return hash;
        }

        public override bool Equals(object obj)
        {
            int equal;
            if ((obj is Address) && this.Equals((Address) obj))
            {
                equal = 1;
            }
            else
            {
                equal = 0;
            }
            return (equal != 0);
        }

        public bool Equals(Address other)
        {
            int equal;
            if (!(!object.Equals(this.Address1, other.Address1) || (!object.Equals(this.Address2, other.Address2) || !object.Equals(this.City, other.City))) && !(!object.Equals(this.State, other.State) || !object.Equals(this.ZipCode, other.ZipCode)))
            {
                equal = object.Equals(this.Country, other.Country) ? 1 : 0;
            }
            else
            {
                equal = 0;
            }
            return (equal != 0);
        }

        public static bool operator ==(Address x, Address y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(Address x, Address y)
        {
            return !x.Equals(y);
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(this.Address1);
            if (!string.IsNullOrEmpty(this.Address2))
            {
                builder.Append(EmbeddedResources.hz(0x3563) + this.Address2);
            }
            // The city line is written when any of City, State or ZipCode is non-empty, and it
            // then includes all three with their separators, even the empty ones.
            if (!string.IsNullOrEmpty(((this.City + this.State) + this.ZipCode)))
            {
                builder.Append(string.Concat(new string[] { 
                    EmbeddedResources.hz(0x3563), this.City, EmbeddedResources.hz(0xa10), this.State, EmbeddedResources.hz(0xa08), this.ZipCode
                 }));
            }
            if (!string.IsNullOrEmpty(this.Country))
            {
                builder.Append(EmbeddedResources.hz(0x3563) + this.Country);
            }
            return builder.ToString();
        }
    }
}
