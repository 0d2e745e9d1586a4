using System;

namespace Vellalor.digiTICKET.AutoUpdater
{
  /// <summary>
  /// Thrown when a program the update must close is still running at install time.
  /// </summary>
  public class MatchingProcessExecutingException : InvalidOperationException
  {
    public MatchingProcessExecutingException(string[] processNames)
      : base(string.Format("Cannot install while running: {0}", string.Join(", ", processNames)))
    {
    }
  }
}
