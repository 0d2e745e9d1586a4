namespace MelmeVel.DLIDLib.UnitNormalization
{
    /// <summary>
    /// How Height and Weight read a bare number: a unit for heights, an AAMVA version for weights.
    /// </summary>
    internal enum HeightUnit
    {
        Unknown = 0,
        Centimeters = 1,
        Inches = 2,
        FeetInches = 3,
        Version2003GeneralSpecificationSection10 = 4,
        Version2009 = 5
    }
}

// Namespaces some files import though they use no type of them.
namespace MelmeVel.DLIDLib.IdentificationTypes { }
namespace MelmeVel.DLIDLib.XMLLib { }
