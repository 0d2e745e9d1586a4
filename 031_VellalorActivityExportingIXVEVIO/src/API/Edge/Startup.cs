/*
 * Takes a JSON object of credentials, customer, environment and job names, runs that job through
 * JobInformation, and returns its result as a string, or the exception text when the run fails.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using Vellalor.Activity.Engine;
using Vellalor.Activity.Instantiables;
using Vellalor.Activity.Utils;
using Vellalor.Activity.Utils.Extensions;
using System.Web.Script.Serialization;
namespace Vellalor.Activity.Exporting.IXVEVIO.ELBEFEN.API.Edge
{
    public class Startup
    {
        public async Task<object> Invoke(object input)
        {
            // The input is turned into text with ToString, so the caller must pass JSON; the work
            // runs synchronously, and its string is returned as the task's result.
            return RunActivityEngine(input.ToString());
        }
        public string RunActivityEngine(string json)
        {
            string jsonresult = null;
                // These reads sit outside the try, so a missing key throws KeyNotFoundException to
                // the caller instead of becoming the returned text.
                var parameters = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
                string userName = parameters["userName"].ToString();
                string password = parameters["password"].ToString();
                string customer = parameters["customerName"].ToString();
                string envs = parameters["environmentName"].ToString();
                string jobs = parameters["jobName"].ToString();
                JobInformation jobInfo = new JobInformation(userName, password, customer, envs, jobs);
            try
            {
                var returnedResult = jobInfo.InokeAsync().Await();
                // A null or empty result skips conversion and leaves jsonresult null, so null is
                // returned.
                if (returnedResult != null && returnedResult.Length > 0)
                {
                    jsonresult = Serialization.Deserialize(returnedResult).ToString();
                }
            }
            catch (Exception e)
            {

                Console.WriteLine("error!" + e);
                jsonresult = e.ToString();
            }
            Console.WriteLine("Output : " + jsonresult);
            return jsonresult;
        }
    }
}
