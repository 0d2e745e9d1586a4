using System.Collections.Generic;
using Vellalor.Activity.Definitions;
using Vellalor.Activity.Repositories;
using Vellalor.Activity.Utils;

namespace Vellalor.Activity.Instantiables
{
    /// <summary>
    /// Lets an activity read its sequence's Inputs (sources) and write its Outputs (targets) by
    /// name in the job's repository.
    /// </summary>
    public static class ActivityExtends
    {
        public static bool TryGetSourceValue<T>(this IActivity source, string name, out T value)
        {
            return source.ParentSequence.Inputs.TryGetValue(source.ParentSequence.Repository, name, out value);
        }

        public static bool TryGetTargetValue<T>(this IActivity source, string name, out T value)
        {
            return source.ParentSequence.Outputs.TryGetValue(source.ParentSequence.Repository, name, out value);
        }

        public static void SetTargetValue(this IActivity source, string name, object value)
        {
            source.ParentSequence.Outputs.SetValue(source.ParentSequence.Repository, name, value);
        }

        public static bool TrySetTargetValue(this IActivity source, string name, object value)
        {
            return source.ParentSequence.Outputs.TrySetValue(source.ParentSequence.Repository, name, value);
        }

        public static bool TryRemoveSource<T>(this IActivity source, string name, out T value)
        {
            return source.ParentSequence.Inputs.TryRemoveItem(source.ParentSequence.Repository, name, out value);
        }

        /// <summary>
        /// Takes the first entry whose key starts with the input's actual key out of the
        /// repository; false while there is none.
        /// </summary>
        public static bool TryRemoveFirstSourceFuzzy<T>(this IActivity source, string name, out T value)
        {
            value = default(T);
            var repository = source.ParentSequence.Repository;
            if (!source.ParentSequence.Inputs.TryGetFirstFuzzy(repository, name, out KeyValuePair<string, RepositoryItem> item))
            {
                return false;
            }
            lock (repository)
            {
                repository.Remove(item.Key);
            }
            return TypeHelper.TryCast(item.Value.Value, out value);
        }
    }
}
