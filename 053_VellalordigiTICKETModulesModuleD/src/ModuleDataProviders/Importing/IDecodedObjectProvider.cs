using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing
{
	/// <summary>
	/// Gives the decoded object an importer's item stands for.
	/// </summary>
	public interface IDecodedObjectProvider : IAssociatedItemProvider<IDecodedObject>
	{
	}
}
