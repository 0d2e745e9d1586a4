/*
 * Combines a nested toolbar controller with scan processing, selection-change notification and
 * System.ServiceModel extension hooks, so one object acts as a child controller, an extension of a
 * modules session and the holder of selected summary items.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Modules.Scanning;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.SummaryItems.Controllers
{
    public interface ISummaryItems : INestedController, IToolBarController, IExtensibleObject<ISummaryItems>, IExtension<IModulesSession>,
        IChildOf<IController>, IScanProcessor, INotifySelectedItemsChanged<ISummaryItem>
    {
        /// <summary>
        /// Includes 'direct-hits' lacking warnings and grants.
        /// </summary>
        IList<ISummaryItem> SelectedItems { get; set; }
    }
}
