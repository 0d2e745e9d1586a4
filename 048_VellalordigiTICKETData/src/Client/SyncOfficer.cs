namespace Vellalor.digiTICKET.Data.Client
{
    using System;
    using Vellalor.digiTICKET.Data.DataFramework;
    using Vellalor.digiTICKET.Data.DataFramework.Supporting;
    using Vellalor.digiTICKET.Utilities;

    /// <summary>
    /// Static class of methods to perform bulk synchronisation of Officer Objects between client and server.
    /// </summary>
    public static class SyncOfficer
    {
        /// <summary>Synchronise the Officer object with the server.</summary>
        /// <returns>The Officer from the server with the client changes saved.</returns>
        /// <param name="userId">The primary key of the User object.</param>
        /// <param name="officer">Officer the Officer object to synch.</param>
        public static Vellalor.digiTICKET.Data.DataFramework.Officer Sync(int? userId, Vellalor.digiTICKET.Data.DataFramework.Officer officer)
        {
            if (!Network.IsConnected)
            {
                throw ExceptionHandler.GetNotConnectedError();
            }

            // Only the identifiers and signature are copied onto a client template, so other
            // fields of the passed officer are not sent.
            Officer dfo = Vellalor.digiTICKET.Data.DataFramework.Officer.GetTemplate(DataFrameworkObject.ClientTemplateParts);
                
            dfo.OfficerId = officer.OfficerId;
            dfo.UserId = officer.UserId;
            dfo.PersonId = officer.PersonId;
            // Without a signature, the template's signature fields are left as the template set
            // them.
            if (officer.Signature != null)
            {
                dfo.Signature.SignatureId = officer.Signature.SignatureId;
                dfo.Signature.Value = officer.Signature.Value;
            }

            Officer d = Server.Sync<Officer>(userId, dfo);

            // The server's reply must carry the same primary key as the officer passed in;
            // otherwise nothing is saved locally and the current user is left unchanged.
            if (!PrimaryKeyComparer.Default.Equals(d, officer))
            {
                throw new InvalidOperationException("Officer primary key mismatch");
            }

            // Saving locally before refreshing the current user means the user is only updated
            // from a stored record.
            DataAccessLocal.Save(userId, d);
            LoginHelper.UpdateCurrentUser(d);

            return d;
        }
    }
}
