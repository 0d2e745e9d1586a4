/*
 * Adds settable internet and customer server URIs to a network monitor.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Net
{
  interface IConfigurableNetworkMonitor : INetworkMonitor
  {
    Uri InternetUri { get; set; }
    Uri CustomerServerUri { get; set; }
  }
}
