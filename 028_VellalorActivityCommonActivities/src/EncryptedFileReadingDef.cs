/*
 * Describes an activity that reads the "InputData" repository source and writes to the inherited
 * targets plus "OutputData".
 */
using System.Linq;

namespace Vellalor.Activity.Common.Activities
{
  public class EncryptedFileReadingDef : ActivityDef
  {
    protected override string[] RepositorySourceNames
    {
      get { return new string[] { "InputData" }; }
    }

    protected override string[] RepositoryTargetNames
    {
      get
      {
        // Appends to the base targets rather than replacing them.
        return base.RepositoryTargetNames
          .Concat(new[] { "OutputData"})
          .ToArray();
      }
    }
  }
}
