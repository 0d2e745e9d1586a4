namespace Vellalor.digiTICKET.Controls.Extensible.Validations.MaxLengthValidations
{
    using System.Native;
    using System.Windows.Forms;

    using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;


    /// <summary>Provides methods that support source extensibility.</summary>
    public static class NumericUpDownMaxLengthValidation
    {
        #region Public Methods

        /// <summary>Adds max length validation.</summary>
        /// <param name="source">The source <see cref="NumericUpDown"/> is extended.</param>
        /// <param name="maxDataLength">Maximum length of the data.</param>
        public static void AddMaxLengthValidation(this NumericUpDown source, int maxDataLength)
        {
            if (source == null)
                throw new System.ArgumentNullException("source");

            // Each call registers a new validation with the given limit; how a second registration
            // on the same control is handled is decided by ExtensibleProxyManager.
            ExtensibleProxyManager.Add(source, new NumericUpDownMaxLengthValidation<NumericUpDown>(maxDataLength));
        }

        /// <summary>Determines whether this control contains max length validation.</summary>
        /// <param name="source">The source <see cref="NumericUpDown"/> is extended.</param>
        /// <returns>True if max length validation is added to the source, else false.</returns>
        public static bool ContainsMaxLengthValidation(this NumericUpDown source)
        {
            if (source == null)
                throw new System.ArgumentNullException("source");

            // The lookup is by the closed type NumericUpDownMaxLengthValidation<NumericUpDown>,
            // which is the same type Add registers.
            return ExtensibleProxyManager.Contains<NumericUpDownMaxLengthValidation<NumericUpDown>>(source);
        }

        /// <summary>Removes max length validation.</summary>
        /// <param name="source">The source <see cref="NumericUpDown"/> is extended.</param>
        /// <returns>True if the component is extended, else false.</returns>
        public static bool RemoveMaxLengthValidation(this NumericUpDown source)
        {
            if (source == null)
                throw new System.ArgumentNullException("source");

            return ExtensibleProxyManager.Remove<NumericUpDownMaxLengthValidation<NumericUpDown>>(source);
        }

        #endregion
    }


    /// <summary>
    /// The length rule itself lives in the base class; this type only supplies the way to read the
    /// selected text from a NumericUpDown.
    /// </summary>
    internal class NumericUpDownMaxLengthValidation<TComponent> : MaxLengthValidationBase<TComponent> where TComponent : NumericUpDown
    {
        #region Public Constructors

        public NumericUpDownMaxLengthValidation(int maxDataLength)
            : base(maxDataLength)
        {
        }

        #endregion


        #region Protected Methods

        protected override string GetSelectedText(TComponent component)
        {
            // The selected text is read from the child control at index 1 of the NumericUpDown, so
            // this relies on that control's child order; fewer than two children makes the indexer
            // throw.
            var textBox = component.Controls[1];
            // The selection is read through a native edit-control call on the child rather than
            // through a managed property.
            return Win32.Edit_GetSelText(textBox);
        }

        #endregion
    }
}
