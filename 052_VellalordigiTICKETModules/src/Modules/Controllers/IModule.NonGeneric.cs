using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Scanning;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Vellalor.digiTICKET.Modules.Modules.Controllers
{
	/// <summary>
	/// Controllers that implement <see cref="IModule"/> are MVC controllers that manage a module.
	/// </summary>
	public interface IModule : INestedController, IVisualController, IHeaderController, IToolBarController, IInputElementsController, IScanProcessor, ICloseApprover
	{
		/// <summary>
		/// Gets the underlying data object which contains the information being edited.
		/// </summary>
		[MustUseReturnValue, NotNull, SuppressMessage("Microsoft.Design", "CA1006", Justification = "This is an abstraction for a type which will be lifted into its first generic parameter.")]
		IModuleDataObject DataObject { get; }
		/// <summary>
		/// Gets the Module Manager.
		/// </summary>
		[MustUseReturnValue, NotNull]
		IModuleManager ModuleManager { get; }
		/// <summary>
		/// Gets the module state.
		/// </summary>
		ModuleStates ModuleState { get; }
		/// <summary>
		/// Gets or sets the <see cref="CultureInfo"/> which will be used to format output.
		/// </summary>
		CultureInfo OutputLocale { get; set; }
		/// <summary>
		/// Occurs when <see cref="OutputLocale"/> has changed.
		/// </summary>
		event EventHandler<ValueChangedFromEventArgs<CultureInfo>> OutputLocaleChanged;
		/// <summary>
		/// Begins an asynchronous operation to write a module's data object and associated image.
		/// </summary>
		[MustUseReturnValue, NotNull]
		IAsyncResult BeginWrite(AsyncCallback callback, object state);
		/// <summary>
		/// Ends an asynchronous operation to write a module's data object and associated image.
		/// </summary>
		void EndWrite(IAsyncResult ar, out Exception error);
		/// <summary>
		/// Loads the module's data object with <paramref name="value"/>.
		/// </summary>
		/// <param name="value"></param>
		void Load([NotNull] IModuleDataObject value);
		/// <summary>
		/// Creates a new module's data object and associated image.
		/// </summary>
		void New();
		/// <summary>
		/// Reloads <see cref="IModule{TDataObject}.DataObject"/>.
		/// </summary>
		void ReloadDataObject();
	}
}
