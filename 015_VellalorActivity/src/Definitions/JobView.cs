/*
 * Settable data holder that pairs customer, environment and job names with a value and an active
 * flag.
 */
namespace Vellalor.Activity.Definitions
{
    public class JobView
    {
        public string CustomerName { get; set; }
        public string EnvironmentName { get; set; }
        public string JobName { get; set; }
        public string Value { get; set; }
        public bool Active { get; set; }
    }
}
