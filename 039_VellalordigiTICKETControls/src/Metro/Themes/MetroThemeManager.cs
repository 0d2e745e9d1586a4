/*
 * Holds the set of UI themes read from an embedded XML resource and tracks which one is current. A
 * single shared instance is built when the type is first used: the resource is deserialised into a
 * MetroThemeCollection and walked level by level through the Validate overloads. The current theme
 * is resolved lazily from the collection's default entry. Assigning a different theme first
 * notifies every monitored component that is not disposed, then raises ThemeChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Controls.Metro.Themes
{
    /// <summary>
    /// Provides access to available and interchangeable UI themes.
    /// </summary>
    internal class MetroThemeManager
    {
        /// <summary>
        /// Deserialisation and validation run in the static initialiser, so a bad or missing
        /// resource surfaces when the type is first touched.
        /// </summary>
        private static MetroThemeManager _Default = new MetroThemeManager(ReadThemeCollection(ThemesStream));

        /// <summary>
        /// Occurs when the <see cref="Theme"/> property value changes.
        /// </summary>
        public event EventHandler ThemeChanged;

        private MetroTheme _Theme;
        private MetroThemeCollection _ThemeCollection;
        private ICollection<IMetroComponent> _MonitoredComponents;

        /// <summary>
        /// Gets the default.
        /// </summary>
        public static MetroThemeManager Default { get { return _Default; } }

        /// <summary>
        /// Components registered here receive OnRelayThemeChanged whenever the theme changes.
        /// </summary>
        internal ICollection<IMetroComponent> MonitoredComponents { get { return _MonitoredComponents; } private set { _MonitoredComponents = value; } }

        /// <summary>
        /// Gets the themes stream.
        /// </summary>
        private static Stream ThemesStream { get { return typeof(MetroThemeManager).Assembly.GetManifestResourceStream("Vellalor.digiTICKET.Controls.Metro.MetroThemes.xml"); } }

        /// <summary>
        /// Gets or sets the current theme.
        /// </summary>
        public MetroTheme Theme
        {
            // Resolves the default theme on first read, so Theme is never null once this returns.
            get { EnsureTheme(); return _Theme; }
            set
            {
                // Assigning the theme that is already current raises no notifications.
                if (_Theme != value)
                {
                    _Theme = value;
                    OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets name of the current theme.
        /// </summary>
        public String ThemeName
        {
            get { return Theme.KeyRaw; }
            // Looks the theme up by name in the loaded collection and goes through the Theme
            // setter, so change notifications still apply.
            set { Theme = _ThemeCollection[value]; }
        }

        /// <summary>
        /// Gets all themes.
        /// </summary>
        public IEnumerable<MetroTheme> Themes { get { return _ThemeCollection.Values; } }

        private MetroThemeManager(MetroThemeCollection themeCollection)
        {
            _ThemeCollection = themeCollection;
            MonitoredComponents = new WeakCollection<IMetroComponent>();
        }

        private void BroadcastThemeChanged()
        {
            // Works on a snapshot so components added or removed during the notifications do not
            // disturb the loop.
            var relayComponents = MonitoredComponents.ToArray();
            foreach (var component in relayComponents)
            {
                // Disposed components are skipped rather than notified.
                if (!component.IsDisposed)
                    component.OnRelayThemeChanged();
            }
        }

        private void EnsureTheme()
        {
            if (_Theme == null)
            {
                ParsedValueContext<MetroObjectWithPath> defaultTheme;
                // Rethrows the error recorded while parsing the default entry, or reports that no
                // default exists.
                if (!_ThemeCollection.TryGetDefaultValue(out defaultTheme))
                    throw defaultTheme.Error ?? new InvalidOperationException("Default theme not set");

                _Theme = (MetroTheme) defaultTheme.Result.Value;
            }
        }

        /// <summary>
        /// Raises the <see cref="ThemeChanged"/> event.
        /// </summary>
        protected virtual void OnThemeChanged()
        {
            // Monitored components are updated before event subscribers are called.
            BroadcastThemeChanged();
            EventHandler handler = ThemeChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private static MetroThemeCollection ReadThemeCollection(Stream value)
        {
            var formatter = new ThemeCollectionFormatter();
            var themeCollection = (MetroThemeCollection) formatter.Deserialize(value);
            // Walks the collection down through theme, object theme, object status and display
            // state before the collection is used.
            Validate(themeCollection);
            return themeCollection;
        }

        private static void Validate(MetroThemeCollection value)
        {
            foreach (var kvp in value)
                Validate(kvp.Value);
        }

        private static void Validate(MetroTheme value)
        {
            foreach (var kvp in value)
                Validate(kvp.Value);
        }

        private static void Validate(MetroObjectTheme value)
        {
            foreach (var kvp in value)
            {
                Validate(kvp.Value);
            }
        }

        private static void Validate(MetroObjectStatus value)
        {
            foreach (var kvp in value)
                Validate(kvp.Value);
        }

        private static void Validate(MetroDisplayState value)
        {
            foreach (var kvp in value)
            {
            }
        }
    }
}
