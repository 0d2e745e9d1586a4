/*
 * Uses reflection to reach the non-public object whose type is that of Control's m_context field,
 * and exposes that object's fields, events and one method as ordinary members. The type and every
 * member handle are looked up once, in static fields. Each instance holds only the target object.
 * The static Context property reads that type's non-public static Context property and wraps the
 * result in a new instance on every read, so callers never share a wrapper.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Native;

namespace System.Windows.Forms
{
    internal class ApplicationThreadContextCF
    {

        private static System.Type GetContextType()
        {
            return typeof(Control).GetField("m_context", BindingFlags.NonPublic | BindingFlags.Instance).FieldType;
        }

        /// <summary>
        /// Static initializers run in text order, so this field must stay above the field, event
        /// and method lookups that use it.
        /// </summary>
        private static readonly Type _ContextType = GetContextType();

        private static readonly FieldInfo m_cSuspendValidationField = _ContextType.GetField("m_cSuspendValidation", BindingFlags.NonPublic | BindingFlags.Instance);

        private static readonly FieldInfo m_rlctlFinalizedField = _ContextType.GetField("m_rlctlFinalized", BindingFlags.NonPublic | BindingFlags.Instance);

        // Events
        private static readonly EventInfo m_evtHibernateEvent = _ContextType.GetEvent("m_evtHibernate", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly EventInfo m_wnprocEvent = _ContextType.GetEvent("m_wnproc", BindingFlags.NonPublic | BindingFlags.Instance);


        internal event EventHandler m_evtHibernate
        {
            // Passing true lets GetAddMethod return a non-public accessor. The handler is then
            // added on the wrapped object, not on this wrapper.
            add { m_evtHibernateEvent.GetAddMethod(true).Invoke(_Context, new object[] { value }); }
            remove { m_evtHibernateEvent.GetRemoveMethod(true).Invoke(_Context, new object[] { value }); }
        }

        internal event WndProc m_wnproc
        {
            add { m_wnprocEvent.GetAddMethod(true).Invoke(_Context, new object[] { value }); }
            remove { m_wnprocEvent.GetRemoveMethod(true).Invoke(_Context, new object[] { value }); }
        }

        internal int m_cSuspendValidation
        {
            get
            {
                // The boxed value is unboxed directly to int, so the unboxing succeeds only when
                // the field holds an int.
                return ((int)(m_cSuspendValidationField.GetValue(_Context)));
            }
            set
            {
                m_cSuspendValidationField.SetValue(_Context, value);
            }
        }

        internal System.Collections.ArrayList m_rlctlFinalized
        {
            get
            {
                return ((System.Collections.ArrayList)(m_rlctlFinalizedField.GetValue(_Context)));
            }
        }

        internal ApplicationThreadContextCF(object context)
        {
            _Context = context;
        }

        private static readonly MethodInfo _InternalContextMessagesMethod = _ContextType.GetMethod("_InternalContextMessages", BindingFlags.NonPublic | BindingFlags.Instance);

        private object _Context;
        internal ERROR _InternalContextMessages(WM wm, int wParam, int lParam)
        {
            // The arguments are boxed into an array in the order wm, wParam, lParam, and the
            // returned object is cast to ERROR.
            return ((ERROR)(_InternalContextMessagesMethod.Invoke(_Context, new object[] { wm, wParam, lParam })));
        }

        internal static ApplicationThreadContextCF Context
        {
            get
            {
                return new ApplicationThreadContextCF(_ContextType.GetProperty("Context", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null));
            }
        }
    }
}
