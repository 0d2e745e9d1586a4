/*
 * Extension methods read an INetworkMonitor's ConnectionState flags to answer connection
 * questions. IsConnected, and through it EnsureConnected, first wait out a refresh by polling the
 * state while pumping UI messages, then test the customer-server flag.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Net
{
    public static class NetworkMonitorExtends
    {
        /// <summary>
        /// Throws the error built by ExceptionHandler when IsConnected is false, so callers also
        /// inherit its wait for a refresh to finish.
        /// </summary>
        public static void EnsureConnected([NotNull] this INetworkMonitor source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (!source.IsConnected())
            {
                throw ExceptionHandler.GetNotConnectedError();
            }
        }

        public static bool IsConnected([NotNull] this INetworkMonitor source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Waiting first means the flag test below runs on the state left after any refresh.
            source.WaitUntilNotRefreshing();
            // Every bit of CustomerServer must be set; other flags set alongside it don't change
            // the result.
            return (source.ConnectionState & NetworkConnectionStates.CustomerServer) == NetworkConnectionStates.CustomerServer;
        }

        public static bool IsForced([NotNull] this INetworkMonitor source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            return (source.ConnectionState & NetworkConnectionStates.Network) == NetworkConnectionStates.Network;
        }

        public static bool IsInternetConnection([NotNull] this INetworkMonitor source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            return (source.ConnectionState & NetworkConnectionStates.Internet) == NetworkConnectionStates.Internet;
        }

        public static bool IsNetworkConnection([NotNull] this INetworkMonitor source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            return (source.ConnectionState & NetworkConnectionStates.Network) == NetworkConnectionStates.Network;
        }

        public static void WaitUntilNotRefreshing([NotNull] this INetworkMonitor source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Exact equality, not a flag test: a state combining Refreshing with other flags ends
            // the loop at once.
            while (source.ConnectionState == NetworkConnectionStates.Refreshing)
            {
                // Pumping Windows Forms messages keeps a UI thread responsive between 500 ms
                // polls; the loop has no time limit and runs as long as the state stays
                // Refreshing.
                Application.DoEvents();
                Thread.Sleep(500);
            }
        }
    }
}
