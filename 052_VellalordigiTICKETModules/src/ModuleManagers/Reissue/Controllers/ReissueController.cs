/*
 * Runs a two-stage asynchronous reissue in the Begin/End pattern: TryInvoke on this controller
 * first yields the items of a descriptor to reissue, then the module manager creates a new module
 * and the descriptor applies the chosen items from the source data object to that module's data
 * object. BeginReissue creates one AsyncResult and passes it as state through each callback. Its
 * ObjectBuffer carries the source item, the descriptor and later the selected items, so each stage
 * reads what the one before it stored. A failure or cancellation at any stage is stored as that
 * result's Error and is returned by EndReissue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue.Controllers
{
    public class ReissueController : FormControllerBase<ReissueView>, IReissueController
    {
        #region Enums

        private enum CommandType
        {
            Reissue
        }

        #endregion

        #region Constants

        private const string VIEW_CAPTION = "Reissue Ticket";

        /// <summary>
        /// Keys into the shared ObjectBuffer: BeginReissue writes the first two,
        /// OnBeginGetSelectedItemsCallback writes the third, and OnBeginCreateModuleCallback reads
        /// all three back.
        /// </summary>
        private const string KEY_MODULE_DATA_OBJECT = "ModuleDataObject";
        private const string KEY_REISSUE_DESCRIPTOR = "ReissueDescriptor";
        private const string KEY_SELECTED_ITEMS = "SelectedItems";

        #endregion

        #region Fields

        /// <summary>
        /// Maps each command type to a lambda that builds its command; TryCreateView gives the
        /// Reissue command to the view as its OK command.
        /// </summary>
        private readonly SynchronizedCommandDictionary<CommandType> _Commands;

        #endregion

        #region Constructors

        public ReissueController([NotNull] IModuleManager moduleManager)
        {
            // Rejected here because both module creation and its completion go through the
            // manager.
            if (moduleManager == null) throw new ArgumentNullException("moduleManager");
            ModuleManager = moduleManager;

            _Commands = new SynchronizedCommandDictionary<CommandType>
            {
                {CommandType.Reissue, () => new DelegateCommand(OnReissue)},
            };
        }

        #endregion

        #region IReissueController Members
        #region Methods
        #region BeginReissue
        /// <summary>
        /// Null arguments throw here instead of being reported through EndReissue. The AsyncResult
        /// returned here, not the inner one from BeginGetSelectedItems, is the one the caller must
        /// pass to EndReissue.
        /// </summary>
        public IAsyncResult BeginReissue
            ([NotNull] IModuleDataObject item, [NotNull] IReissueDescriptor reissueDescriptor
           , AsyncCallback callback, object state)
        {
            if (item == null) throw new ArgumentNullException("item");
            if (reissueDescriptor == null) throw new ArgumentNullException("reissueDescriptor");

            var asyncResult = new AsyncResult(this, callback, state);

            asyncResult.ObjectBuffer[KEY_MODULE_DATA_OBJECT] = item;
            asyncResult.ObjectBuffer[KEY_REISSUE_DESCRIPTOR] = reissueDescriptor;

            // The outer asyncResult goes in as state, so the callback can find the shared buffer
            // through ar.AsyncState.
            BeginGetSelectedItems(reissueDescriptor, OnBeginGetSelectedItemsCallback, asyncResult);

            return asyncResult;
        }

        /// <summary>
        /// Runs TryGetSelectedItems with the descriptor through AsyncResult.Begin. An override must
        /// stay paired with EndGetSelectedItems, which reads its result.
        /// </summary>
        protected virtual IAsyncResult BeginGetSelectedItems
            ([NotNull] IReissueDescriptor reissueDescriptor, AsyncCallback callback, object state)
        {
            if (reissueDescriptor == null) throw new ArgumentNullException("reissueDescriptor");

            return AsyncResult.Begin<IReissueDescriptor, IEnumerable<IReissueItem>>
                (callback, state, TryGetSelectedItems, reissueDescriptor);
        }
        #endregion

        #region EndReissue
        /// <summary>
        /// Accepts only an AsyncResult that this controller created, then blocks until the chain
        /// finishes and closes it. On failure, error holds the stored exception.
        /// </summary>
        public IModule EndReissue(IAsyncResult ar, out Exception error)
        {
            var asyncResult = ar as AsyncResult;
            if (asyncResult == null || asyncResult.AsyncObject != this)
            {
                throw new InvalidOperationException("Invalid async result");
            }

            var module = (IModule)asyncResult.WaitForCompletion(out error);
            asyncResult.Close();
            return module;
        }

        protected virtual IEnumerable<IReissueItem> EndGetSelectedItems
            (IAsyncResult ar, out Exception error)
        {
            if(ar == null) throw new ArgumentNullException("ar");

            var result = AsyncResult.End<IEnumerable<IReissueItem>>(ar, out error);
            // Turns a null result with no error into OperationCanceledException, so the next stage
            // never goes on with a null item sequence.
            if(error == null && result == null)
            {
                error = new OperationCanceledException();
            }
            return result;
        }
        #endregion
        #endregion
        #endregion

        #region ViewControllerBase<ReissueView> Members
        #region Properties
        protected IModuleManager ModuleManager { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Detaches the OK command before the base tears down the view, so the view no longer holds
        /// the controller's command.
        /// </summary>
        protected override void DestroyView(ReissueView value)
        {
            value.OkCommand = null;
            base.DestroyView(value);
        }

        /// <summary>
        /// The reissue view has no header, status strip or toolbar items; these three overrides
        /// report that none is created.
        /// </summary>
        protected override bool TryCreateHeader(ViewContext context, out Control result)
        {
            result = null;
            return false;
        }

        protected override bool TryCreateStatusStripItems(ViewContext context, out IEnumerable<Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem> result)
        {
            result = null;
            return false;
        }

        protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem> result)
        {
            result = null;
            return false;
        }

        /// <summary>
        /// Always succeeds, wiring the view's OK command to the Reissue delegate so that using it
        /// runs OnReissue.
        /// </summary>
        protected override bool TryCreateView(ViewContext context, out ReissueView result)
        {
            result = new ReissueView(context)
                         {
                             Caption = VIEW_CAPTION,
                             OkCommand = _Commands[CommandType.Reissue]
                         };
            return true;
        }
        #endregion
        #endregion

        #region Event handlers

        /// <summary>
        /// Final stage: ends module creation, has the descriptor apply the selected items to the
        /// new module's data object and reloads the module. An exception from creation or from the
        /// reissue is caught and completes the outer result with that error instead of the module.
        /// </summary>
        private void OnBeginCreateModuleCallback(IAsyncResult ar)
        {
            var asyncResult = ar.AsyncState as AsyncResult;
            if (asyncResult == null || asyncResult.AsyncObject != this)
            {
                throw new InvalidOperationException("Invalid async result");
            }
            var objectBuffer = asyncResult.ObjectBuffer;
            Exception exception;

            try
            {
                var module = ModuleManager.EndCreateModule(ar, out exception);
                // Rethrown so the shared catch below records it the same way as the failures that
                // follow.
                if (exception != null) throw exception;

                var item = (IModuleDataObject)objectBuffer[KEY_MODULE_DATA_OBJECT];
                var selectedItems = (IReadOnlyCollection<IReissueItem>)objectBuffer[KEY_SELECTED_ITEMS];
                var reissueDescriptor = (IReissueDescriptor)objectBuffer[KEY_REISSUE_DESCRIPTOR];

                reissueDescriptor.ReissueSelectedItems(item, selectedItems, module.DataObject);
                module.ReloadDataObject();

                asyncResult.Complete(true, module);
            }
            catch(Exception exc)
            {
                exception = exc;
            }
            if(exception != null)
            {
                asyncResult.Error = exception;
                asyncResult.Complete(true);
            }
        }

        /// <summary>
        /// First-stage callback. On success it stores the items as a read-only collection and
        /// starts module creation. A selection error or cancellation, or an exception from starting
        /// creation, completes the outer result with that error.
        /// </summary>
        private void OnBeginGetSelectedItemsCallback(IAsyncResult ar)
        {
            // The state must be the outer AsyncResult from BeginReissue; anything else means the
            // callback belongs to another operation.
            var asyncResult = ar.AsyncState as AsyncResult;
            if (asyncResult == null || asyncResult.AsyncObject != this)
            {
                throw new InvalidOperationException("Invalid async result");
            }
            var objectBuffer = asyncResult.ObjectBuffer;

            Exception exception;
            var selectedItems = EndGetSelectedItems(ar, out exception);
            if(exception == null)
            {
                try
                {
                    objectBuffer[KEY_SELECTED_ITEMS] = selectedItems.AsReadOnlyCollection();
                    ModuleManager.BeginCreateModule(OnBeginCreateModuleCallback, asyncResult);
                    // Returning leaves the outer result open, so that OnBeginCreateModuleCallback
                    // completes it.
                    return;
                }
                catch(Exception exc)
                {
                    exception = exc;
                }
            }
            if(exception != null)
            {
                asyncResult.Error = exception;
                asyncResult.Complete(true);
            }
        }

        /// <summary>
        /// Handler for the view's OK command. It requires at least one selected item, has the
        /// descriptor validate the selection, logs it, and closes the view with the list as its
        /// result and DialogResult.OK. Any failure goes to ExceptionHandler before Close is
        /// reached.
        /// </summary>
        private void OnReissue()
        {
            try
            {
                ReissueView view;
                if (!TryGetExistingView(out view)) throw new InvalidOperationException("View does not exist");

                IEnumerable<IReissueItem> availableItems;
                var selectedItems = view.SelectedItems;
                if (selectedItems == null || !selectedItems.TryGetAny(out availableItems))
                {
                    throw new ValidationException("Please select at least one item.");
                }

                var selectedItemList = availableItems.AsReadOnlyCollection();
                // The view's first argument is cast to the descriptor; a mismatched type throws
                // InvalidCastException, which the general catch hands to ExceptionHandler.
                var reissueDescriptor = (IReissueDescriptor) view.Args[0];

                reissueDescriptor.ValidateSelectedItems(selectedItemList);

                Log.Add(string.Format("Items selected to Reissue - {0}", string.Join(", ", selectedItemList)), LogMessageType.Information);

                Close(selectedItemList, DialogResult.OK);
            }
            catch (System.Reflection.TargetInvocationException exc)
            {
                // The handler gets the inner exception rather than the reflection wrapper.
                ExceptionHandler.Handle(exc.InnerException);
            }
            catch (Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }

        #endregion

        /// <summary>
        /// Uses the existing view's control as owner when there is one, otherwise an empty context,
        /// and invokes this controller with the descriptor. A false result with no error becomes
        /// OperationCanceledException.
        /// </summary>
        private bool TryGetSelectedItems
            (IReissueDescriptor reissueDescriptor, out Exception error
           , out IEnumerable<IReissueItem> result)
        {
            Control owner;
            var viewContext = TryGetExistingView(out owner)
                ? ViewContext.FromOwner(owner)
                : ViewContext.Empty;
            var hasResult = this.TryInvoke(viewContext, reissueDescriptor, out error, out result);
            if (!hasResult && error == null) error = new OperationCanceledException();
            return hasResult;
        }
    }
}
