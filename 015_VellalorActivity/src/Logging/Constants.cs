/*
 * Fixed string keys grouped into Base, Job and Sequence classes. Because they are const, their
 * values are compiled into callers, so changing one means rebuilding the assemblies that use it.
 */
namespace Vellalor.Activity.Logging {
    public static class Constants {
        public static class Base {
            public const string END_DATE_TIME = "EndDateTime";
            public const string INSTANCE_IDENTIFIER = "InstanceIdentifier";
            public const string START_DATE_TIME = "StartDateTime";
        }

        public static class Job {
            public const string JOB_ID = "JobId";
        }

        public static class Sequence {
            public const string PARENT_INSTANCE_IDENTIFIER = "ParentInstanceIdentifier";
            public const string SEQUENCE_ID = "SequenceId";
        }
    }
}
