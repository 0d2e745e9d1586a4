using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using NLog;
using Vellalor.Activity.Definitions;
using Vellalor.Activity.Instantiables;
using Vellalor.Activity.Utils;

namespace Vellalor.Activity.Engine
{
    internal class ActivityEngine
    {
        internal ActivityEngine()
        {
            InitializeLogging();
        }

		/// <summary>
		/// Invoke Task For Async calls from JobInformationExtends
		/// </summary>
		/// <param name="jobInformation">The job information.</param>
		/// <returns>Taks containing the invocation result stream</returns>
		internal Task<Stream> InvokeAsync(JobInformation jobInformation)
        {
            if (jobInformation == null)
            {
                throw new ArgumentNullException(nameof(jobInformation));
            }

            return InvokeImplAsync(jobInformation);
        }
        
        /// <summary>
        /// Handles Unhandled Exceptions in the AppDomain
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private static void UnhandledExceptionHandler(object s, UnhandledExceptionEventArgs e)
        {
            var logger = LogManager.GetLogger("EngineLogger");
            logger.Error(e.ExceptionObject as Exception, "{message}", "Unhandled Exception!");
        }

        /// <summary>
        /// Invokes a job within Async context
        /// </summary>
        /// <param name="jobInformation"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        private static async Task<Stream> InvokeImplAsync(JobInformation jobInformation)
        {
            if (jobInformation == null)
            {
                throw new ArgumentNullException(nameof(jobInformation));
            }

            Stream retVal;

            try
            {
                // Add an unhandled exception trapper
                AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;

                // Configuration of Job depends on AppDomain data. Let that process and then execute Job
                var jobDef = JobDefsHelper.GetAllowedJobDefinition(jobInformation.UserName, jobInformation.Password,
                    jobInformation.CustomerName, jobInformation.EnvironmentName, jobInformation.JobName);

                // Disposing the job does not touch the returned stream, which the caller owns.
                using (var job = new Job(jobDef))
                {
	                var credentials = jobInformation.CreateExecutionCredentials();

					retVal = await job.InovkeAsync(jobInformation.InitialRepository, credentials);
                }
            }
            catch (Exception ex)
            {
                // Job failed to declare due to error within the configuration.
                // Serialized like any job output, so the callers' Deserialize reads the text back.
                retVal = new MemoryStream(Serialization.Serialize(ex.ToString()));

                var logger = LogManager.GetLogger("EngineLogger");
                // Any failure, including during the run, is logged with this configuration
                // message.
                logger.Error(ex, "Job Failed due to configuration Error: " + jobInformation.CustomerName + " " + jobInformation.EnvironmentName + " " + jobInformation.JobName);
            }
            finally
            {
                // Remove the handler before we finish up.
                AppDomain.CurrentDomain.UnhandledException -= UnhandledExceptionHandler;
            }


            return retVal;
        }


        /// <summary>
        /// Initializes the ActivityEngine logging by reloading the default NLog configuration
        /// </summary>
        private static void InitializeLogging()
        {
            NLogConfigurationHelper.ReloadDefaultConfiguration();
        }
    }
}
