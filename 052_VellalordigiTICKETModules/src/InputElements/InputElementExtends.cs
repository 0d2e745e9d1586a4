/*
 * Extension methods that decide how an InputElement behaves on screen and move its value to and
 * from an IDataFramework record. CanReceiveFocus, GetAppliedBackgroundColor and
 * GetActualEnabledStatus each compute their result from the element's own flags and control type.
 * GetUtilization returns a flag set naming the properties a given control type makes use of.
 * CreateBinding builds an XPathBinding for the element's DataElement. LoadFrom and SaveTo walk the
 * element tree, point each element's existing Binding at the record and copy the value across, so
 * they move nothing for elements whose Binding has not been set yet.
 */
using System;
using System.Windows.Data;
using Vellalor.digiTICKET.Controls.Validation;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.InputElementsComplex;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Modules.InputElements
{
    /// <summary>
    /// Stateless helpers; every method reads or writes only the InputElement passed in, its
    /// children, its Module and the bound record.
    /// </summary>
    internal static class InputElementExtends
    {
        #region Public Methods

        /// <summary>
        /// Non-editable elements are rejected first, whatever their type. A visible, editable
        /// CheckBox yields false when asFirstControl is true and true when it is false, so a check
        /// box can take focus but is never chosen as the first control.
        /// </summary>
        public static Boolean CanReceiveFocus(this InputElement element, Boolean asFirstControl)
        {
            if (!element.IsEditable)
            {
                return false;
            }

            switch (element.ControlType)
            {
                case ControlType.TextBox:
                case ControlType.MultiLineTextBox:
                case ControlType.PasswordBox:
                case ControlType.NumericSpinner:
                case ControlType.ComboBox:
                case ControlType.DropDownList:
                case ControlType.DatePicker:
                case ControlType.Button:
                case ControlType.Complex:
                    // Visibility is checked through IsReallyVisible, not a plain visibility flag,
                    // for every focusable type here.
                    return element.IsReallyVisible;

                case ControlType.CheckBox:
                    return !asFirstControl && element.IsReallyVisible;

                // Labels and containers never take focus, even when editable and visible.
                case ControlType.Label:
                case ControlType.Container:
                    return false;

                default:
                    // Any ControlType value not listed above throws rather than falling back to a
                    // default answer.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The checks run in priority order: alert, then scanned, then required. An element that is
        /// both IsAlert and IsRequired gets the alert color, because the first match returns.
        /// </summary>
        public static System.Drawing.Color GetAppliedBackgroundColor(this InputElement element)
        {
            if (element.IsAlert)
            {
                // The colors come from the element's Module, so elements of the same module share
                // one color scheme.
                return element.Module.GetAdjustedAlertColor();
            }
            
            if (element.IsScanned)
            {
                return element.Module.GetAdjustedScannedColor();
            }

            if (element.IsRequired)
            {
                return element.Module.GetAdjustedRequiredColor();
            }

            // With none of the three flags set, the element uses the standard system window
            // background.
            return System.Drawing.SystemColors.Window;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Precondition: DataElement must be non-empty, otherwise ArgumentEmptyException is thrown,
        /// so callers should check GetUtilization's Binding flag or DataElement first.
        /// </summary>
        internal static XPathBinding CreateBinding(this InputElement element)
        {
            if (String.IsNullOrEmpty(element.DataElement))
            {
                throw new ArgumentEmptyException("element");
            }

            XPathBinding retVal;

            // A DataElement recognised by IsCustomCall is not treated as a data path; it gets a
            // special converter instead.
            if (InputElement.IsCustomCall(element.DataElement))
            {
                // The path "/Incident" targets the whole record, so the converter receives the
                // root and resolves the custom call itself.
                retVal = new XPathBinding(typeof (Incident), "/Incident");

                // The lambda captures the retVal variable and reads Source only when invoked, so
                // it sees whatever record is assigned to Source later, such as the one LoadFrom or
                // SaveTo sets, not the source at creation time.
                retVal.Converter = new SpecialBindingConverter(element.Module,
                    element.DataElement,
                    () => (IDataFramework) retVal.Source);
            }
            else
            {
                // For ordinary elements DataElement is used directly as the XPath into the
                // Incident.
                retVal = new XPathBinding(typeof (Incident), element.DataElement);
                // The converter is looked up from the binding's own path, so values at different
                // paths can be converted differently.
                retVal.Converter = ValueConverter.GetConverter(retVal.Path);
            }

            return retVal;
        }

        /// <summary>
        /// Walks the tree depth first, parent before children, copying each bound value from
        /// boundObject into the element.
        /// </summary>
        internal static void LoadFrom(this InputElement element, IDataFramework boundObject)
        {
            if (!String.IsNullOrEmpty(element.DataElement))
            {
                // The binding is reused across records; only its Source changes on each call.
                var binding = element.Binding;

                //this happens if we are initializing BEFORE we have called validate
                if (binding != null)
                {
                    // Source has to be assigned before reading Value, because the value is
                    // resolved against the current source; reversing these lines would read from
                    // the previously bound record.
                    binding.Source = boundObject;
                    element.Value = (String) binding.Value;
                }
            }

            // Children are visited even when this element has no DataElement, so a container with
            // no binding of its own still loads everything beneath it.
            foreach (InputElement child in element.Children)
            {
                LoadFrom(child, boundObject);
            }
        }

        /// <summary>
        /// Mirror of LoadFrom: walks the tree depth first and writes each element's Value into
        /// boundObject through its binding.
        /// </summary>
        internal static void SaveTo(this InputElement element, IDataFramework boundObject)
        {
            if (!String.IsNullOrEmpty(element.DataElement))
            {
                var binding = element.Binding;

                //this happens if we are initializing BEFORE we have called validate
                if (binding != null)
                {
                    // Source is set before Value is written so the value lands in boundObject and
                    // not in the record bound on an earlier call.
                    binding.Source = boundObject;
                    binding.Value = element.Value;
                }
            }

            // As in LoadFrom, unbound parents still pass the record on to their children.
            foreach (InputElement child in element.Children)
            {
                SaveTo(child, boundObject);
            }
        }

        /// <summary>
        /// All three conditions must hold: an editable, unlocked element that is IsAlwaysReadOnly
        /// is still disabled, and so is a locked one.
        /// </summary>
        internal static Boolean GetActualEnabledStatus(this InputElement element)
        {
            return !element.IsAlwaysReadOnly && element.IsEditable && !element.IsLocked;
        }

        #region Utilization

        /// <summary>
        /// Each case starts from a fixed set of flags for the control type and then adds optional
        /// flags from the element's settings; any unlisted ControlType throws.
        /// </summary>
        internal static InputElementUtilization GetUtilization(this InputElement element)
        {
            // Zero is the empty flag set; the switch replaces it in every case that returns.
            InputElementUtilization retVal = 0;

            switch (element.ControlType)
            {
                // Example: a TextBox with a DataElement, MaxDataLength 10, DataType Numeric, not
                // uppercase, on Desktop gets the nine base flags plus Binding, MaxDataLength,
                // NumericOnly and RequiredAstrisk.
                case ControlType.TextBox:
                    retVal = InputElementUtilization.BackColor
                             | InputElementUtilization.SelectAllOnFocus
                             | InputElementUtilization.Header
                             | InputElementUtilization.IsAlert
                             | InputElementUtilization.IsLocked
                             | InputElementUtilization.IsRequired
                             | InputElementUtilization.Validate
                             | InputElementUtilization.Value
                             | InputElementUtilization.Visible;

                    // Binding is only claimed when DataElement is set, which is the same condition
                    // CreateBinding requires.
                    if (!String.IsNullOrEmpty(element.DataElement))
                    {
                        retVal |= InputElementUtilization.Binding;
                    }

                    // GetValueOrDefault turns a null MaxDataLength into 0, so null, zero or
                    // negative lengths add no flag; 20 adds it.
                    if (element.MaxDataLength.GetValueOrDefault() > 0)
                    {
                        retVal |= InputElementUtilization.MaxDataLength;
                    }

                    if (element.DataType == DataType.Numeric)
                    {
                        retVal |= InputElementUtilization.NumericOnly;
                    }

                    // The required-field asterisk is used only on the desktop platform; other
                    // platforms rely on the other required-field flags alone.
                    if (AppConfig.CurrentPlatform == Platform.Desktop)
                    {
                        retVal |= InputElementUtilization.RequiredAstrisk;
                    }
                    if (element.IsUppercase)
                    {
                        retVal |= InputElementUtilization.UppercaseOnly;
                    }

                    break;

                // Multi-line text boxes use exactly the same flags and conditions as single-line
                // ones.
                case ControlType.MultiLineTextBox:
                    retVal = InputElementUtilization.BackColor
                             | InputElementUtilization.SelectAllOnFocus
                             | InputElementUtilization.Header
                             | InputElementUtilization.IsAlert
                             | InputElementUtilization.IsLocked
                             | InputElementUtilization.IsRequired
                             | InputElementUtilization.Validate
                             | InputElementUtilization.Value
                             | InputElementUtilization.Visible;

                    if (!String.IsNullOrEmpty(element.DataElement))
                    {
                        retVal |= InputElementUtilization.Binding;
                    }

                    if (element.MaxDataLength.GetValueOrDefault() > 0)
                    {
                        retVal |= InputElementUtilization.MaxDataLength;
                    }

                    if (element.DataType == DataType.Numeric)
                    {
                        retVal |= InputElementUtilization.NumericOnly;
                    }

                    if (AppConfig.CurrentPlatform == Platform.Desktop)
                    {
                        retVal |= InputElementUtilization.RequiredAstrisk;
                    }

                    if (element.IsUppercase)
                    {
                        retVal |= InputElementUtilization.UppercaseOnly;
                    }

                    break;

                // Password boxes also share the TextBox flags, including UppercaseOnly when
                // IsUppercase is set.
                case ControlType.PasswordBox:
                    retVal = InputElementUtilization.BackColor
                             | InputElementUtilization.SelectAllOnFocus
                             | InputElementUtilization.Header
                             | InputElementUtilization.IsAlert
                             | InputElementUtilization.IsLocked
                             | InputElementUtilization.IsRequired
                             | InputElementUtilization.Validate
                             | InputElementUtilization.Value
                             | InputElementUtilization.Visible;

                    if (!String.IsNullOrEmpty(element.DataElement))
                    {
                        retVal |= InputElementUtilization.Binding;
                    }

                    if (element.MaxDataLength.GetValueOrDefault() > 0)
                    {
                        retVal |= InputElementUtilization.MaxDataLength;
                    }

                    if (element.DataType == DataType.Numeric)
                    {
                        retVal |= InputElementUtilization.NumericOnly;
                    }

                    if (AppConfig.CurrentPlatform == Platform.Desktop)
                    {
                        retVal |= InputElementUtilization.RequiredAstrisk;
                    }

                    if (element.IsUppercase)
                    {
                        retVal |= InputElementUtilization.UppercaseOnly;
                    }
                    break;

                // Same as a TextBox except that IsUppercase is never checked, so a spinner never
                // gets UppercaseOnly.
                case ControlType.NumericSpinner:
                    retVal = InputElementUtilization.BackColor
                             | InputElementUtilization.SelectAllOnFocus
                             | InputElementUtilization.Header
                             | InputElementUtilization.IsAlert
                             | InputElementUtilization.IsLocked
                             | InputElementUtilization.IsRequired
                             | InputElementUtilization.Validate
                             | InputElementUtilization.Value
                             | InputElementUtilization.Visible;

                    if (!String.IsNullOrEmpty(element.DataElement))
                    {
                        retVal |= InputElementUtilization.Binding;
                    }

                    if (element.MaxDataLength.GetValueOrDefault() > 0)
                    {
                        retVal |= InputElementUtilization.MaxDataLength;
                    }

                    if (element.DataType == DataType.Numeric)
                    {
                        retVal |= InputElementUtilization.NumericOnly;
                    }

                    if (AppConfig.CurrentPlatform == Platform.Desktop)
                    {
                        retVal |= InputElementUtilization.RequiredAstrisk;
                    }

                    break;

                // Combo boxes add ItemsSource to the text-box flags, since they offer a list as
                // well as free text.
                case ControlType.ComboBox:
                    retVal = InputElementUtilization.BackColor
                             | InputElementUtilization.SelectAllOnFocus
                             | InputElementUtilization.Header
                             | InputElementUtilization.IsAlert
                             | InputElementUtilization.IsLocked
                             | InputElementUtilization.IsRequired
                             | InputElementUtilization.ItemsSource
                             | InputElementUtilization.Validate
                             | InputElementUtilization.Value
                             | InputElementUtilization.Visible;

                    if (!String.IsNullOrEmpty(element.DataElement))
                    {
                        retVal |= InputElementUtilization.Binding;
                    }

                    if (!String.IsNullOrEmpty(element.DataElement))
                    {
                        retVal |= InputElementUtilization.Binding;
                    }

                    if (element.MaxDataLength.GetValueOrDefault() > 0)
                    {
                        retVal |= InputElementUtilization.MaxDataLength;
                    }

                    if (element.DataType == DataType.Numeric)
                    {
                        retVal |= InputElementUtilization.NumericOnly;
                    }

                    if (AppConfig.CurrentPlatform == Platform.Desktop)
                    {
                        retVal |= InputElementUtilization.RequiredAstrisk;
                    }

                    if (element.IsUppercase)
                    {
                        retVal |= InputElementUtilization.UppercaseOnly;
                    }

                    break;

                // Drop-down lists have ItemsSource but no SelectAllOnFocus, and MaxDataLength,
                // NumericOnly and UppercaseOnly are never added, whatever the element's settings.
                case ControlType.DropDownList:
                    retVal = InputElementUtilization.BackColor
                             | InputElementUtilization.Header
                             | InputElementUtilization.IsAlert
                             | InputElementUtilization.IsLocked
                             | InputElementUtilization.IsRequired
                             | InputElementUtilization.ItemsSource
                             | InputElementUtilization.Validate
                             | InputElementUtilization.Value
                             | InputElementUtilization.Visible;

                    if (!String.IsNullOrEmpty(element.DataElement))
                    {
                        retVal |= InputElementUtilization.Binding;
                    }

                    if (AppConfig.CurrentPlatform == Platform.Desktop)
                    {
                        retVal |= InputElementUtilization.RequiredAstrisk;
                    }

                    break;

                // Date pickers get the drop-down list flags without ItemsSource.
                case ControlType.DatePicker:
                    retVal = InputElementUtilization.BackColor
                             | InputElementUtilization.Header
                             | InputElementUtilization.IsAlert
                             | InputElementUtilization.IsLocked
                             | InputElementUtilization.IsRequired
                             | InputElementUtilization.Validate
                             | InputElementUtilization.Value
                             | InputElementUtilization.Visible;

                    if (!String.IsNullOrEmpty(element.DataElement))
                    {
                        retVal |= InputElementUtilization.Binding;
                    }

                    if (AppConfig.CurrentPlatform == Platform.Desktop)
                    {
                        retVal |= InputElementUtilization.RequiredAstrisk;
                    }

                    break;

                // Check boxes use no BackColor, Header or SelectAllOnFocus, which matches
                // GetAppliedBackgroundColor having no effect for them.
                case ControlType.CheckBox:
                    retVal = InputElementUtilization.IsAlert
                             | InputElementUtilization.IsLocked
                             | InputElementUtilization.IsRequired
                             | InputElementUtilization.Validate
                             | InputElementUtilization.Value
                             | InputElementUtilization.Visible;

                    if (!String.IsNullOrEmpty(element.DataElement))
                    {
                        retVal |= InputElementUtilization.Binding;
                    }

                    if (AppConfig.CurrentPlatform == Platform.Desktop)
                    {
                        retVal |= InputElementUtilization.RequiredAstrisk;
                    }

                    break;

                // Buttons never get Binding or Validate, even if a DataElement is set.
                case ControlType.Button:
                    retVal = InputElementUtilization.IsLocked
                             | InputElementUtilization.Value
                             | InputElementUtilization.Visible;
                    break;

                // Labels only use FontColor and Visible; they are never bound, validated or
                // locked.
                case ControlType.Label:
                    retVal = InputElementUtilization.FontColor | InputElementUtilization.Visible;
                    break;

                // Containers only report visibility; their children are handled on their own.
                case ControlType.Container:
                    retVal = InputElementUtilization.Visible;
                    break;

                // Complex elements get no styling flags; they can be locked, validated, bound and
                // hidden.
                case ControlType.Complex:
                    retVal = InputElementUtilization.IsLocked
                             | InputElementUtilization.Validate
                             | InputElementUtilization.Value
                             | InputElementUtilization.Visible;

                    if (!String.IsNullOrEmpty(element.DataElement))
                    {
                        retVal |= InputElementUtilization.Binding;
                    }
                    break;

                default:
                    // Unknown control types fail here, just as in CanReceiveFocus.
                    throw new ArgumentOutOfRangeException("controlType");
            }

            return retVal;
        }

        #endregion

        #endregion
    }
}
