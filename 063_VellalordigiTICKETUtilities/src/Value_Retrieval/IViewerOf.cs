using System.Collections;

namespace Vellalor.digiTICKET.Utilities.Value_Retrieval
{
	/// <typeparam name="TValue"></typeparam>
	public interface IViewerOf<TValue> : IEnumerable
	{}
}
