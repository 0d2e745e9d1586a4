/*
 * Form controller contract that reissues a module data object asynchronously using a reissue
 * descriptor. EndReissue takes the IAsyncResult from BeginReissue and returns the new IModule or
 * an error.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue.Controllers {
    using Controls;
    using Controls.Mvc.Controllers;
    using Data.DataFramework;
    using Modules.Controllers;
    using System;
    using Utilities.Annotations;

    public interface IReissueController : IFormController {
        IAsyncResult BeginReissue([NotNull] IModuleDataObject item, [NotNull] IReissueDescriptor reissueDescriptor, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);

        IModule EndReissue(IAsyncResult ar, out Exception error);
    }
}
