/*
 * Adds a settable evaluation to the converter-and-parameter pairing so the converter can reach the
 * evaluation.
 */
using Vellalor.digiTICKET.Modules.Utils.Evaluations;

namespace Vellalor.digiTICKET.Modules.Ticket.Utils.Evaluations.EvaulationBuilders.ValueConverterAndParameters {
    internal interface IEvaluationConverterAndParameter : IValueConverterAndParameter {
        IEvaluation Evaluation { get; set; }
    }
}
