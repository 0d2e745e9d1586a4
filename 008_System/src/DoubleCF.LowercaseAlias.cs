namespace System
{
    /// <summary>Represents a double-precision floating-point number.</summary>
    public class doubleCF
        :DoubleCF
    {
    }
}
