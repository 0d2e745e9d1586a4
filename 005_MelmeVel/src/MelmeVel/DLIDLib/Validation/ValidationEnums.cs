using System;

namespace MelmeVel.DLIDLib.Validation
{
    /// <summary>
    /// Verdict of a validation. Validator.Escalate keeps the greater value, so later members win.
    /// </summary>
    public enum Validity
    {
        Valid = 0,
        Suspect = 1,
        Invalid = 2,
        KnownCounterfeit = 3
    }

    [Flags()]
    public enum CounterfeitReasons
    {
        None = 0
    }

    public enum IdNumberConsistency
    {
        Consistent = 0,
        NotConsistent = 1,
        IdNumberNotCoded = 2,
        CodingSchemeUnknown = 3
    }

    /// <summary>
    /// SuspectData takes the code's low 20 bits as the code and the bits under 0xF00000 (actions),
    /// 0xF000000 (type) and 0x70000000 (level) as the other parts, so the members below sit in
    /// those bit ranges.
    /// </summary>
    public enum SuspicionCode
    {
        Unspecified = 0
    }

    public enum SuspicionType
    {
        Unspecified = 0,
        UnusualData = 0x1000000,
        NonsenseData = 0x2000000,
        KnownCounterfeit = 0x4000000
    }

    public enum SuspicionLevel
    {
        Low = 0,
        Medium = 0x20000000,
        High = 0x40000000
    }

    [Flags()]
    public enum RecommendedActions
    {
        None = 0,
        VisuallyInspectAndCompare = 0x100000,
        Confiscate = 0x200000
    }
}
