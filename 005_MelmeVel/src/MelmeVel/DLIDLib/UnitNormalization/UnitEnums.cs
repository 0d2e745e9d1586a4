using System;

namespace MelmeVel.DLIDLib.UnitNormalization
{
    /// <summary>
    /// AAMVA weight ranges 0 to 9 (Weight.Range); Invalid is the sign bit, as in the other enums.
    /// </summary>
    public enum WeightRange
    {
        From0to31kg_0to70lbs = 0,
        From32to45kg_71to100lbs = 1,
        From46to59kg_101to130lbs = 2,
        From60to70kg_131to160lbs = 3,
        From71to86kg_161to190lbs = 4,
        From87to100kg_191to220lbs = 5,
        From101to113kg_221to250lbs = 6,
        From114to127kg_251to280lbs = 7,
        From128to145kg_281to320lbs = 8,
        From146kgandup_321lbsandup = 9,
        Invalid = int.MinValue
    }

    /// <summary>
    /// AAMVA standard vehicle classes (element DCA).
    /// </summary>
    [Flags()]
    public enum VehicleClasses
    {
        None = 0,
        A = 1,
        B = 2,
        C = 4,
        M = 8,
        Invalid = int.MinValue
    }

    /// <summary>
    /// AAMVA standard restrictions (element DCD).
    /// </summary>
    [Flags()]
    public enum Restrictions
    {
        None = 0,
        CorrectiveLenses = 1,
        Invalid = int.MinValue
    }
}

namespace MelmeVel.DLIDLib.UnitNormalization
{
    /// <summary>
    /// Whether a Weight holds an exact value or the midpoint of an AAMVA range.
    /// </summary>
    public enum ValueType
    {
        Exact = 0,
        Range = 1
    }
}
