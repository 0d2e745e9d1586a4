using System;
using Vellalor.Activity.Security.Encryption;

namespace Vellalor.Activity.Security
{
    /// <summary>
    /// The user a job runs as; activities call the Web API with it (Basic user:encrypted password).
    /// </summary>
    public class ExecutionCredentials
    {
        public ExecutionCredentials(string username, string password)
        {
            Username = username;
            EncryptedPassword = EncryptionHelper.Encrypt(password);
        }

        public string Username { get; }

        public string EncryptedPassword { get; }
    }
}
