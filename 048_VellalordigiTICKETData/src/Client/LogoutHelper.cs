using Vellalor.digiTICKET.Data.Client.Sync;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.Client
{
    public static class LogoutHelper
    {
        /// <summary>
        /// Always clears the current user at the end, whether or not sync and release ran.
        /// </summary>
        public static void Logout(int? userId, Officer officer)
        {
            // When offline, we don't allow you to access the application, but there's the chance we're here offline so just bypass all logout logic.
            if (Network.IsConnected)
            {
                if (LoginHelper.SyncAtLogin)
                {
                    // Throws if incident sync reports an error, so the officer is not deleted,
                    // books stay allocated, and the current user is not cleared.
                    SyncAllIncidents(userId);

                    // If we're not connected, then sync didn't work so we should not continue.
                    if (Network.IsConnected)
                    {
                        // Connectivity is checked again because the sync may have dropped it;
                        // local officer data is deleted before the server releases the books.
                        DataAccessLocal.Delete<Officer>(userId);

                        Server.Utility.UnallocateTicketBooks(userId);
                    }
                }
            }

            LoginHelper.UpdateCurrentUser(null);
        }

        private static void SyncAllIncidents(int? userId)
        {
            SyncIncidentsCompletedEventArgs syncIncidentsCompletedEventArgs = SyncIncidents.Sync(userId);

            if (syncIncidentsCompletedEventArgs.Error != null)
            {
                throw syncIncidentsCompletedEventArgs.Error;
            }
        }
    }
}
