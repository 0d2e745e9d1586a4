/*
 * Windows 11 variant of the on-screen keyboard. Construction throws on other systems, then makes
 * sure the current user's tablet tip value for desktop-mode auto invoke is 1. It writes the value
 * and broadcasts a settings change only when the value is missing or different.
 */
namespace System.Native.OnScreenKeyboard
{
    using Microsoft.Win32;
    using System.Linq;
    using System.Windows.Forms;

    class Windows11OnScreenKeyboard : Windows10OnScreenKeyboard
    {
        const string ENABLE_DESKTOP_MODE_AUTO_INVOKE = "EnableDesktopModeAutoInvoke";

        const string TAB_TIP_REGISTRY_KEY = @"Software\Microsoft\TabletTip\1.7";

        public Windows11OnScreenKeyboard()
        {
            if (!IsWindows11)
            {
                throw new InvalidOperationException();
            }

            EnsureDesktopModeAutoInvoke();
        }

        /// <summary>
        /// A plain auto-property: it stores the value and has no other effect.
        /// </summary>
        public override DockStyle Dock { get; set; }

        internal static bool IsWindows11 => Win32.IsWindows11OrGreater;

        private static void EnsureDesktopModeAutoInvoke()
        {
            bool @enabled = false;

            using (var registryKey = Registry.CurrentUser.OpenSubKey(TAB_TIP_REGISTRY_KEY, false))
            {
                if (registryKey is null)
                {
                    // OpenSubKey does not create the key, so a missing key makes the constructor
                    // throw.
                    throw new InvalidOperationException(string.Format("Unable to open registry key 'HKEY_CURRENT_USER\\{0} for read access", TAB_TIP_REGISTRY_KEY));
                }

                // The value name is matched ignoring case.
                if (registryKey.GetValueNames().Contains(ENABLE_DESKTOP_MODE_AUTO_INVOKE, StringComparer.OrdinalIgnoreCase))
                {
                    // The cast throws InvalidCastException if the value is stored as anything
                    // other than a DWORD.
                    @enabled = ((int)registryKey.GetValue(ENABLE_DESKTOP_MODE_AUTO_INVOKE)) == 1;
                }
            }

            if (!@enabled)
            {
                // The key is reopened with write access only when a change is actually needed.
                using (var registryKey = Registry.CurrentUser.OpenSubKey(TAB_TIP_REGISTRY_KEY, true))
                {
                    if (registryKey is null)
                    {
                        throw new InvalidOperationException(string.Format("Unable to open registry key 'HKEY_CURRENT_USER\\{0} for write access", TAB_TIP_REGISTRY_KEY));
                    }

                    registryKey.SetValue(ENABLE_DESKTOP_MODE_AUTO_INVOKE, 1, RegistryValueKind.DWord);
                }

                // Sent only after the value has been written.
                Win32.SendBroadcastMessage(WM.WININICHANGE);
            }
        }
    }
}
