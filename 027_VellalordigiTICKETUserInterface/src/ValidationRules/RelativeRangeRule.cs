/*
 * Abstract range rule whose bounds are worked out from a reference value each time a value is
 * validated. Subclasses supply the reference and the Add and Subtract arithmetic. Before sets the
 * lower bound that far below the reference, and After sets the upper bound that far above it. Both
 * are stored as strings in the base Min and Max before the base check runs, and only Before and
 * After are read back from XML.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelativeRangeRule : RangeRule
    {
        #region Fields

        private const string AFTER = "After";
        private const string BEFORE = "Before";

        #endregion Fields

        #region Properties

        /// <summary>
        /// Read afresh on every validation, so a reference that changes over time moves the bounds
        /// with it.
        /// </summary>
        protected abstract IComparable RelativeTo
        { 
            get; 
        }

        /// <summary>
        /// The distance below RelativeTo used for the lower bound; when null, Min is left as it is.
        /// </summary>
        protected double? Before
        {
            get;
            private set;
        }

        protected double? After
        {
            get;
            private set;
        }

        #endregion Properties

        #region Constructors

        protected RelativeRangeRule()
        { }

        protected RelativeRangeRule(string defaultErrorFormat) : base(defaultErrorFormat)
        { }

        #endregion Constructors

        #region Methods

        protected abstract IComparable Add(IComparable comparable, double value);

        protected override bool GetIsValid(object value)
        {
            // Example: for a subclass that adds numerically, RelativeTo 10, Before 3 and After 2
            // give Min "7" and Max "12" before the base range check.
            if (Before != null)
            {
                Min = Subtract(RelativeTo, Before.Value).ToString();
            }
            if (After != null)
            {
                Max = Add(RelativeTo, After.Value).ToString();
            }
            return base.GetIsValid(value);
        }

        #region Xml Serialization

        protected override void WriteXml(XmlWriter writer)
        {
            // Base elements are written first, followed by Before and After.
            base.WriteXml(writer);

            writer.AddItem(BEFORE, Before);
            writer.AddItem(AFTER, After);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case BEFORE:
                    Before = reader.ReadElementContentAsDouble();
                    break;
                case AFTER:
                    After = reader.ReadElementContentAsDouble();
                    break;
                default:
                    // Any element other than Before or After throws; the base reader is not
                    // consulted.
                    throw reader.CreateUnexpectedElementException();
            }
        }

        #endregion Xml Serialization

        protected abstract IComparable Subtract(IComparable comparable, double value);

        #endregion Methods
    }
}
