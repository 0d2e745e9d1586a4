/*
 * Builds a T from records, each given to Append as an id, its field values and a modification
 * date, with BeginBuild and EndBuild bracketing the build.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using System;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems
{
	public interface IEvaluationDataBuilder<T>
	{
		int? Count { get; }
		DateTime? ModifiedDate { get; }

		void Append(int id, object[] values, DateTime modifiedDate);
		void BeginBuild();
		void EndBuild();
		T Read();
	}
}
