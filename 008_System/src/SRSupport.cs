/*
 * Supplies strings for a type of integer constants by looking them up in a satellite assembly
 * named System.SR, which the static constructor loads once. The static constructor also reads
 * three fallback message templates through GetResourceString. If the load fails, instances get no
 * ResourceManager, so GetString returns the no-resources template and HasString returns false.
 * Integer keys are turned into resource names by constantToKey, which finds the static non-public
 * Int32 field on the constants type with a matching value; the int overloads then pass that name
 * to the string-keyed ones.
 */
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Policy;

namespace System
{    
    internal class SRSupport {

        private static string g_formattingError;
        private static string g_noResources;
        private static string g_resourceNotFound;
        private static Assembly g_SRAssembly;

        ResourceManager m_resourceManager;
        Type m_srType;

        [DllImport("mscoree", EntryPoint="#44")]
        static extern string GetResourceString(int idx);

        [DllImport("mscoree", EntryPoint="#77")]
        private static extern Assembly BCL_System_Reflection_Assembly_LoadFromName(AssemblyName assemblyRef, 
                                                                                    bool isStringized, 
                                                                                    Evidence securityEvidence,
                                                                                    ref StackCrawlMark stackMark);        
        
        /// <summary>
        /// Loads through the native loader with a LookForMyCallersCaller stack mark. A null result
        /// becomes an IOException, which carries the assembly name in its message only when message
        /// is true.
        /// </summary>
        internal static Assembly load(AssemblyName assemblyRef, bool message) {
            StackCrawlMark stackMark = StackCrawlMark.LookForMyCallersCaller;
            if (assemblyRef == null) {
                throw new ArgumentNullException();
            }       
            Assembly systemAssembly = BCL_System_Reflection_Assembly_LoadFromName(assemblyRef, false, null, ref stackMark);
            if (systemAssembly != null)
            {
                return systemAssembly;
            }
          
            if (message) {
                throw new IOException(MRes.GetString(35, assemblyRef.ToString()));
            } else {
                throw new IOException();
            }        
        }

        /// <summary>
        /// Starts from the mscorlib name and changes only Name, so the version, culture and public
        /// key token carried by that AssemblyName are reused for System.SR.
        /// </summary>
        static SRSupport() {

            AssemblyName MyAssemblyName =  Assembly.Load("mscorlib").GetName();

            MyAssemblyName.Name="System.SR";

            try {
                g_SRAssembly = load(MyAssemblyName, false);
            }  catch (InvalidProgramException) {
                // Don't rethrow this one, as it will kill the process.  Fall back to non-localized strings.
            }
            catch (ArgumentException) {
                // Don't rethrow this one, as it will kill the process.  Fall back to non-localized strings.
            }
            catch (IOException) {
                // Don't rethrow this one, as it will kill the process.  Fall back to non-localized strings.
            }
            catch (SecurityException) {
                // Don't rethrow this one, as it will kill the process.  Fall back to non-localized strings.
            }
            catch (BadImageFormatException) {
                // Don't rethrow this one, as it will kill the process.  Fall back to non-localized strings.
            }
            // These run whether or not the load succeeded, so the fallback templates are set even
            // when g_SRAssembly stays null.
            g_noResources = GetResourceString(0);
            g_resourceNotFound = GetResourceString(1);
            g_formattingError = GetResourceString(2);
        }

        /// <summary>
        /// When the satellite assembly is absent, both fields stay null, and every lookup method
        /// tests m_resourceManager before using them.
        /// </summary>
        public SRSupport(Type srType, string resourceSet) {
            if (g_SRAssembly != null) {
                m_srType = srType;
                m_resourceManager = new ResourceManager(resourceSet, g_SRAssembly);
            }
        }

        /// <summary>
        /// Reflects over the fields on every call. For example, a static field Foo holding 7 maps
        /// key 7 to "Foo". If several fields share a value, the first one GetFields returns wins,
        /// and that order is not guaranteed. With no match, key 7 becomes "7", formatted with the
        /// invariant culture.
        /// </summary>
        string constantToKey(int key) {
            if (m_resourceManager == null) return null;

            FieldInfo[] fields = m_srType.GetFields(BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.NonPublic);

            for (int i = 0; i < fields.Length; i++) {
                FieldInfo field = fields[i];
                if (field.FieldType.Equals(typeof(Int32))) {
                    int value = (int) field.GetValue(null);
                    if (value == key) {
                        return field.Name;
                    }
                }
            }

            return key.ToString(CultureInfo.InvariantCulture); // Cannot find the key. We return a string.
        }

        public string GetString(int resource, params object[] args) {
            return GetString(constantToKey(resource), args);
        }            

        public string GetString(string key, params object[] args) {
            if (m_resourceManager == null) return g_noResources;

            string resourceString = null;
            try {
                resourceString = m_resourceManager.GetString(key);
            } catch (ArgumentNullException) {
            } catch (InvalidOperationException) {
            } catch (MissingManifestResourceException) { }

            // A missing key is formatted into the not-found template, with the key and the
            // resource set's base name as arguments.
            if (resourceString == null)
                return String.Format(CultureInfo.InvariantCulture, g_resourceNotFound, key, m_resourceManager.BaseName);

            try {
                // With null or empty args the raw string is returned unformatted, so braces in it
                // are never parsed.
                if (args != null && args.Length > 0) return String.Format(CultureInfo.InvariantCulture, resourceString, args);
                else return resourceString;
            } catch (FormatException) {
                // A malformed format string, or too few args for its placeholders, yields the
                // formatting-error template with the key instead of an exception.
                return String.Format(CultureInfo.InvariantCulture, g_formattingError, key);
            }
        }
        
        public bool HasString(int name) {
            return HasString(constantToKey(name));
        }
        
        /// <summary>
        /// Does the same lookup as GetString and swallows the same exceptions, so it returns true
        /// only when the resource manager exists and yields a non-null string.
        /// </summary>
        public bool HasString(string name) {
            if (m_resourceManager == null) return false;

            string resourceString = null;
            try {
                resourceString = m_resourceManager.GetString(name);
            } catch (ArgumentNullException) {
            } catch(InvalidOperationException) {
            } catch (MissingManifestResourceException) { }

            return (resourceString != null);
        }
    }
}
