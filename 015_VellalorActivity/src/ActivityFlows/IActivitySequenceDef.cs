/*
 * Describes one step of a flow: the activity it runs, the Next and Failure steps it links to, and
 * the collection holding it.
 */
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.Activity.ActivityFlows
{
  public interface IActivitySequenceDef : IActivityKey, IXmlConvertible
  {
    /// <summary>
    /// ActivitySequenceDefCollection.Add assigns this when the step is added.
    /// </summary>
    ActivitySequenceDefCollection SequenceDefs { set; get; }
    IActivityDef ActivityDef { get; }
    IActivitySequenceDef Next { get; }
    IActivitySequenceDef Failure { get; }
  }
}
