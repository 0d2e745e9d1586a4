using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Vellalor.Activity.Repositories;
using Vellalor.Activity.Security;

namespace Vellalor.Activity.Engine
{
    /// <summary>
    /// Contains Information needed to Execute a Job
    /// </summary>
    public class JobInformation
    {
        public string CustomerName { get; }

        public string EnvironmentName { get; }

        public IRepository InitialRepository { get; set; }

        public string JobName { get; }

        public string Password { get; }

        public string UserName { get; }

        /// <summary>
        /// ctor for JobInformation
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="customerName"></param>
        /// <param name="environmentName"></param>
        /// <param name="jobName"></param>
        public JobInformation(string userName, string password, string customerName, string environmentName, string jobName) 
            : this(userName, password, customerName, environmentName, jobName, null)
        {
        }

        /// <summary>
        /// ctor for JobInformation with InitialRepository
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="customerName"></param>
        /// <param name="environmentName"></param>
        /// <param name="jobName"></param>
        /// <param name="initialRepository"></param>
        public JobInformation(string userName, string password, string customerName, string environmentName, string jobName, IRepository initialRepository)
        {
            // All five identity values are required; empty strings pass, only null is rejected.
            UserName = userName ?? throw new ArgumentNullException(nameof(userName));
            Password = password ?? throw new ArgumentNullException(nameof(password));

            CustomerName = customerName ?? throw new ArgumentNullException(nameof(customerName));
            EnvironmentName = environmentName ?? throw new ArgumentNullException(nameof(environmentName));
            JobName = jobName ?? throw new ArgumentNullException(nameof(jobName));

            // Null is allowed; the job then uses its own lazily created repository.
            InitialRepository = initialRepository;
        }
    }

    /// <summary>
    /// Extended Functionality for the JobInformation Class
    /// </summary>
    public static class JobInformationExtends
    {
		/// <summary>
		/// Converts a JobInformation object to ExecutionCredentials
		/// </summary>
		/// <param name="source">The source.</param>
		/// <returns>An ExecutionCredentials object</returns>
		/// <exception cref="ArgumentNullException">Thrown if source isnull</exception>
		internal static ExecutionCredentials CreateExecutionCredentials(this JobInformation source)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			// Copies name and password as given; no validation occurs here.
			return new ExecutionCredentials(source.UserName, source.Password);
		}

		/// <summary>
		/// Asynchronously executes the jobs specified in the JobDef
		/// </summary>
		/// <param name="source">The JobInformation object</param>
		/// <returns>A MemoryStream containing the resulting output file (if any)</returns>
		/// <exception cref="ArgumentNullException">Thrown if source is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if UserName, Password, CustomerName, EnvironmentName, or JobName are not found in <see cref="JobDef"/></exception>
		/// <exception cref="ArgumentException">Thrown if password does not match segregated credentials</exception>
		/// <exception cref="ArgumentException">Thrown if customer name does not match segregated credentials</exception>
		/// <exception cref="ArgumentException">Thrown if customer environment name does not match segregated credentials</exception>
		/// <exception cref="ArgumentException">Thrown if Job Name does not match the configuration for the customer environment</exception>
		public static Task<Stream> InokeAsync(this JobInformation source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Each call builds an engine, which reloads the default NLog configuration.
            var engine = new Vellalor.Activity.Engine.ActivityEngine();
            return engine.InvokeAsync(source);
        }

		/// <summary>
		/// Executes the Jobs specified by userName, password, customerName, jobName and returns a resulting output file 
		/// </summary>
		/// <param name="source">An IEnumerable containing the JobInformation requests</param>
		/// <returns>A MemoryStream containing the resulting output file (if any)</returns>
		/// <exception cref="ArgumentException">Thrown if source is null </exception>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if UserName, Password, CustomerName, EnvironmentName, or JobName are not found in <see cref="JobDef"/></exception> 
		/// <exception cref="ArgumentException">Thrown if password does not match segregated credentials</exception>
		/// <exception cref="ArgumentException">Thrown if customer name does not match segregated credentials</exception>
		/// <exception cref="ArgumentException">Thrown if customer environment name does not match segregated credentials</exception>
		/// <exception cref="ArgumentException">Thrown if Job Name does not match the configuration for the customer environment</exception>
		public static Task<Stream[]> InokeAsync(this IEnumerable<JobInformation> source)
        {
            // A null source throws ArgumentNullException from ToArray, so the null check below
            // only sees materialized arrays.
            var jobs = source as JobInformation[] ?? source.ToArray();
            if (jobs == null || !jobs.Any())
            {
                // The argument message is the parameter name, as nameof is passed as the message.
                throw new ArgumentException(nameof(source));
            }

            // One engine serves all jobs; they start together and results keep input order.
            var engine = new ActivityEngine();
            return Task.WhenAll(jobs.Select(engine.InvokeAsync));
        }
    }
}
