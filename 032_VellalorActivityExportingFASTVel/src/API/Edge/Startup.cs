/*
 * Serves as an entry point that takes a JSON request, reads user, password, customer, environment
 * and job names plus an optional initial repository, builds a JobInformation from them and runs
 * its InokeAsync job. A non-empty result stream is deserialized and returned as a string, and so
 * is printed. An exception raised while running the job or reading its stream is printed, and its
 * text is returned in place of a result.
 */
using Vellalor.Activity.Engine;
using Vellalor.Activity.Repositories;
using System.Threading.Tasks;
using Vellalor.Activity.Exporting.FAST.VelriRix.Objects;
using Vellalor.Activity.Utils;
using System;
using static Vellalor.Activity.Utils.Extensions.ExtensionMethods;
using System.Web.Script.Serialization;
using System.Collections.Generic;

namespace Vellalor.Activity.Exporting.FAST.VelriRix.API.Edge
{
    public class Startup
    {
        /// <summary>
        /// The input's ToString form is taken as the JSON. The method has no await, so all work
        /// finishes before the task is returned.
        /// </summary>
        public async Task<object> Invoke(object input)
        {
            return RunActivityEngine(input.ToString());
        }

        public string RunActivityEngine(string json)
        {
            string result = null;
            var deserializedJson = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
            // Each of these keys must be present, since the dictionary indexer throws
            // KeyNotFoundException, and a null value fails on ToString; neither case is caught
            // here.
            string userName = deserializedJson["userName"].ToString();
            string password = deserializedJson["password"].ToString();
            string customerName = deserializedJson["customerName"].ToString();
            string environmentName = deserializedJson["environmentName"].ToString();
            string jobName = deserializedJson["jobName"].ToString();
            var initialRepositoryString = deserializedJson["initialRepository"];
            IRepository initialRepository = null;
            // JavaScriptSerializer yields a nested JSON object as a Dictionary<string, object>;
            // any other value, including null, leaves initialRepository null.
            var initialRepositoryDictionary = initialRepositoryString as Dictionary<string, object>;
            if (initialRepositoryDictionary != null)
            {
                initialRepository = new Repository();
                // Each top-level entry is wrapped in a RepositoryItem under the same key, added
                // through the key/value pair collection interface.
                foreach (var item in initialRepositoryDictionary)
                {
                    ((ICollection<KeyValuePair<string, RepositoryItem>>)initialRepository).Add(new KeyValuePair<string, RepositoryItem>(item.Key, new RepositoryItem(false, item.Value)));
                }

            }
            var jobInformation = new JobInformation(userName, password, customerName, environmentName, jobName, initialRepository);

            try
            {
                var jsonStream = jobInformation.InokeAsync().Await();
                // A null or zero-length stream leaves result null, which is what gets returned.
                if (jsonStream != null && jsonStream.Length > 0)
                {
                    result = ((object)jsonStream.Deserialize()).ToString();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("error!" + ex);
                result = ex.ToString();
            }
            Console.WriteLine("Output : " + result);
            return result;
        }


    }
}
