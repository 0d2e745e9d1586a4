using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Diagnostics.CodeAnalysis;

namespace Vellalor.digiTICKET.Modules.Modules.Controllers
{
	/// <summary>
	/// Controllers that implement <see cref="IModule"/> are MVC controllers that manage a module.
	/// </summary>
	public interface IModule<out TDataObject> : IModule
		where TDataObject : IModuleDataObject
	{
		/// <summary>
		/// Gets the underlying data object which contains the information being edited.
		/// </summary>
		[MustUseReturnValue, NotNull, SuppressMessage("Microsoft.Design", "CA1006", Justification = "This is an abstraction for a type which will be lifted into its first generic parameter.")]
		new TDataObject DataObject { get; }
	}
}
