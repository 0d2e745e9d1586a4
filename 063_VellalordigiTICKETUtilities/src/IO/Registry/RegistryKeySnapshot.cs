using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.IO.Registry
{
    /// <summary>
    /// Caches a registry key's values in memory when constructed and reads subkeys on first access;
    /// writes go through to the registry as well as the cache.
    /// </summary>
    public class RegistryKeySnapshot
    {
        private IReadOnlyDictionary<string, RegistryKeySnapshot> _Subkeys;
        private IDictionary<string, object> _Values;
        private RegistryKey _Root;

        public IReadOnlyDictionary<string, RegistryKeySnapshot> Subkeys
        {
            get
            {
                if (_Subkeys == null)
                {
                    // Create a read-only collection around our dictionary.
                    _Subkeys = new ReadOnlyDictionary<string, RegistryKeySnapshot>(GetSubkeys());
                }
                return _Subkeys;
            }
        }

        public string KeyName
        {
            get;
            private set;
        }

        protected string FullName
        {
            get;
            private set;
        }

        private RegistryKey Root
        {
            get
            {
                if (_Root == null)
                {
                    // The root hive is looked up by the first segment of the full name, so a key
                    // name whose hive is not cached throws here.
                    _Root = GetRoot(FullName);
                }
                return _Root;
            }
        }

        public bool IsValid
        {
            get;
            private set;
        }

        public RegistryKeySnapshot(RegistryKey root, string path)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            // Open our registry key in a safe manner.
            using (RegistryKey key = root.OpenSubKey(path, false))
            {
                // A missing path gives a null key, which yields an invalid snapshot with an empty
                // value set rather than an exception.
                Initialize(key);
            }
        }

        protected RegistryKeySnapshot(RegistryKeySnapshot snapshot)
        {
            if (snapshot == null)
            {
                throw new ArgumentNullException("snapshot");
            }

            // Shares the cache dictionaries with the source snapshot, so values set through either
            // snapshot show up in both.
            _Subkeys = snapshot._Subkeys;
            _Values = snapshot._Values;
            KeyName = snapshot.KeyName;
            FullName = snapshot.FullName;
            _Root = snapshot._Root;
            IsValid = snapshot.IsValid;
        }

        public RegistryKeySnapshot(RegistryKey registryKey)
        {
            Initialize(registryKey);
        }

        protected T GetValue<T>(string name)
        {
            return GetValue<T>(name, default(T));
        }

        protected T GetValue<T>(string name, T defaultValue)
        {
            T value;
            object valueObject;

            // Retrieve our value and allow an explicit cast to type T.
            if (_Values.TryGetValue(name, out valueObject))
            {
                // A stored value of another type makes this cast throw InvalidCastException
                // instead of returning the default.
                value = (T)valueObject;
            }
            else
            {
                value = defaultValue;
            }

            return value;
        }

        protected string GetValue(string name)
        {
            return GetValue<string>(name, null);
        }

        protected void SetValue<T>(string name, T value)
        {
            // Setup our cached dictionary and then write the actual value out to the registry.
            _Values[name] = value;
            WriteValue<T>(name, value);
        }

        private void Initialize(RegistryKey registryKey)
        {
            IsValid = registryKey != null;

            // Process our registry key if it is not null.
            if (registryKey != null)
            {
                FullName = registryKey.Name;
                KeyName = GetKeyName(FullName);

                // RegistyKey.GetValue is very slow, so we will cache multiple values at once and
                // allow the getters/setters to get and set in memory.
                _Values = registryKey.GetValues();
            }
            else
            {
                // Case-insensitive so lookups on an invalid snapshot behave like a valid one.
                _Values = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
            }
        }

        private RegistryKey OpenRegistryKey()
        {
            return OpenRegistryKey(false);
        }

        private RegistryKey OpenRegistryKey(bool writable)
        {
            // The path is the full name without its hive segment, e.g.
            // "HKEY_CURRENT_USER\Software\App" opens "Software\App" under CurrentUser.
            return Root.OpenSubKey(GetPath(FullName), writable);
        }

        private IDictionary<string, RegistryKeySnapshot> GetSubkeys()
        {
            Dictionary<string, RegistryKeySnapshot> names = new Dictionary<string, RegistryKeySnapshot>(StringComparer.CurrentCultureIgnoreCase);

            // An invalid key will not have any subkeys since it may or may not even exist.
            if (IsValid)
            {
                using (RegistryKey key = OpenRegistryKey())
                {
                    if (key == null)
                    {
                        // The key existed when the snapshot was taken but may have been deleted
                        // since.
                        throw new ArgumentException("Cannot Open Key");
                    }

                    // Snapshot our parent key and grab all subkey names as these may or may not
                    // contain subkeys themselves.
                    string[] subKeyNames = key.GetSubKeyNames();

                    // For all our subkey names, open and create snapshots and add them to our
                    // dictionary.
                    foreach (string subKeyName in subKeyNames)
                    {
                        using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                        {
                            if (subKey == null)
                            {
                                throw new ArgumentException("Cannot Open SubKey");
                            }

                            // Create and append our snapshot.
                            RegistryKeySnapshot snapshot = new RegistryKeySnapshot(subKey);

                            // Add throws on a duplicate name; the dictionary ignores case, as
                            // registry key names do.
                            names.Add(snapshot.KeyName, snapshot);
                        }
                    }
                }
            }

            return names;
        }

        private void WriteValue<T>(string name, T value)
        {
            // We cannot update a single key so we have to do this the long and bloody way to save
            // our value.
            using (RegistryKey key = OpenRegistryKey(true))
            {
                // If the key was deleted, OpenRegistryKey returns null and this throws
                // NullReferenceException.
                key.SetValue<T>(name, value);
            }
        }

        private static string GetKeyName(string fullName)
        {
            return fullName.Split('\\').Last();
        }

        private static string GetRootName(string fullName)
        {
            return fullName.Split('\\').First();
        }

        private static string GetPath(string fullName)
        {
            return String.Join("\\", fullName.Split('\\').Skip(1).ToArray());
        }

        private static RegistryKey GetRoot(string fullName)
        {
            return _Roots[GetRootName(fullName)];
        }

        //
        // Static Members
        //

        private static readonly IDictionary<string, RegistryKey> _Roots;

        static RegistryKeySnapshot()
        {
            // Cache our Root keys in a safe manner.
            RegistryKey[] keys = new RegistryKey[]
            {
                Microsoft.Win32.Registry.ClassesRoot,
                Microsoft.Win32.Registry.CurrentUser,
                Microsoft.Win32.Registry.LocalMachine,
                Microsoft.Win32.Registry.Users,
            };

            // Keyed by hive name, such as "HKEY_LOCAL_MACHINE", to match the first segment of
            // RegistryKey.Name.
            _Roots = keys.ToDictionary(x => x.Name, y => y, StringComparer.CurrentCultureIgnoreCase);
        }
    }
}
