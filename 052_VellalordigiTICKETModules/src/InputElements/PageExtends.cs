/*
 * Moves values between the input elements of one or more pages and a bound data object, and places
 * keyboard focus on a page's first focusable element. The collection overloads visit pages in
 * order and hand each page to the single-page overloads, which call each input element's own
 * LoadFrom or SaveTo.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Binding;

namespace Vellalor.digiTICKET.Modules.InputElements
{
    internal static class PageExtends
    {
        #region Methods

        internal static void LoadFrom(this IEnumerable<Page> pages, IDataFramework boundObject) {
            foreach (Page page in pages) {
                LoadFrom(page, boundObject);
            }
        }

        internal static void LoadFrom(this Page page, IDataFramework boundObject) {
            foreach (InputElement inputElement in page.InputElements) {
                inputElement.LoadFrom(boundObject);
            }
        }

        internal static void SaveTo(this IEnumerable<Page> pages, IDataFramework boundObject) {
            foreach (Page page in pages) {
                SaveTo(page, boundObject);
            }
        }

        internal static void SaveTo(this Page page, IDataFramework boundObject) {
            foreach (InputElement inputElement in page.InputElements) {
                inputElement.SaveTo(boundObject);
            }
        }

        #endregion Methods

        #region Used functions
        public static void SetFocusToFirstControl(this Page page) {
            // Searches InputElementsWithChildren rather than InputElements, so a nested child
            // element can be chosen. A page with no element that can receive focus leaves focus
            // where it is.
            var focusElement = page.InputElementsWithChildren.FirstOrDefault(x => x.CanReceiveFocus(true));
            if (focusElement != null) {
                digiTICKET.Controls.FocusManager.SetFocus(focusElement.Control);
            }
        }
        #endregion
    }
}
