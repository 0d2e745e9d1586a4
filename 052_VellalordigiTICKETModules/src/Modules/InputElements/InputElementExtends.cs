namespace Vellalor.digiTICKET.Modules.Modules.InputElements {
    using System;
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Controls;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Binding;
    using Vellalor.digiTICKET.Utilities.Collections.Trees;
    using Vellalor.digiTICKET.Utilities;
    using System.Linq;

    internal static class InputElementExtends {

        #region Members

        public static void ClearValue([NotNull] this IEnumerable<IInputElement> source) {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // Only the outermost distinct elements are cleared, each once, in descending comparer
            // order, so a parent's clear already covers its descendants.
            source.GetBottomMostItems()
                  .OrderByDescending(new InputElementComparer())
                  .ForEach(x => x.ClearValue());
        }

        [NotNull]
        private static IEnumerable<IInputElement> GetBottomMostItems([NotNull] this IEnumerable<IInputElement> source) {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            IEnumerable<IInputElement> target;
            // A single element is itself enumerable, so it is kept as the sole target instead of
            // being expanded into its children.
            var asSingle = source as IInputElement;

            if (asSingle != null) target = new[] {
                                                     asSingle
                                                 };

            else {
                var selected       = source.Distinct().ToArray();
                var childSelection = selected.SelectMany(x => x.GetDescendants()).Distinct().ToArray();
                // Removes any selected element that is also a descendant of another selected one.
                // With A, its child B and C selected, only A and C remain.
                target = selected.Except(childSelection);
            }
            return target;
        }

        public static bool IsActuallyVisible([NotNull] this IInputElement source) {
            // An element counts as visible only when it and every ancestor are visible; a hidden
            // container hides all of its contents.
            return (source.GetAncestorsAndSelf().All(x => x.IsVisible));
        }

        public static void ResetValue([NotNull] this IEnumerable<IInputElement> source) {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // Resets the same outermost set as ClearValue and in the same order, so nested
            // elements are not reset twice.
            source.GetBottomMostItems()
                  .OrderByDescending(new InputElementComparer())
                  .ForEach(x => x.ResetValue());
        }

        /// <summary>
        /// When asFirst is true, the FirstFocus utilization flag is checked; otherwise the Focus
        /// flag is checked. The element must also be editable and unlocked. Without a created view
        /// nothing is focused and false is returned.
        /// </summary>
        public static bool SetFocus(this IInputElement source, bool asFirst) {
            bool result = false;

            if (source.ViewCreated) {

                // An element that cannot take focus itself is treated as a container, and its
                // children are tried in order until one accepts.
                if ((source.IsEditable) &&
                    (((asFirst) && ((source.Utilization & InputElementUtilization.FirstFocus) != 0)) ||
                     ((!asFirst) && ((source.Utilization & InputElementUtilization.Focus) != 0))) &&
                    (source.IsEditable) &&
                    (!source.IsLocked)) {

                    //  This is the actual item
                    if (source.TryGetExistingView(out var control)) {
                        // Focus is given only when the control already exists; this path never
                        // creates a view.
                        FocusManager.SetFocus(control);
                        result = true;
                    }
                }
                else {

                    //  Inspect our children
                    result = source.Any(x => x.SetFocus(asFirst));
                }
            }
            // True only when this element or a descendant actually received focus.
            return (result);
        }

        /// <summary>
        /// Attempts to set the value of the <see cref="IDataBinding" /> attached to the specified <see cref="IInputElement" /> to the specified value.
        /// </summary>
        /// <param name="source">The element.</param>
        /// <param name="dataObject">The data object that should be passed to the <see cref="IDataBinding" /> attached to the <paramref name="source" />.</param>
        /// <param name="value">The value that should be set on the <paramref name="source" />.</param>
        public static void SetValue([NotNull] this IInputElement source, [NotNull] object dataObject, string value) {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            if (dataObject == null)
                throw new ArgumentNullException(nameof(dataObject));
            var db = source.Binding;

            // Without a binding the call is ignored and raises no error.
            if (db != null) db.SetValue(dataObject, value);
        }

        public static void SetValue([NotNull] this IInputElement source, [NotNull] object dataObject, object value) {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            if (dataObject == null)
                throw new ArgumentNullException(nameof(dataObject));
            // Without a type converter, only string values pass through; any other value becomes
            // null before it reaches the binding.
            var asString = source.TypeConverter != null ? source.TypeConverter.ConvertToInvariantString(value) : value as string;
            SetValue(source, dataObject, asString);
        }

        public static bool TryGetValue([NotNull] this IInputElement source, [CanBeNull] object dataObject, out string result) {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            result = null;

            if (dataObject != null) {
                var db = source.Binding;

                // Non-string bound values produce false here, as does a null data object or a
                // missing binding.
                if (db != null) if (db.TryGetValue<object>(dataObject, out var value)) result = value as string;
            }
            return (result != null);
        }

        public static bool TryGetValue([NotNull] this IInputElement source, [CanBeNull] object dataObject, out object result) {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            result = null;

            if (TryGetValue(source, dataObject, out string asString))
                result = source.TypeConverter != null ? source.TypeConverter.ConvertFromInvariantString(asString) : asString;
            return (result != null);
        }

        /// <summary>
        /// Attempts to set the value of the <see cref="IDataBinding" /> attached to the specified <see cref="IInputElement" /> to the specified value.
        /// </summary>
        /// <param name="source">The element.</param>
        /// <param name="dataObject">The data object that should be passed to the <see cref="IDataBinding" /> attached to the <paramref name="source" />.</param>
        /// <param name="value">The value that should be set on the <paramref name="source" />.</param>
        /// <returns><c>true</c> if the value was passed to the binding; otherwise <c>false</c>.</returns>
        public static bool TrySetValue([NotNull] this IInputElement source, object dataObject, string value) {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            var target = false;

            // Unlike SetValue, a null data object returns false instead of throwing.
            if (dataObject != null) {
                var db = source.Binding;

                if (db != null) {
                    db.SetValue(dataObject, value);
                    target = true;
                }
            }
            return (target);
        }

        public static bool TrySetValue([NotNull] this IInputElement source, object dataObject, object value) {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            var asString = source.TypeConverter != null ? source.TypeConverter.ConvertToInvariantString(value) : value as string;
            return (TrySetValue(source, dataObject, asString));
        }
        #endregion
    }
}
