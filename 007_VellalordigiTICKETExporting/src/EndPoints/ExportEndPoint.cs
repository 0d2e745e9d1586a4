using System.Collections.Generic;
using Vellalor.digiTICKET.Exporting.ConnectionsBase.EndPoints;
using Vellalor.digiTICKET.Transformers;

namespace Vellalor.digiTICKET.Exporting.EndPoints
{
	/// <summary>
	/// An export destination kept in the ExportEndPointStore: it receives the data an export made.
	/// </summary>
	public abstract class ExportEndPoint : EndPoint<IEnumerable<IDataInfo>>
	{
	}
}
