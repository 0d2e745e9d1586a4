/*
 * Extension helpers for input infos, each of which may or may not exist and wraps an Input that
 * does the actual reading and writing. Tree-wide methods flatten nested infos through
 * GetDescendantsAndSelf, which treats each info as an enumerable of child infos. Most operations
 * skip infos whose Exists is false. Conversions between values and invariant strings go through
 * the info's optional TypeConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
    public static class InputInfoExtends
    {
        /// <summary>
        /// The value of the input read without a type descriptor context.
        /// </summary>
        public static bool TryGetValue<T>([NotNull] this IInputInfo<T> source, out T result) => source.TryGetValue(null, out result);

        /// <summary>
        /// Same context-free read as the overload above, for nullable inputs of value types.
        /// </summary>
        public static bool TryGetValue<T>([NotNull] this INullableInputInfo<T> source, out T result) where T : struct => source.TryGetValue(null, out result);

        public static void ClearValue([NotNull]this IEnumerable<IInputInfo> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // When the sequence is itself one existing info, its Input is cleared directly.
            // Otherwise the Inputs of the existing items are cleared, covering only direct items
            // and not deeper descendants.
            var singleInput = source as IInputInfo;
            if (singleInput != null
                && singleInput.Exists)
            {
                singleInput.Input.ClearValue();
            }
            else
            {
                source.Where(x => x.Exists)
                      .Select(x => x.Input)
                      .ClearValue();
            }
        }

        [NotNull]
        public static IInputInfo FindInput([NotNull]this IEnumerable<IInputInfo> source, string name)
        {
            IInputInfo result;
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // The search runs over the whole tree, in pre-order, comparing Name
            // case-insensitively, and returns the first match. Unlike TryFindInput, it throws
            // InvalidOperationException when nothing matches.
            if (GetDescendantsAndSelf(source).TryGetFirst(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase), out result) == false)
            {
                throw new InvalidOperationException(string.Format("Unable to locate input '{0}'.", name));
            }

            return result;
        }

        public static void ForceSetValue([NotNull]this IInputInfo source, object value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // The lock state is saved and put back, so a locked input stays locked after the
            // forced write. An exception from the Value setter propagates before the lock is
            // restored.
            var isLocked = source.IsLocked;
            source.IsLocked = false;
            source.Value = value;
            source.IsLocked = isLocked;
        }

        public static void ForceSetValue<T>(this IInputInfo<T> source, T value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            var isLocked = source.IsLocked;
            source.IsLocked = false;
            source.Value = value;
            source.IsLocked = isLocked;
        }

        [CanBeNull]
        internal static T GetCombinedValueOrDefault<T>([NotNull]this IEnumerable<IInputInfo> source, Func<IInputInfo, T> getValueDelegate, Func<T, T, T> accumulatorDelegate)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // With no value supplied, the fallback is default(T).
            return source.GetCombinedValueOrDefault(getValueDelegate, accumulatorDelegate, default(T));
        }

        [CanBeNull]
        internal static T GetCombinedValueOrDefault<T>([NotNull]this IEnumerable<IInputInfo> source, Func<IInputInfo, T> getValueDelegate, Func<T, T, T> accumulatorDelegate, T defaultValue)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            IEnumerable<T> results;
            // Values are taken from every existing info in the tree and folded left to right with
            // the accumulator. When TryGetAny reports no values, defaultValue is returned instead.
            return source.GetDescendantsAndSelf()
                         .Where(x => x.Exists)
                         .Select(getValueDelegate)
                         .TryGetAny(out results)
                       ? results.Aggregate(accumulatorDelegate)
                       : defaultValue;
        }

        internal static bool GetCombinedValueOrDefault([NotNull]this IEnumerable<IInputInfo> source, Func<IInputInfo, bool> getValueDelegate, bool defaultValue)
        {
            // Values are combined with logical and, so the result is true only if every existing
            // info yields true. For example, true, false and true give false.
            return source.GetCombinedValueOrDefault(getValueDelegate, (x, y) => x && y, defaultValue);
        }

        internal static bool GetCombinedValueOrDefault([NotNull]this IEnumerable<IInputInfo> source, Func<IInputInfo, bool> getValueDelegate)
        {
            // A tree with no existing info gives false.
            return source.GetCombinedValueOrDefault(getValueDelegate, false);
        }

        [NotNull]
        public static IEnumerable<IInputInfo> GetDescendantsAndSelf([NotNull]this IEnumerable<IInputInfo> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            foreach (var item in source)
            {
                foreach (var item2 in item.GetDescendantsAndSelf())
                {
                    yield return item2;
                }
            }
        }

        [NotNull]
        public static IEnumerable<IInputInfo> GetDescendantsAndSelf([NotNull]this IInputInfo source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Pre-order: the info itself comes first, then each child followed by that child's
            // descendants.
            yield return source;

            // The cast selects the sequence overload, which walks each child recursively. Calling
            // this overload instead would recurse on the same info without end.
            foreach (var child in ((IEnumerable<IInputInfo>)source).GetDescendantsAndSelf())
            {
                yield return child;
            }
        }

        public static bool IsActuallyVisible([NotNull]this IInputInfo source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            var result = false;
            // An info that does not exist is never visible; otherwise its Input decides.
            if (source.Exists)
            {
                result = source.Input.IsActuallyVisible();
            }

            return result;
        }

        public static void ResetValue([NotNull]this IEnumerable<IInputInfo> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Mirrors ClearValue: a single existing info is reset directly, otherwise each
            // existing direct item's Input is reset.
            var singleInput = source as IInputInfo;
            if (singleInput != null
                && singleInput.Exists)
            {
                singleInput.Input.ResetValue();
            }
            else
            {
                source.Where(x => x.Exists)
                      .Select(x => x.Input)
                      .ResetValue();
            }
        }

        internal static void SetValues<T>([NotNull]this IEnumerable<IInputInfo> source, [NotNull]Action<IInputInfo, T> setValueDelegate, T value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (setValueDelegate == null)
            {
                throw new ArgumentNullException("setValueDelegate");
            }

            // Unlike ClearValue and ResetValue, this reaches every existing info in the whole
            // tree, passing the same value to each.
            source.GetDescendantsAndSelf()
                  .Where(x => x.Exists)
                  .ForEach(x => setValueDelegate(x, value));
        }

        public static bool TryClearValue([NotNull]this IInputInfo source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            bool result;
            // A missing input is left untouched and reported as false.
            if (source.Exists)
            {
                source.ClearValue();
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        public static bool TryFindInput([NotNull]this IEnumerable<IInputInfo> source, string name, out IInputInfo result)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Same search as FindInput, but a missing name returns false instead of throwing.
            return source.GetDescendantsAndSelf()
                         .TryGetFirst(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase), out result);
        }

        public static bool TryGetValue([NotNull]this IInputInfo source, object dataObject, out object result)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            var hasResult = false;
            result = null;

            string value;
            // Reading requires an existing info and a non-null data object. The Input reads a
            // string, which the TypeConverter turns into a value from its invariant form, or which
            // is returned as the raw string when there is no converter.
            if (source.Exists
                && dataObject != null
                && source.Input.TryGetValue(dataObject, out value))
            {
                result = source.TypeConverter != null ? source.TypeConverter.ConvertFromInvariantString(value) : value;
                hasResult = true;
            }

            return hasResult;
        }

        public static bool TrySetValue(this IInputInfo source, object dataObject, object value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // The reverse of TryGetValue: the value is converted to an invariant string. Without a
            // converter it goes through "as string", so a non-string value is passed on as null.
            return source.Exists
                  && dataObject != null
                  && source.Input.TrySetValue(dataObject, source.TypeConverter != null ? source.TypeConverter.ConvertToInvariantString(value) : value as string);
        }

        public static bool TryUpdateDataObjectFromInput(this IInputInfo source, object dataObject)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            var result = false;
            if (dataObject != null
                && source.Exists)
            {
                // BaseValue is written without checking what SetValue did, so the result is true
                // whenever the info exists and the data object is non-null.
                source.Input.SetValue(dataObject, source.BaseValue);
                result = true;
            }

            return result;
        }

        [NotNull]
        public static IEnumerable<ValidationResult> Validate([NotNull]this IEnumerable<IInputInfo> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Only top-level items are validated, and Exists is not checked here, unlike the other
            // helpers.
            return source.SelectMany(x => x.Input.Validate());
        }
    }
}
