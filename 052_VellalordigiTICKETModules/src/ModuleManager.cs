/*
 * Keeps a static cache of modules by name. Each module is created on first request through
 * ModuleProvider on the UI thread, and one whose assembly name lacks the configured customer name
 * is rejected. One module is tracked as current: changing CurrentModuleName unloads the old
 * module, and CurrentModule resolves the new one lazily. Load and unload are marshalled to the UI
 * thread while the caller blocks on a wait handle, and errors captured there are rethrown on the
 * calling thread. UpdateModule fetches fresh records for the current module's templates and
 * reloads the module when any data changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Controls.Hardware;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Modules
{
    public class ModuleManager
    {
        private const int PAGE_SIZE = 500;

        /// <summary>
        /// Keys ignore case under the current culture, so "abc" and "ABC" share one instance.
        /// </summary>
        private static readonly Dictionary<string, IModule> _Modules = new Dictionary<string, IModule>(StringComparer.CurrentCultureIgnoreCase);

        private static IModule _CurrentModule;
        private static string _CurrentModuleName;

        /// <summary>
        /// Factory called with a module name; it must be set before any module is first requested
        /// by a non-empty name.
        /// </summary>
        public static Func<string, IModule> ModuleProvider { get; set; }

        public static string CurrentModuleName
        {
            get
            {
                return _CurrentModuleName;
            }
            set
            {
                // Only a different name has any effect. The old module is unloaded if loaded and
                // no longer current, but it stays in the cache.
                if (_CurrentModuleName != value)
                {
                    _CurrentModuleName = value;

                    if (_CurrentModule != null)
                    {
                        if (_CurrentModule.IsLoaded)
                        {
                            UnloadModule(_CurrentModule);
                        }
                        _CurrentModule = null;
                    }
                }
            }
        }

        public static IModule CurrentModule
        {
            get
            {
                if (_CurrentModule == null)
                {
                    // For a null or empty name GetModule returns null, so this property can return
                    // null.
                    _CurrentModule = GetModule(CurrentModuleName);
                }

                return _CurrentModule;
            }
        }

        public static void Show(string moduleName)
        {
            var module = GetModule(moduleName);
            module.Show();
        }

        public static bool IsLoaded(string moduleName)
        {
            return GetModule(moduleName).IsLoaded;
        }

        public static void Unload(string moduleName)
        {
            UnloadModule(GetModule(moduleName));
        }

        public static void Load(string moduleName)
        {
            LoadModule(GetModule(moduleName));
        }

        public static void UpdateModule(int? userId)
        {
            var dataChanged = false;

            var module = CurrentModule;

            // Groups templates by concrete type so each type is fetched with its own page size.
            // Any positive count from the server update marks the data as changed.
            foreach (var newRecordsByType in module.RequiredRecordTemplates.GroupBy(x => x.GetType()))
            {
                var count = UpdateFromServer.Update(userId, newRecordsByType, GetPageSize(newRecordsByType.Key));
                if (count > 0)
                {
                    dataChanged = true;
                }

                foreach (var newRecord in newRecordsByType)
                {
                    // The templates are disposed after their type has been fetched.
                    newRecord.TryDispose();
                }
            }

            // The module is reloaded only if it is loaded, because UnloadModule throws for a
            // module that isn't.
            if (dataChanged && module.IsLoaded)
            {
                UnloadModule(module);
                LoadModule(module);
            }
        }

        private static int GetPageSize(Type type)
        {
            int pageSize;
            // Settings are fetched one per page, CustomLookup records 500 per page, and every
            // other type 100.
            if (type == typeof(Setting))
            {
                pageSize = 1;
            }
            else if (type == typeof(CustomLookup))
            {
                pageSize = PAGE_SIZE;
            }
            else
            {
                pageSize = 100;
            }
            return pageSize;
        }

        private static void LoadModule(IModule module)
        {
            // Checked on the calling thread before any work is sent to the UI thread.
            if (module.IsLoaded)
            {
                throw new InvalidOperationException("Module already loaded");
            }

            // Captured by the lambda so a failure on the UI thread can be rethrown on this thread.
            Exception error = null;
            
            using (var waitHandle = new UiFriendlyManualResetEvent(false))
            {
                UiThread.Invoke(new Action(() =>
                {
                    try
                    {
                        LoadModuleUiThread(module);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally 
                    { 
                        // Set in finally so WaitOne returns even when loading fails.
                        waitHandle.Set();; 
                    }
                }));

                // Blocks the caller until the UI thread has finished the load.
                waitHandle.WaitOne();
            }

            if (error != null)
            {
                throw error;
            }
        }

        private static void LoadModuleUiThread(IModule module)
        {
            if (module.IsLoaded)
            {
                throw new InvalidOperationException("Module already loaded");
            }

            DebugX.WriteLine("LoadModuleUiThread");
            
            try
            {
                // Errors from Load go to ExceptionHandler at high importance and are not rethrown
                // here. So LoadModule only sees the already-loaded check fail.
                module.Load();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex, ErrorImportance.High);
            }

            DebugX.WriteLine("LoadModuleUiThread - Completed");
        }

        private static void UnloadModule(IModule module)
        {
            // Unloading a module that isn't loaded throws.
            if (!module.IsLoaded)
            {
                throw new InvalidOperationException("Module not loaded");
            }
            
            DebugX.WriteLine("UnloadModule");

            Exception error = null;
            
            using (var waitHandle = new UiFriendlyManualResetEvent(false))
            {
                UiThread.Invoke(new Action(() =>
                {
                    try
                    {
                        UnloadModuleUiThread(module);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        waitHandle.Set(); ;
                    }
                }));

                waitHandle.WaitOne();
            }

            if (error != null)
            {
                throw error;
            }

            DebugX.WriteLine("UnloadModule - Completed");
        }

        private static void UnloadModuleUiThread(IModule module)
        {
            if (!module.IsLoaded)
            {
                throw new InvalidOperationException("Module not loaded");
            }

            DebugX.WriteLine("UnloadModule");

            try
            {
                module.Unload();
            }
            catch (Exception ex)
            {
                // Errors from Unload go to ExceptionHandler at its default importance and are not
                // rethrown.
                ExceptionHandler.Handle(ex);
            }

            DebugX.WriteLine("UnloadModule - Completed");
        }

        public static bool Exists(string name)
        {
            // Only reports modules already created through GetModule; it does not create one.
            return _Modules.ContainsKey(name);
        }

        private static IModule GetModule(string name)
        {
            IModule module = null;

            // A null or empty name skips the cache and returns null. On a cache miss the module is
            // created, verified and then cached. If verification throws, nothing is cached, so the
            // next request creates a new instance.
            if (!string.IsNullOrEmpty(name) && !_Modules.TryGetValue(name, out module))
            {
                module = CreateModuleInstance(name);

                VerifyModuleCustomer(module);

                _Modules.Add(name, module);
            }

            return module;
        }

        private static IModule CreateModuleInstance(string name)
        {
            DebugX.WriteLine("CreateModuleInstance");

            // Creation runs on the UI thread, and the created instance is returned to this thread.
            var instance = UiThread.Invoke<string, IModule>(CreateModuleInstanceUiThread, name);

            DebugX.WriteLine("CreateModuleInstance - Completed");

            return instance;
        }

        private static IModule CreateModuleInstanceUiThread(string name)
        {
            return ModuleProvider(name);
        }

        private static void VerifyModuleCustomer(IModule module)
        {
            var moduleAssemblyName = module.GetType().Assembly.GetName();

            // Case-insensitive substring test: with customer name "abc", an assembly named
            // "Modules.ABC.Extra" passes.
            if (moduleAssemblyName.Name.IndexOf(AppConfig.CustomerName, StringComparison.CurrentCultureIgnoreCase) < 0)
            {
                throw new InvalidOperationException(string.Format("Invalid customer assembly\r\nCustomer: \"{0}\"\r\nAssembly: \"{1}\"", AppConfig.CustomerName, moduleAssemblyName.Name));
            }
        }
    }
}
