/*
 * Declares the contract for a signed-in session that exposes location, the scanner and the module
 * managers, and runs three long operations as Begin/End pairs: syncing, syncing the current user,
 * and checking out ticket books. A caller starts an operation with its Begin method and must pass
 * the returned IAsyncResult to the matching End method to get the result and any error.
 */
using Vellalor.digiTICKET.Controls.Hardware.Location;
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticated.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.Scanning;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Vellalor.digiTICKET.Modules.ModuleSessions.Controllers
{
	/// <summary>
	/// IExtensibleObject from System.ServiceModel lets extension objects be attached to the session
	/// at run time.
	/// </summary>
	public interface IModulesSession : IAuthenticatedSession<IOfficer>, IExtensibleObject<IModulesSession>
	{
		[UsedImplicitly]
		void ToggleTheme();

		ILocationProvider LocationProvider { get; }
		IEnumerable<IModuleManager> ModuleManagers { get; }

		IScannerManager Scanner { get; }

		IAsyncResult BeginCheckoutTicketBooks(AsyncCallback callback, object state);
		IAsyncResult BeginSync(AsyncCallback callback, object state);
		IAsyncResult BeginSyncCurrentUser(AsyncCallback callback, object state);
		bool EndCheckoutTicketBooks(IAsyncResult ar, out Exception error);
		string EndSync(IAsyncResult ar, out Exception error);
		void EndSyncCurrentUser(IAsyncResult ar, out Exception error);
	}
}
