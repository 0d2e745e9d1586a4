/*
 * Exposes non-public static members of System.Windows.Forms.Application through reflection. Each
 * member is looked up once into a static field when the class is initialized, and every public
 * property or method then calls PropertyInfo.GetValue or MethodInfo.Invoke on that handle with a
 * null target, because the members are static, casting the result to the expected type. Values are
 * fetched again on every call; nothing beyond the member handles is cached.
 */
using System.Windows.Forms;
using System.Reflection;

namespace System.Windows.Forms
{
    /// <summary>
    /// Helps to access internal Application functionality
    /// </summary>
    public static class ApplicationEx
    {
        #region Private fields
        /// <summary>
        /// GetMethod returns null when no static non-public member of that name exists, so a
        /// missing member is not noticed here but surfaces as a NullReferenceException when its
        /// wrapper is called; a name with several overloads would instead make GetMethod throw
        /// AmbiguousMatchException and fail the class initializer.
        /// </summary>
        private static MethodInfo _BeginModalMessageLoop = typeof(Application).GetMethod("BeginModalMessageLoop", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// Property handles are read with GetValue(null, null): a null target for a static property
        /// and null index arguments because none is indexed; the bool wrappers unbox the result, so
        /// a value of another type gives InvalidCastException.
        /// </summary>
        private static PropertyInfo _CanContinueIdle = typeof(Application).GetProperty("CanContinueIdle", BindingFlags.Static | BindingFlags.NonPublic);
        private static PropertyInfo _ComCtlSupportsVisualStyles = typeof(Application).GetProperty("ComCtlSupportsVisualStyles", BindingFlags.Static | BindingFlags.NonPublic);
        private static PropertyInfo _CommonAppDataRegistryKeyName = typeof(Application).GetProperty("CommonAppDataRegistryKeyName", BindingFlags.Static | BindingFlags.NonPublic);
        private static PropertyInfo _CustomThreadExceptionHandlerAttached = typeof(Application).GetProperty("CustomThreadExceptionHandlerAttached", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// Calls made through these handles wrap any exception thrown inside Application in a
        /// TargetInvocationException, so callers see that type rather than the original one.
        /// </summary>
        private static MethodInfo _DoEventsModal = typeof(Application).GetMethod("DoEventsModal", BindingFlags.Static | BindingFlags.NonPublic);
        private static MethodInfo _EndModalMessageLoop = typeof(Application).GetMethod("EndModalMessageLoop", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// FormActivated is invoked with its two bools boxed in the order modal, activated; the
        /// argument array must match the private signature in count and order or Invoke throws.
        /// </summary>
        private static MethodInfo _FormActivated = typeof(Application).GetMethod("FormActivated", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// The wrapper casts the result to FormCollection and returns that object as is; no copy is
        /// made here.
        /// </summary>
        private static PropertyInfo _OpenFormsInternal = typeof(Application).GetProperty("OpenFormsInternal", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// The add and remove handles take a single Form argument; the wrappers pass the form
        /// straight through, so which forms get registered or unregistered is left entirely to the
        /// caller.
        /// </summary>
        private static MethodInfo _OpenFormsInternalAdd = typeof(Application).GetMethod("OpenFormsInternalAdd", BindingFlags.Static | BindingFlags.NonPublic);
        private static MethodInfo _OpenFormsInternalRemove = typeof(Application).GetMethod("OpenFormsInternalRemove", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// RunDialog is invoked with the form as its only argument, and any value Invoke returns is
        /// discarded by the void wrapper.
        /// </summary>
        private static MethodInfo _RunDialog = typeof(Application).GetMethod("RunDialog", BindingFlags.Static | BindingFlags.NonPublic);
        private static PropertyInfo _UseEverettThreadAffinity = typeof(Application).GetProperty("UseEverettThreadAffinity", BindingFlags.Static | BindingFlags.NonPublic);
        private static PropertyInfo _UseVisualStyles = typeof(Application).GetProperty("UseVisualStyles", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// The string wrappers use a reference cast, so a null value passes through as null while a
        /// non-string value throws InvalidCastException.
        /// </summary>
        private static PropertyInfo _WindowMessagesVersion = typeof(Application).GetProperty("WindowMessagesVersion", BindingFlags.Static | BindingFlags.NonPublic);
        private static PropertyInfo _WindowsFormsVersion = typeof(Application).GetProperty("WindowsFormsVersion", BindingFlags.Static | BindingFlags.NonPublic); 
        #endregion
        #region Properties
        /// <summary>
        /// Application.CanContinueIdle
        /// </summary>
        public static bool CanContinueIdle { get { return (bool)_CanContinueIdle.GetValue(null, null); } }

        /// <summary>
        /// Application.ComCtlSupportsVisualStyles
        /// </summary>
        public static bool ComCtlSupportsVisualStyles { get { return (bool)_ComCtlSupportsVisualStyles.GetValue(null, null); } }

        /// <summary>
        /// Application.CommonAppDataRegistryKeyName
        /// </summary>
        public static string CommonAppDataRegistryKeyName { get { return (string)_CommonAppDataRegistryKeyName.GetValue(null, null); } }

        /// <summary>
        /// Application.CustomThreadExceptionHandlerAttached
        /// </summary>
        public static bool CustomThreadExceptionHandlerAttached { get { return (bool)_CustomThreadExceptionHandlerAttached.GetValue(null, null); } }

        /// <summary>
        /// Application.OpenFormsInternal
        /// </summary>
        public static FormCollection OpenFormsInternal { get { return (FormCollection)_OpenFormsInternal.GetValue(null, null); } }

        /// <summary>
        /// Application.UseEverettThreadAffinity
        /// </summary>
        public static bool UseEverettThreadAffinity { get { return (bool)_UseEverettThreadAffinity.GetValue(null, null); } }

        /// <summary>
        /// Application.UseVisualStyles
        /// </summary>
        public static bool UseVisualStyles { get { return (bool)_UseVisualStyles.GetValue(null, null); } }

        /// <summary>
        /// Application.WindowMessagesVersion
        /// </summary>
        public static string WindowMessagesVersion { get { return (string)_WindowMessagesVersion.GetValue(null, null); } }

        /// <summary>
        /// Application.WindowsFormsVersion
        /// </summary>
        public static string WindowsFormsVersion { get { return (string)_WindowsFormsVersion.GetValue(null, null); } } 
        #endregion
        #region Methods
        /// <summary>
        /// Application.BeginModalMessageLoop
        /// </summary>
        public static void BeginModalMessageLoop() { _BeginModalMessageLoop.Invoke(null, null); }

        /// <summary>
        /// Application.DoEventsModal
        /// </summary>
        public static void DoEventsModal() { _DoEventsModal.Invoke(null, null); }

        /// <summary>
        /// Application.EndModalMessageLoop
        /// </summary>
        public static void EndModalMessageLoop() { _EndModalMessageLoop.Invoke(null, null); }

        /// <summary>
        /// Application.FormActivated
        /// </summary>
        /// <param name="modal">Whether the form is modal</param>
        /// <param name="activated">Whether the form is activated</param>
        public static void FormActivated(bool modal, bool activated) { _FormActivated.Invoke(null, new object[] { modal, activated }); }

        /// <summary>
        /// Application.OpenFormsInternalAdd
        /// </summary>
        /// <param name="form">The form which is opened in the current thread</param>
        public static void OpenFormsInternalAdd(Form form) { _OpenFormsInternalAdd.Invoke(null, new object[] { form }); }

        /// <summary>
        /// Application.OpenFormsInternalRemove
        /// </summary>
        /// <param name="form">The form which is closed in the current thread</param>
        public static void OpenFormsInternalRemove(Form form) { _OpenFormsInternalRemove.Invoke(null, new object[] { form }); }

        /// <summary>
        /// Application.RunDialog
        /// </summary>
        public static void RunDialog(Form form) { _RunDialog.Invoke(null, new object[] { form }); }
        #endregion
    }
}
