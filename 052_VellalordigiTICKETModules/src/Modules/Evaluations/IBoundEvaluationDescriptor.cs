/*
 * Binds an evaluation to a target through a System.Windows.Data value converter and its parameter.
 */
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets;
using System.Windows.Data;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations
{
	public interface IBoundEvaluationDescriptor
	{
		IValueConverter Converter { get; }
		object ConverterParameter { get; }
		IEvaluation Evaluation { get; }
		EvaluationTarget Target { get; }
	}
}
