/*
 * Gives one decoded weight in both kilograms and whole pounds.
 */
using System;

namespace Vellalor.digiTICKET.Decoding.Person
{
    public interface IDecodedWeight : IDecodedObject
    {
        Int32 Kg { get; }

        Int32 Lbs { get; }
    }
}
