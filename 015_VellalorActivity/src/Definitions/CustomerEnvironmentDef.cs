using System;
using NLog.Targets;

namespace Vellalor.Activity.Definitions
{
    internal class CustomerEnvironmentDef : ICustomerEnvironmentDef
    {
        /// <summary>
        /// Constructor for the customer environment definition class
        /// </summary>
        /// <param name="name">customer's name</param>
        /// <param name="environment">customer's environment</param>
        internal CustomerEnvironmentDef(string name, string environment)
        {
            // Values are stored as given with no null check.
            Name = name;
            Environment = environment;
        }

        /// <summary>
        /// Name of the operating environment
        /// </summary>
        public string Environment { get; }

        /// <summary>
        /// Name of the customer
        /// </summary>
        public string Name { get; }
    }
}
