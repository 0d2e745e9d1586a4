/*
 * Gives one decoded height in both centimetres and whole inches.
 */
using System;

namespace Vellalor.digiTICKET.Decoding.Person
{
    public interface IDecodedHeight : IDecodedObject
    {
        Int32 Cm { get; }

        Int32 Inches { get; }
    }
}
