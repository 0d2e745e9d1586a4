/*
 * Console entry point that runs an activity job from one of three configuration sources, tried in
 * a fixed order until one reports success. A JSON first argument is preferred, then developer
 * mode, which opens ActivityEngineForm, and finally appSettings. The two job-running modes build a
 * JobInformation, wait on InokeAsync, and print the deserialized response when one comes back.
 * Failures end in Main's catch and are logged rather than rethrown.
 */
using NLog;
using Vellalor.Activity.Application.Internal;
using Vellalor.Activity.Engine;
using Vellalor.Activity.Repositories;
using Vellalor.Activity.Security.Encryption;
using Vellalor.Activity.Utils;
using Vellalor.Activity.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace Vellalor.Activity.Application
{
    class Program
    {
        private static readonly Logger _Logger = LogManager.GetLogger("ApplicationLogger");

        static void Main(string[] args)
        {
            try
            {
                _Logger.Info("Application Started");

                // Short-circuit order matters: once a mode returns true the later ones are not
                // tried, and if all return false the exception thrown here is logged below.
                if (!TryArgMode(args) && !TryDeveloperMode() && !TryAppConfigMode())
                {
                    throw new InvalidOperationException("No Valid Configuration found");
                }
            }
            catch (Exception ex)
            {
                _Logger.Error(ex);
            }
            finally
            {
                _Logger.Info("Application Ended");
            }
        }

        /// <summary>
        /// Reads credentials and job names from appSettings, decrypting the stored password before
        /// use, unlike the argument mode. Any exception, including one from running the job, yields
        /// false.
        /// </summary>
        private static bool TryAppConfigMode()
        {
            Exception exception = null;
            try
            {
                var userName = ConfigurationManager.AppSettings["userName"];
                var password = ConfigurationManager.AppSettings["password"];
                var customerName = ConfigurationManager.AppSettings["customerName"];
                var environmentName = ConfigurationManager.AppSettings["environmentName"];
                var jobName = ConfigurationManager.AppSettings["jobName"];

                JobInformation jobInformation = new JobInformation(
                    userName,
                    EncryptionHelper.Decrypt(password),
                    customerName,
                    environmentName,
                    jobName,
                    null);
                var response = jobInformation.InokeAsync().Await();
                if (response != null)
                {
                    Console.WriteLine("Job Output: " + response.Deserialize());
                }
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            return exception == null;
        }

        /// <summary>
        /// Expects args[0] to be a JSON object with userName, password, customerName,
        /// environmentName and jobName; a missing key throws KeyNotFoundException. With no
        /// arguments it returns false, but on failure it rethrows, so Main logs the error and the
        /// other modes are skipped.
        /// </summary>
        private static bool TryArgMode(string[] args)
        {
            Exception exception = null;
            if (args.Any())
            {
                try
                {
                    var jsArgs = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(args[0]);
                    var userName = jsArgs["userName"].ToString();
                    var password = jsArgs["password"].ToString();
                    var customerName = jsArgs["customerName"].ToString();
                    var environmentName = jsArgs["environmentName"].ToString();
                    var jobName = jsArgs["jobName"].ToString();
                    jsArgs.TryGetValue("initialRepository", out object repo);

                    IRepository repository = null;
                    // Only a nested JSON object deserializes to a dictionary; any other
                    // initialRepository value, or none, leaves the repository null. For example
                    // {"initialRepository":{"a":1}} yields one item keyed a holding 1, flagged
                    // false.
                    if (repo is Dictionary<string, object> dictionary)
                    {
                        repository = new Repository();
                        foreach (KeyValuePair<string, object> kvp in dictionary)
                        {
                            repository.Add(new KeyValuePair<string, RepositoryItem>(kvp.Key, new RepositoryItem(false, kvp.Value)));
                        }
                    }
                    JobInformation jobInformation = new JobInformation(
                        userName,
                        password,
                        customerName,
                        environmentName,
                        jobName,
                        repository);

                    var response = jobInformation.InokeAsync().Await();
                    if (response != null)
                    {
                        Console.WriteLine("Job Output: " + response.Deserialize());
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                    throw;
                }
            }
            else
            {
                exception = new ArgumentException("No Args found");
            }

            return exception == null;
        }

        private static bool TryDeveloperMode()
        {
            Exception exception = null;
            try
            {
                // An empty or absent setting throws, so developer mode reports false; a non-empty
                // value that differs from the literal below returns true without opening the form.
                var passwordCrypt = ConfigurationManager.AppSettings["developerModePassword"];
                if (!string.IsNullOrEmpty(passwordCrypt))
                {
                    if (passwordCrypt.Equals("<DEVELOPER_MODE_PASSWORD_ENCRYPTED>"))
                    {
                        System.Windows.Forms.Application.EnableVisualStyles();
                        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                        // Run blocks until the form closes, after which the mode reports success.
                        System.Windows.Forms.Application.Run(new ActivityEngineForm());
                    }
                }
                else
                {
                    throw new ArgumentException("DeveloperMode not allowed");
                }
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            return exception == null;
        }
    }
}
