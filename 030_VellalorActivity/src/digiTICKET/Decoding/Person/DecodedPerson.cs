/*
 * Plain holder for a person's decoded fields. Any value can be left unset: age, birthdate, eye
 * colour, gender and hair colour are nullable, and the other fields are references that may be
 * null.
 */
using System;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Name;

namespace Vellalor.digiTICKET.Decoding.Person
{
    internal class DecodedPerson : IDecodedPerson
    {
        public IDecodedAddress Address { get; set; }
        public int? Age { get; set; }
        public DateTime? Birthdate { get; set; }
        public EyeColor? EyeColor { get; set; }
        public Gender? Gender { get; set; }
        public HairColor? HairColor { get; set; }
        public IDecodedHeight Height { get; set; }
        public IDecodedName Name { get; set; }
        public string Race { get; set; }
        public string Ssn { get; set; }
        public IDecodedWeight Weight { get; set; }
    }
}
