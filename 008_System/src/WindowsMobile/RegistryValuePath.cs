/*
 * Bundles a registry key, a value name and a bitmask into one mutable record; the constructor only
 * copies its three arguments.
 */
namespace System.WindowsMobile
{
    internal class RegistryValuePath
    {
        public int Bitmask;
        public string Key;
        public string ValueName;

        public RegistryValuePath(string key, string valueName, int bitmask)
        {
            this.Key = key;
            this.ValueName = valueName;
            this.Bitmask = bitmask;
        }
    }
}
