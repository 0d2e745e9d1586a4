/*
 * Base for classes that bind a WinForms control to an evaluation over distinct values. Each
 * subclass provides the value type, name, comparer and file. CreateEvaluationBinding builds a
 * distinct-value collection from grouped ids, wraps it in an evaluation, normalizes the control
 * and picks a converter based on the value type and control kind. It then joins all of these in a
 * NormalizedControlBinding.
 */
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Modules.Ticket.Utils.Evaluations.EvaulationBuilders.DisplayConverters;
using Vellalor.digiTICKET.Modules.Utils.Evaluations;
using Vellalor.digiTICKET.Modules.Utils.Evaluations.DistinctValues;
using Vellalor.digiTICKET.Modules.Utils.Evaluations.EvalutionBindings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.Ticket.Utils.Evaluations.EvaulationBuilders
{
    public abstract class DistinctValueEvaluationBuilder
    {
        /// <summary>
        /// A weak reference is kept so the builder does not by itself keep the control alive; once
        /// the control is collected, GetNormalizedControl throws.
        /// </summary>
        private WeakReference<Control> _WeakControl;
        private bool _IncludeFallbackValue;
        private Type _ControlType;
        public abstract FileInfo File { get; }

        /// <summary>
        /// Gets a value indicating whether or not to include the <see cref="IDistinctValue.FallbackValue"/>.
        /// </summary>
        protected bool IncludeFallbackValue
        {
            get { return _IncludeFallbackValue; }
            private set { _IncludeFallbackValue = value; }
        }

        protected Type ControlType
        {
            get { return _ControlType; }
            private set { _ControlType = value; }
        }

        /// <summary>
        /// Only values of type Parameter get a display converter, the shared
        /// ParameterDisplayConverter.Default; every other value type gets null.
        /// </summary>
        protected virtual IValueConverterAndParameter DistinctValueDisplayConverter
        {
            get
            {
                if (ValueType == typeof(Data.DataFramework.Parameter))
                {
                    return ParameterDisplayConverter.Default;
                }
                else
                {
                    return null;
                }
            }
        }

        internal abstract Type ValueType { get; }

        protected DistinctValueEvaluationBuilder(Control control)
        {
            if (control == null) { throw new ArgumentNullException("control"); }

            _WeakControl = new WeakReference<Control>(control);
            ControlType = control.GetType();


            // The as cast also matches subclasses of ComboBox, so any ComboBox-derived control
            // leaves out the fallback value.
            ComboBox comboBox = (control as ComboBox);

            // Do not include the FallbackValue for ComboBoxes.
            IncludeFallbackValue = (comboBox == null);
        }


        public abstract IComparer Comparer { get; }
        protected abstract string Name { get; }

        protected virtual INormalizedControl GetNormalizedControl()
        {
            Control control;
            if (!_WeakControl.TryGetTarget(out control)) { throw new ObjectDisposedException("conrol"); }

            var normalizedControl = NormalizedControl.Normalize(control);

            // For controls that accept an items source, each list entry is shown through its
            // "Display" member.
            if (normalizedControl.SupportsItemsSource)
            {
                normalizedControl.DisplayMember = "Display";
            }

            return normalizedControl;
        }

        /// <summary>
        /// The distinct values take their last-modified value and comparer from the grouped id
        /// collection, while the name, display converter and fallback flag come from this builder.
        /// </summary>
        internal IEvaluationBinding CreateEvaluationBinding(GroupedIdCollection groupedIdCollection)
        {
            var distinctValues = new DistinctValueCollection(groupedIdCollection,
                DistinctValueDisplayConverter,
                IncludeFallbackValue,
                Name,
                groupedIdCollection.LastModified,
                groupedIdCollection.Comparer);
            IEvaluation<IDistinctValue> evaluation = new DistinctValueEvaluation(Name, distinctValues);
            var normalizedControl = GetNormalizedControl();
            IValueConverterAndParameter converter = CreateEvaluationToNormalizedControlConverter(evaluation, normalizedControl);
            return new NormalizedControlBinding(evaluation, normalizedControl, converter, true);
        }

        /// <summary>
        /// Returns null when no case applies, which covers any value type other than string or
        /// CustomNumberRangeCollection and a string-valued ComboBox whose style is not DropDown.
        /// </summary>
        protected virtual IValueConverterAndParameter CreateEvaluationToNormalizedControlConverter(IEvaluation<IDistinctValue> evaluation, INormalizedControl normalizedControl)
        {
            IValueConverterAndParameter converterAndParameter = null;

            if (ValueType == typeof(string))
            {
                if (IncludeFallbackValue)
                {
                    // For strings, IncludeFallbackValue is true exactly when the control is not a
                    // ComboBox, so non-ComboBox controls get the text converter.
                    converterAndParameter = new EvaluationBindingConverters.TextEvaluationBindingConverter(normalizedControl, this.Comparer, evaluation);
                }
                else
                {
                    ComboBox comboBox = (normalizedControl.BaseControl as ComboBox);
                    // Only the editable DropDown style gets this converter, which lets a user
                    // choose from the list or type another value; a DropDownList combo gets no
                    // converter.
                    if (comboBox != null && comboBox.DropDownStyle == ComboBoxStyle.DropDown)
                    {
                        converterAndParameter = new EvaluationBindingConverters.SelectFromListOrOtherBindingConverter(normalizedControl, this.Comparer, evaluation);
                    }
                }
            }
            else if (ValueType == typeof(CustomNumberRangeCollection))
            {
                // Both IncludeFallbackValue and ControlType come from the same control, so either
                // part of this test holds only for a non-ComboBox; a ComboBox with a number-range
                // value therefore gets no converter.
                if (IncludeFallbackValue || !typeof(ComboBox).IsAssignableFrom(ControlType))
                {
                    converterAndParameter = new EvaluationBindingConverters.NumberRangeBindingConverter(normalizedControl, evaluation);
                }
            }
            else
            {
                // Nothing
            }

            return converterAndParameter;
        }
    }
}
