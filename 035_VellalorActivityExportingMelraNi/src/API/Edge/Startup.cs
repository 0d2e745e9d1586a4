/*
 * Parses a JSON object holding credentials, customer, environment and job names, runs the job they
 * describe, and returns its deserialized output as a string, or the exception text if running it
 * fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

using Vellalor.Activity.Engine;
using Vellalor.Activity.Utils;
using Vellalor.Activity.Utils.Extensions;

namespace Vellalor.Activity.Exporting.MelraNia.API.Edge
{
    public class Startup
    {
        public async Task<object> Invoke(object input)
        {
            // The method never awaits, so the task it returns has already completed by the time
            // the caller gets it.
            return RunActivityEngine(input.ToString());
        }
        
        public string RunActivityEngine(string json)
        {
            string output = null;

            Dictionary<string, object> dictionary = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
            // A missing key throws here, before the try block, so that error reaches the caller
            // instead of being returned as text.
            string userName = dictionary["userName"].ToString();
            string password = dictionary["password"].ToString();
            string customerName = dictionary["customerName"].ToString();
            string environmentName = dictionary["environmentName"].ToString();
            string jobName = dictionary["jobName"].ToString();
            JobInformation jobInfo = new JobInformation(userName, password, customerName, environmentName, jobName);

            try
            {
                Stream stream = jobInfo.InokeAsync().Await();

                // A null or zero-length stream leaves output null, and null is returned.
                if (stream != null && stream.Length > 0)
                    output = ((object)Serialization.Deserialize(stream)).ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine("error!" + ex?.ToString());
                // A failure is returned as text rather than rethrown.
                output = ex.ToString();
            }

            Console.WriteLine("Output : " + output);
            return output;
        }
    }
}
