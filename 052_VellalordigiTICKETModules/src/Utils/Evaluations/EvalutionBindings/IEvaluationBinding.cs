using System;
using System.Windows.Data;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations.EvalutionBindings
{
    /// <summary>
    /// Defines an interface for binding from an evaluation to a non-generic, bound-to object.
    /// </summary>
    public interface IEvaluationBinding : IDisposable
    {
        /// <summary>
        /// Gets the converter.
        /// </summary>
        /// <value>
        /// The converter.
        /// </value>
        IValueConverter Converter { get; }

        /// <summary>
        /// Gets the converter parameter.
        /// </summary>
        /// <value>
        /// The converter parameter.
        /// </value>
        object ConverterParameter { get; }

        /// <summary>
        /// Gets the evaluation.
        /// </summary>
        /// <value>
        /// The evaluation.
        /// </value>
        IEvaluation Evaluation { get; }

        /// <summary>
        /// Gets the binding destination.
        /// </summary>
        /// <value>
        /// The binding destination.
        /// </value>
        object BoundTo { get; }
    }

    /// <summary>
    /// Defines an interface for a generic binding from an evaluation to a bound-to object.
    /// </summary>
    public interface IEvaluationBinding<out TBoundTo> : IEvaluationBinding, IDisposable
    {
        /// <summary>
        /// Gets the binding destination.
        /// </summary>
        /// <value>
        /// The binding destination.
        /// </value>
        new TBoundTo BoundTo { get; }
    }

    /// <summary>
    /// Defines an interface for a generic binding from an evaluation to a bound-to object.
    /// </summary>
    public interface IEvaluationBinding<out TEvaluation, out TBoundTo> : IEvaluationBinding<TBoundTo>, IEvaluationBinding, IDisposable where TEvaluation : IEvaluation
    {
        /// <summary>
        /// Gets the evaluation.
        /// </summary>
        /// <value>
        /// The evaluation.
        /// </value>
        new TEvaluation Evaluation { get; }
    }
}
