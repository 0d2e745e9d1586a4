using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations
{
	/// <summary>
	/// The evaluations of one lookup, chained in order: each one's choices follow from the item
	/// selected in the one before it.
	/// </summary>
	public interface IEvaluationCollection : IList<IEvaluation>, IDisposable
	{
	}
}
