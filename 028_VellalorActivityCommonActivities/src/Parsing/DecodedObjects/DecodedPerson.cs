/*
 * Holds a decoded person's name, address, height, weight and descriptive fields. Explicit
 * IDecodedPerson properties expose the four composite parts through their interface types. The
 * parameterless constructor fills those parts with new empty objects, while the full constructor
 * stores whatever it is given, null included.
 */
using System;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Decoding.DriversLicense;

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects
{
    [Serializable]
    public class DecodedPerson : IDecodedPerson
    {
        public DecodedName Name { get; set; }

        IDecodedName IDecodedPerson.Name
        {
            // A null Name passes through the cast as null.
            get { return (IDecodedName)this.Name; }
        }

        public DecodedAddress Address { get; set; }

        IDecodedAddress IDecodedPerson.Address
        {
            get { return (IDecodedAddress)this.Address; }
        }

        public int? Age { get; set; }
        public DateTime? Birthdate { get; set; }
        public string Ssn { get; set; }
        public EyeColor? EyeColor { get; set; }
        public Gender? Gender { get; set; }
        public HairColor? HairColor { get; set; }

        public DecodedHeight Height { get; set; }

        IDecodedHeight IDecodedPerson.Height
        {
            get { return (IDecodedHeight)this.Height; }
        }

        public DecodedWeight Weight { get; set; }

        IDecodedWeight IDecodedPerson.Weight
        {
            get { return (IDecodedWeight)this.Weight; }
        }

        public string Race { get; set; }

        /// <summary>
        /// Creating empty parts here means nested members of Name, Address, Height and Weight can
        /// be set straight after default construction without null checks.
        /// </summary>
        public DecodedPerson()
        {
            Name = new DecodedName();
            Address = new DecodedAddress();
            Height = new DecodedHeight();
            Weight = new DecodedWeight();
        }

        /// <summary>
        /// Unlike the parameterless constructor, no part is created here, so a null argument leaves
        /// that property null.
        /// </summary>
        public DecodedPerson(DecodedName name, DecodedAddress address, DecodedHeight height, DecodedWeight weight, int? age, DateTime? birthdate, string ssn, EyeColor? eyeColor, Gender? gender, HairColor? hairColor, string race)
        {
            Name = name;
            Address = address;
            Height = height;
            Weight = weight;
            Age = age;
            Birthdate = birthdate;
            Ssn = ssn;
            EyeColor = eyeColor;
            Gender = gender;
            HairColor = hairColor;
            Race = race;
        }
    }
}
