using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.KeyPressBehaviors
{
    /// <summary>
    /// Provides extensions to a <see cref="ComboBox"/> to allow for the simple addition, check and removal of
    /// a <see href="EnterMovesToNextBehavior{TComponent}"/>.
    /// </summary>
    public static class ComboBoxEnterMovesToNextBehavior
    {
        #region Methods

        /// <summary>
        /// Adds a <see cref="EnterMovesToNextBehavior{TComponent}"/> to the source.
        /// </summary>
        /// <param name="source">The <see cref="ComboBox"/> to add the behavior to.</param>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="source"/>
        /// is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="InvalidOperationException">Thrown when the <paramref name="source"/>
        /// contains a similar, conflicting behavior.</exception>
        public static void AddEnterMovesToNextBehavior(this ComboBox source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // A new behavior instance is created on every call, so one combo box never shares its
            // key handler state with another. Adding a second one is left to
            // ExtensibleProxyManager, which may reject it as conflicting.
            ExtensibleProxyManager.Add(source, new EnterMovesToNextBehavior<ComboBox>());
        }

        /// <summary>
        /// Determines if a <see cref="EnterMovesToNextBehavior{TComponent}"/> has been added to the source.
        /// </summary>
        /// <param name="source">The <see cref="ComboBox"/> to check.</param>
        /// <returns>True if the <paramref name="source"/> has a <see cref="EnterMovesToNextBehavior{TComponent}"/>
        /// attached, otherwise false.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="source"/>
        /// is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="InvalidOperationException">Thrown when the <paramref name="source"/>
        /// contains a similar, conflicting behavior.</exception>
        public static Boolean ContainsEnterMovesToNextBehavior(this ComboBox source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // The lookup is by the closed generic type EnterMovesToNextBehavior<ComboBox>. A
            // behavior added with a different type argument is not found here.
            return ExtensibleProxyManager.Contains<EnterMovesToNextBehavior<ComboBox>>(source);
        }

        /// <summary>
        /// Removes a <see cref="EnterMovesToNextBehavior{TComponent}"/> to the source.
        /// </summary>
        /// <param name="source">The <see cref="ComboBox"/> to remove the behavior from.</param>
        /// <returns>True if a matching <see cref="EnterMovesToNextBehavior{TComponent}"/> was removed,
        /// otherwise false.  A <see cref="EnterMovesToNextBehavior{TComponent}"/> is considered to be different
        /// if the type is different.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="source"/>
        /// is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="InvalidOperationException">Thrown when the <paramref name="source"/>
        /// contains a similar, conflicting behavior.</exception>
        public static Boolean RemoveEnterMovesToNextBehavior(this ComboBox source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Returns false when no behavior of this exact type is attached, so calling it again
            // after removal does nothing.
            return ExtensibleProxyManager.Remove<EnterMovesToNextBehavior<ComboBox>>(source);
        }
        #endregion
    }
}
