/*
 * Adds a typed Target that hides the base property and casts the object the constructor stored
 * back to TTarget.
 */
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets
{
    public abstract class EvaluationTarget<TTarget> : EvaluationTarget
    {
        public new TTarget Target
        {
            get { return (TTarget)base.Target; }
        }

        protected EvaluationTarget(TTarget target)
            : base(target)
        {
        }
    }
}
