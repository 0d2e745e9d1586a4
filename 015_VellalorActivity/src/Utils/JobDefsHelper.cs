/*
 * Fetches job definitions for a user from a web API: the password is encrypted, sent with the
 * other criteria as escaped query values, and the JSON reply is read into JobView objects.
 * GetAllowedJobDefinition builds on the single-job lookup and further deserializes the view's
 * Value text into an IJobDef through JobDefFormatter. Calls block on the async HTTP tasks with
 * Wait, and a non-success status yields null rather than an exception.
 */
using System.Collections.Generic;
using Vellalor.Activity.Definitions;
using Vellalor.Activity.Security.Encryption;
using System;
using Vellalor.Activity.Utils.Encoding;
using System.Text;
using System.Web.Script.Serialization;
using IO = System.IO;

namespace Vellalor.Activity.Utils
{
	public class JobDefsHelper
	{
        private const string API_QUERY_STRING_FORMAT = @"api/JobDefinition?username={0}&password={1}&customerName={2}&environmentName={3}&jobName={4}";
        private const string API_QUERY_STRING_FORMAT2 = @"api/JobDefinition?username={0}&password={1}";

        public static IJobDef GetAllowedJobDefinition(string userName, string password, string customerName, string environmentName, string jobName)
        {
            if (string.IsNullOrEmpty(customerName)) throw new ArgumentNullException("customerName");
            if (string.IsNullOrEmpty(environmentName)) throw new ArgumentNullException("environmentName");
            if (string.IsNullOrEmpty(jobName)) throw new ArgumentNullException("jobName");
            if (string.IsNullOrEmpty(userName)) throw new ArgumentNullException("userName");
            if (string.IsNullOrEmpty(password)) throw new ArgumentNullException("password");

            JobView jobview = GetAllowedJobDefinitionConfiguration(userName, password, customerName, environmentName, jobName);

            // A null view comes from a non-success status or from a reply body that deserializes
            // to null.
            if (jobview == null)
            {
                throw new InvalidOperationException("JobDefinition not found for the provided criteria.");
            }

            //Parse and deserialize xml
            using (IO.MemoryStream stream = new IO.MemoryStream(VellalorEncoding.Default.GetBytes(jobview.Value)))
            {
                // Value is turned into bytes with VellalorEncoding.Default before the formatter
                // reads it; the cast throws InvalidCastException if the result does not implement
                // IJobDef.
                return (IJobDef)new JobDefFormatter().Deserialize(stream);
            }
        }

        public static JobView GetAllowedJobDefinitionConfiguration(string username, string password, string customerName, string environmentName, string jobName)
        {
            JobView jobview = null;
            // The encrypted form, not the plain password, is both given to the client factory and
            // placed in the query string.
            string encryptedPassword = EncryptionHelper.Encrypt(password);

            using (System.Net.Http.HttpClient client = WebApiClientFactory.Create(username, encryptedPassword))
            {
                string requestUri = string.Format(API_QUERY_STRING_FORMAT, Uri.EscapeDataString(username), Uri.EscapeDataString(encryptedPassword), Uri.EscapeDataString(customerName), Uri.EscapeDataString(environmentName), Uri.EscapeDataString(jobName));

                var response = client.GetAsync(requestUri);
                // Wait blocks the calling thread, and a transport failure is rethrown here as an
                // AggregateException.
                response.Wait();
                if (response.Result.IsSuccessStatusCode)
                {
                    var result = response.Result.Content.ReadAsStringAsync();
                    result.Wait();
                    jobview = new JavaScriptSerializer().Deserialize<JobView>(result.Result);
                }

                return jobview;
            }
        }

        public static List<JobView> GetAllowedJobDefinitionConfigurations(string username, string password)
        {
            // Stays null, not an empty list, when the status is not successful, so callers must
            // check for null.
            List<JobView> ret = null;
            string encryptedPassword = EncryptionHelper.Encrypt(password);

            using (System.Net.Http.HttpClient client = WebApiClientFactory.Create(username, encryptedPassword))
            {
                string requestUri = string.Format(API_QUERY_STRING_FORMAT2, Uri.EscapeDataString(username), Uri.EscapeDataString(encryptedPassword));

                var response = client.GetAsync(requestUri);
                response.Wait();
                if (response.Result.IsSuccessStatusCode)
                {
                    var result = response.Result.Content.ReadAsStringAsync();
                    result.Wait();
                    ret = new JavaScriptSerializer().Deserialize<List<JobView>>(result.Result);
                }

                return ret;
            }
        }
    }
}
