using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>
    /// Joining conditions and walking condition trees.
    /// </summary>
    public static class XsqlExtends
    {
        /// <summary>
        /// A condition that holds when either condition holds.
        /// </summary>
        public static ICondition Or([NotNull] this ICondition source, [NotNull] ICondition other)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (other == null) throw new ArgumentNullException("other");

            return new ConditionCollection(LogicalOperator.Or, source, other);
        }

        /// <summary>
        /// The condition, then every condition nested in it, depth first.
        /// </summary>
        public static IEnumerable<ICondition> GetDescendantAndSelfConditions([NotNull] this ICondition source)
        {
            if (source == null) throw new ArgumentNullException("source");

            var conditions = source as IEnumerable<ICondition>;
            return new[] { source }.Concat(conditions != null ? conditions.SelectMany(x => x.GetDescendantAndSelfConditions()) : Enumerable.Empty<ICondition>());
        }
    }
}
