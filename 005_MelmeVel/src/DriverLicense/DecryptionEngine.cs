namespace DriverLicense
{
    /// <summary>
    /// A decryption engine set through Parser.CustomHandler; LicenseDecryptor only holds it.
    /// </summary>
    internal abstract class DecryptionEngine
    {
    }

    /// <summary>
    /// Types of ConsularID's extension fields; the consular cards carry no extension data.
    /// </summary>
    internal sealed class ReservedOne { }
    internal sealed class ReservedTwo { }
    internal sealed class ReservedThree { }
}
