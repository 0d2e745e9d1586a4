/*
 * Walks a controller hierarchy lazily in two directions: upward along each Owner link and downward
 * along each SelectedController link. The self-including variants yield the source first, then the
 * chain. The extension methods reuse the downward walk and flatten the collections
 * ExtensionManager reports per controller, skipping controllers without one.
 */
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Mvc {
    public static class NestedControllerExtends {
        public static IEnumerable<object> GetAncestors(this INestedController source) {
            object controller = source;
            // The owner is yielded even if it is not an INestedController; the loop then stops
            // there, as it does on a null Owner.
            while (controller is INestedController && (controller = ((INestedController)controller).Owner) != null) {
                yield return controller;
            }
        }

        public static IEnumerable<object> GetAncestorsAndSelf(this INestedController source) {
            yield return source;
            foreach (object controller in source.GetAncestors()) yield return controller;
        }

        public static IEnumerable<object> GetDescendants(this INestedController source) {
            object controller = source;
            // Only the selected path is followed, one child per level; a source that is not an
            // ISelectableController yields nothing.
            while (controller is ISelectableController && (controller = ((ISelectableController)controller).SelectedController) != null) {
                yield return controller;
            }
        }

        public static IEnumerable<object> GetDescendantsAndSelf(this INestedController source) {
            yield return source;
            foreach (object controller in source.GetDescendants()) yield return controller;
        }

        public static IEnumerable<object> GetDescendantExtensions(this INestedController source) {
            foreach (object controller in source.GetDescendants()) {
                IEnumerable extensions;
                if (!ExtensionManager.TryGetExtensionCollection(controller, out extensions)) continue;
                foreach (object extension in extensions) yield return extension;
            }
        }

        public static IEnumerable<object> GetDescendantAndSelfExtensions(this INestedController source) {
            IEnumerable extensions;
            // The source's own extensions come before those of its descendants.
            if (ExtensionManager.TryGetExtensionCollection(source, out extensions))
                foreach (object extension in extensions) yield return extension;
            foreach (object extension in source.GetDescendantExtensions()) yield return extension;
        }
    }
}
