/*
 * Extension methods that attach, test for and detach the max-length validation on a TextBox
 * through ExtensibleProxyManager. Each method rejects a null TextBox with ArgumentNullException.
 * Add builds a TextBoxMaxLengthValidation<TextBox> with the given limit. Contains and Remove match
 * by that same closed type, so the limit plays no part in lookup or removal.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations.MaxLengthValidations
{
    /// <summary>
    /// Hidden from editor member lists; the methods are meant to be used as extensions on a
    /// TextBox.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static public class TextBoxMaxLengthValidation
    {
        #region Methods (3)

        // Public Methods (3) 

        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation Performed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validation Performed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Validation Performed")]
        static public void AddMaxLengthValidation(
            [Vellalor.digiTICKET.Utilities.Annotations.NotNull] this TextBox source,
            int maxDataLength)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Each call creates a new instance carrying its own limit; ExtensibleProxyManager
            // decides how repeated adds on one TextBox interact.
            Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Add(source,
                new TextBoxMaxLengthValidation<TextBox>(maxDataLength));
        }

        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation Performed")]
        static public bool ContainsMaxLengthValidation(
            [Vellalor.digiTICKET.Utilities.Annotations.NotNull] this TextBox source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // True when a validation of this exact closed type is registered for the TextBox,
            // whatever its limit.
            return Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Contains<TextBoxMaxLengthValidation<TextBox>>(source);
        }

        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation Performed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validation Performed")]
        static public
                    bool RemoveMaxLengthValidation(
            [Vellalor.digiTICKET.Utilities.Annotations.NotNull] this TextBox source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Returns ExtensibleProxyManager's result for removing the validation of this type
            // from the TextBox.
            return Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Remove<TextBoxMaxLengthValidation<TextBox>>(source);
        }

        #endregion Methods
    }
}
