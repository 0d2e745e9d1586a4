/*
 * Builds the pieces of an error-report email: it requires a configured sender and recipient,
 * formats a subject from the configured subject, customer name, environment and machine name, then
 * logs the "InputData" text as a warning and wraps it into a body. Any exception along the way is
 * caught and logged as an error, so the activity always reaches OnCompleted.
 */
using System;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.Activity.Common.Activities
{
  public class ErrorEmailReporting : Activity<ErrorEmailReportingDef>
  {
    public ErrorEmailReporting(ErrorEmailReportingDef definition) : base(definition)
    {
    }

    protected override void OnInvoke()
    {
      try
      {
        string errorMessageText;
        string body = "";

        if (string.IsNullOrEmpty(Def.Sender)) 
        { 
          throw new InvalidOperationException("No sender defined for email reporting."); 
        }

        if (string.IsNullOrEmpty(Def.To))
        {
          throw new InvalidOperationException("No recipient dinfed for email reporting");
        }

        var customerName = AppConfig.CustomerName;
        var environment = AppConfig.Environment;
        var serverMachineName = System.Environment.MachineName;
        // A subject of "Failure" yields "Failure:  <customer> (<environment>) - <machine>".
        var subjectFormat = Def.Subject + ":  {0} ({1}) - {2}";

        string subject = string.Format(subjectFormat,customerName,environment,serverMachineName);

        if (TryGetSourceValue<string>("InputData", out errorMessageText))
        {
          Log.Add(errorMessageText, LogMessageType.Warning);

          // Only reached when the source exists; a null value there still gives a readable body.
          body = string.Format("Error: {0}", errorMessageText ?? "No Error in Repository");
        }
      }
      catch (Exception exc)
      {
        Log.Add(exc, "Email Reporting has encounted an error", LogMessageType.Error);
      }
      OnCompleted();
    }
  }
}
