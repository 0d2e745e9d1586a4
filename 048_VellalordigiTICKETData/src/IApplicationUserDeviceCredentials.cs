namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// Credentials carrying both a signed-in user and a device, as sync requires.
    /// </summary>
    public interface IApplicationUserDeviceCredentials : IApplicationUserCredentials, IApplicationDeviceCredentials
    {
    }
}
