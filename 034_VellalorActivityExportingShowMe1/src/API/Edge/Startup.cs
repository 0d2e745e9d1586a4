/*
 * Entry point that takes a request object, reads its JSON text for five required keys (userName,
 * password, customerName, environmentName, jobName) and builds a JobInformation from them. It runs
 * the job through InokeAsync and, when the result stream is non-empty, turns it into text with
 * Serialization.Deserialize. An exception from the job comes back as its text instead, and either
 * outcome is printed to the console before being returned.
 */
using System.IO;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Vellalor.Activity.Engine;
using Vellalor.Activity.Utils;
using Vellalor.Activity.Utils.Extensions;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.API.Edge
{
    public class Startup
    {
        public async Task<object> Invoke(object input)
        {
            return RunActivityEngine(input.ToString());
        }

        public string RunActivityEngine(string json)
        {
            string ret = null;

            // JSON parsing and the key reads sit outside the try, so bad JSON or a missing key
            // throws to the caller instead of coming back as text.
            var dictionary = new JavaScriptSerializer().Deserialize<System.Collections.Generic.Dictionary<string, object>>(json);


            var userName = dictionary["userName"].ToString();
            var password = dictionary["password"].ToString();
            var customerName = dictionary["customerName"].ToString();
            var environmentName = dictionary["environmentName"].ToString();
            var jobName = dictionary["jobName"].ToString();


            JobInformation jobInfo = new JobInformation(userName, password, customerName, environmentName, jobName);
            try
            {
                Stream resultStream = jobInfo.InokeAsync().Await();

                // A null or zero-length stream leaves ret null, so an empty job result returns
                // null rather than an empty string.
                if (resultStream != null && resultStream.Length > 0)
                {
                    ret = Serialization.Deserialize(resultStream).ToString();
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("error!" + ex);
                ret = ex.ToString();
            }

            System.Console.WriteLine("Output : " + ret);

            return ret;
        }

    }
}
