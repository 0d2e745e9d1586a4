namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// Who a data request is made for: anonymous, a user, a device, or a user on a device (see
    /// ApplicationCredentialsProvider).
    /// </summary>
    public interface IApplicationCredentials
    {
    }
}
