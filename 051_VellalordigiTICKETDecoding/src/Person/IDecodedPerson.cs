/*
 * A decoded person that combines name and address with birth date, height in inches, gender, eye
 * color and two images, Image and Signature.
 */
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Image;
using Vellalor.digiTICKET.Decoding.Name;
using System;

namespace Vellalor.digiTICKET.Decoding.Person
{
    public interface IDecodedPerson : IDecodedName, IDecodedAddress, IDecodedObject
    {
        DateTime? BirthDate { get; }

        double? HeightInInches { get; }

        Gender? Gender { get; }

        EyeColor? EyeColor { get; }

        IDecodedImage Image { get; }

        IDecodedImage Signature { get; }
    }
}
