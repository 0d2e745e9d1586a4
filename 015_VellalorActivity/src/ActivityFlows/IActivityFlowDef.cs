/*
 * Describes a flow as an activity definition with named steps, a starting step and a fallback
 * failure step.
 */
namespace Vellalor.Activity.ActivityFlows
{
  public interface IActivityFlowDef : IActivityDef
  {
    IActivitySequenceDef InitialActivity { get; }
    ActivitySequenceDefCollection SequenceDefs { get; }
    IActivitySequenceDef DefaultFailure { get; }
  }
}
