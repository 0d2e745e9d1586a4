/*
 * Extension methods reach non-public fields, methods and properties of Control through reflection,
 * so code in this assembly can read and change control state and call routines the public API does
 * not offer. Each member is looked up by name once, in a static readonly field set when the class
 * is initialized, and most are wrapped by a typed Cast helper. The paired Get_/Set_ or same-named
 * extension then forwards to that cached wrapper for the given control, so every call reaches the
 * live field or method of that control. Get_m_hwn and ControlFromHandle are public; the other
 * extensions are internal.
 */
using System.Collections;
using System.Drawing;
using System.Native;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.ComponentModel;

namespace System.Windows.Forms
{
    public static class ControlExtends
    {
        /// <summary>
        /// The target property is static, so the reflection call passes null as the instance and no
        /// index arguments, and the boxed result is cast to Keys.
        /// </summary>
        internal static Keys Modifiers
        { get { return (Keys)ModifiersProperty.GetValue(null, null); } }

        private static readonly FieldInfo m_contextField = typeof(Control).GetField("m_context", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo m_objTagField = typeof(Control).GetField("m_objTag", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Field entries share one shape: GetField with NonPublic | Instance finds a private
        /// instance field by its exact name, and Cast&lt;Control, TValue&gt; fixes the owner and
        /// value types so the accessors take and return TValue directly. Setters write the raw
        /// value into the field, bypassing whatever logic the control's own members run when they
        /// change it.
        /// </summary>
        private static readonly FieldInfo<Control, BoundsSpecified> m_bsRequiredScalingField = typeof(Control).GetField("m_bsRequiredScaling", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, BoundsSpecified>();
        internal static BoundsSpecified Get_m_bsRequiredScaling(this Control owner) { return m_bsRequiredScalingField.GetValue(owner); }
        internal static void Set_m_bsRequiredScaling(this Control owner, BoundsSpecified value) { m_bsRequiredScalingField.SetValue(owner, value); }

        /// <summary>
        /// The getter and setter act on the field itself, not on a copy held here, so a value
        /// written is what the control sees on its next read.
        /// </summary>
        private static readonly FieldInfo<Control, int> m_cLayoutSuspendField = typeof(Control).GetField("m_cLayoutSuspend", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, int>();
        internal static int Get_m_cLayoutSuspend(this Control owner) { return m_cLayoutSuspendField.GetValue(owner); }
        internal static void Set_m_cLayoutSuspend(this Control owner, int value) { m_cLayoutSuspendField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, short> m_cSuspendValidationField = typeof(Control).GetField("m_cSuspendValidation", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, short>();
        internal static short Get_m_cSuspendValidation(this Control owner) { return m_cSuspendValidationField.GetValue(owner); }
        internal static void Set_m_cSuspendValidation(this Control owner, short value) { m_cSuspendValidationField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, ControlBindingsCollection> m_dataBindingsField = typeof(Control).GetField("m_dataBindings", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, ControlBindingsCollection>();
        internal static ControlBindingsCollection Get_m_dataBindings(this Control owner) { return m_dataBindingsField.GetValue(owner); }
        internal static void Set_m_dataBindings(this Control owner, ControlBindingsCollection value) { m_dataBindingsField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, bool> m_fCalledDisposeField = typeof(Control).GetField("m_fCalledDispose", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool>();
        internal static bool Get_m_fCalledDispose(this Control owner) { return m_fCalledDisposeField.GetValue(owner); }
        internal static void Set_m_fCalledDispose(this Control owner, bool value) { m_fCalledDisposeField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, bool> m_fDestroyedField = typeof(Control).GetField("m_fDestroyed", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool>();
        internal static bool Get_m_fDestroyed(this Control owner) { return m_fDestroyedField.GetValue(owner); }
        internal static void Set_m_fDestroyed(this Control owner, bool value) { m_fDestroyedField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, bool> m_fDisposedField = typeof(Control).GetField("m_fDisposed", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool>();
        internal static bool Get_m_fDisposed(this Control owner) { return m_fDisposedField.GetValue(owner); }
        internal static void Set_m_fDisposed(this Control owner, bool value) { m_fDisposedField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, bool> m_fEnabledRealField = typeof(Control).GetField("m_fEnabledReal", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool>();
        internal static bool Get_m_fEnabledReal(this Control owner) { return m_fEnabledRealField.GetValue(owner); }
        internal static void Set_m_fEnabledReal(this Control owner, bool value) { m_fEnabledRealField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, bool> m_fFocusAttemptField = typeof(Control).GetField("m_fFocusAttempt", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool>();
        internal static bool Get_m_fFocusAttempt(this Control owner) { return m_fFocusAttemptField.GetValue(owner); }
        internal static void Set_m_fFocusAttempt(this Control owner, bool value) { m_fFocusAttemptField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, bool> m_fMousePressedField = typeof(Control).GetField("m_fMousePressed", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool>();
        internal static bool Get_m_fMousePressed(this Control owner) { return m_fMousePressedField.GetValue(owner); }
        internal static void Set_m_fMousePressed(this Control owner, bool value) { m_fMousePressedField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, bool> m_fParentedOrOwnedField = typeof(Control).GetField("m_fParentedOrOwned", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool>();
        internal static bool Get_m_fParentedOrOwned(this Control owner) { return m_fParentedOrOwnedField.GetValue(owner); }
        internal static void Set_m_fParentedOrOwned(this Control owner, bool value) { m_fParentedOrOwnedField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, bool> m_fScrollableSavField = typeof(Control).GetField("m_fScrollableSav", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool>();
        internal static bool Get_m_fScrollableSav(this Control owner) { return m_fScrollableSavField.GetValue(owner); }
        internal static void Set_m_fScrollableSav(this Control owner, bool value) { m_fScrollableSavField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, bool> m_fSkipValidationField = typeof(Control).GetField("m_fSkipValidation", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool>();
        internal static bool Get_m_fSkipValidation(this Control owner) { return m_fSkipValidationField.GetValue(owner); }
        internal static void Set_m_fSkipValidation(this Control owner, bool value) { m_fSkipValidationField.SetValue(owner, value); }

        /// <summary>
        /// GCHandle is a value type: the getter returns a copy of the stored handle, and only the
        /// setter changes what the field holds.
        /// </summary>
        private static readonly FieldInfo<Control, GCHandle> m_gchField = typeof(Control).GetField("m_gch", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, GCHandle>();
        internal static GCHandle Get_m_gch(this Control owner) { return m_gchField.GetValue(owner); }
        internal static void Set_m_gch(this Control owner, GCHandle value) { m_gchField.SetValue(owner, value); }

        /// <summary>
        /// This getter is public, unlike its setter, so code outside the assembly can read a
        /// control's native window handle.
        /// </summary>
        private static readonly FieldInfo<Control, IntPtr> m_hwnField = typeof(Control).GetField("m_hwn", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, IntPtr>();
        public static IntPtr Get_m_hwn(this Control owner) { return m_hwnField.GetValue(owner); }
        internal static void Set_m_hwn(this Control owner, IntPtr value) { m_hwnField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, ContextMenu> m_mnucFloatingField = typeof(Control).GetField("m_mnucFloating", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, ContextMenu>();
        internal static ContextMenu Get_m_mnucFloating(this Control owner) { return m_mnucFloatingField.GetValue(owner); }
        internal static void Set_m_mnucFloating(this Control owner, ContextMenu value) { m_mnucFloatingField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, ContextMenu> m_mnucOwnedField = typeof(Control).GetField("m_mnucOwned", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, ContextMenu>();
        internal static ContextMenu Get_m_mnucOwned(this Control owner) { return m_mnucOwnedField.GetValue(owner); }
        internal static void Set_m_mnucOwned(this Control owner, ContextMenu value) { m_mnucOwnedField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, Queue> m_qutaskInvokeField = typeof(Control).GetField("m_qutaskInvoke", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, Queue>();
        internal static Queue Get_m_qutaskInvoke(this Control owner) { return m_qutaskInvokeField.GetValue(owner); }
        internal static void Set_m_qutaskInvoke(this Control owner, Queue value) { m_qutaskInvokeField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, ArrayList> m_rlctlChildrenField = typeof(Control).GetField("m_rlctlChildren", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, ArrayList>();
        internal static ArrayList Get_m_rlctlChildren(this Control owner) { return m_rlctlChildrenField.GetValue(owner); }
        internal static void Set_m_rlctlChildren(this Control owner, ArrayList value) { m_rlctlChildrenField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, string> m_strNameField = typeof(Control).GetField("m_strName", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, string>();
        internal static string Get_m_strName(this Control owner) { return m_strNameField.GetValue(owner); }
        internal static void Set_m_strName(this Control owner, string value) { m_strNameField.SetValue(owner, value); }

        private static readonly FieldInfo<Control, Thread> m_threadField = typeof(Control).GetField("m_thread", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, Thread>();
        internal static Thread Get_m_thread(this Control owner) { return m_threadField.GetValue(owner); }
        internal static void Set_m_thread(this Control owner, Thread value) { m_threadField.SetValue(owner, value); }

        /// <summary>
        /// The field is held as int while the accessors use WC: the getter casts the int it reads
        /// to WC, and the setter casts back to int before writing, matching the Cast&lt;Control,
        /// int&gt; wrapper.
        /// </summary>
        private static readonly FieldInfo<Control, int> m_wntField = typeof(Control).GetField("m_wnt", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, int>();
        internal static WC Get_m_wnt(this Control owner) { return (WC)m_wntField.GetValue(owner); }
        internal static void Set_m_wnt(this Control owner, WC value) { m_wntField.SetValue(owner, (int)value); }

        /// <summary>
        /// Method entries use MethodInfo&lt;Control, ...&gt;, whose type arguments list the owner,
        /// then each parameter type, then the return type. Parameterless void targets such as this
        /// one use MethodInfo&lt;Control&gt; alone, and parameterless methods with a result add
        /// just the return type, as _FEnabled does with bool.
        /// </summary>
        private static readonly MethodInfo<Control> _EndUpdateMethod = typeof(Control).GetMethod("_EndUpdate", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control>();
        internal static void _EndUpdate(this Control owner) { _EndUpdateMethod.Invoke(owner); }

        private static readonly MethodInfo<Control, bool> _FEnabledMethod = typeof(Control).GetMethod("_FEnabled", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool>();
        internal static bool _FEnabled(this Control owner) { return _FEnabledMethod.Invoke(owner); }

        private static readonly MethodInfo<Control, Control> _FindValidationControlMethod = typeof(Control).GetMethod("_FindValidationControl", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, Control>();
        internal static Control _FindValidationControl(this Control owner) { return _FindValidationControlMethod.Invoke(owner); }

        private static readonly MethodInfo<Control> _FriendlyFinalizeMethod = typeof(Control).GetMethod("_FriendlyFinalize", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control>();
        internal static void _FriendlyFinalize(this Control owner) { _FriendlyFinalizeMethod.Invoke(owner); }

        private static readonly MethodInfo<Control, AutoValidate, AutoValidate> _GetContainerAutoValidateMethod = typeof(Control).GetMethod("_GetContainerAutoValidate", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, AutoValidate, AutoValidate>();
        internal static AutoValidate _GetContainerAutoValidate(this Control owner, AutoValidate autovalid) { return _GetContainerAutoValidateMethod.Invoke(owner, autovalid); }

        /// <summary>
        /// Void targets that take parameters name object as the last type argument. The value
        /// Invoke yields is discarded, so this extension returns nothing.
        /// </summary>
        private static readonly MethodInfo<Control, WC, uint, object> _InitInstanceMethod = typeof(Control).GetMethod("_InitInstance", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, WC, uint, object>();
        internal static void _InitInstance(this Control owner, WC wnt, uint dwStyle) { _InitInstanceMethod.Invoke(owner, wnt, dwStyle); }

        /// <summary>
        /// Both message parameters are passed as int, as the wrapper's type arguments declare, and
        /// the ERROR value the target returns is handed back unchanged.
        /// </summary>
        private static readonly MethodInfo<Control, WM, int, int, ERROR> _InternalWnProcMethod = typeof(Control).GetMethod("_InternalWnProc", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, WM, int, int, ERROR>();
        internal static ERROR _InternalWnProc(this Control owner, WM wm, int wParam, int lParam) { return _InternalWnProcMethod.Invoke(owner, wm, wParam, lParam); }

        private static readonly MethodInfo<Control> _InvokeAllMethod = typeof(Control).GetMethod("_InvokeAll", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control>();
        internal static void _InvokeAll(this Control owner) { _InvokeAllMethod.Invoke(owner); }

        private static readonly MethodInfo<Control, Rectangle, BoundsSpecified, object> _SetBoundsCoreMethod = typeof(Control).GetMethod("_SetBoundsCore", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, Rectangle, BoundsSpecified, object>();
        internal static void _SetBoundsCore(this Control owner, Rectangle rect, BoundsSpecified bsSpecified) { _SetBoundsCoreMethod.Invoke(owner, rect, bsSpecified); }

        private static readonly MethodInfo<Control, Control, object> _SetParentMethod = typeof(Control).GetMethod("_SetParent", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, Control, object>();
        internal static void _SetParent(this Control owner, Control ctlParent) { _SetParentMethod.Invoke(owner, ctlParent); }

        private static readonly MethodInfo<Control, bool, object> _SetVisibleNotifyMethod = typeof(Control).GetMethod("_SetVisibleNotify", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool, object>();
        internal static void _SetVisibleNotify(this Control owner, bool fVis) { _SetVisibleNotifyMethod.Invoke(owner, fVis); }

        private static readonly MethodInfo<Control> _SyncEnabledMethod = typeof(Control).GetMethod("_SyncEnabled", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control>();
        internal static void _SyncEnabled(this Control owner) { _SyncEnabledMethod.Invoke(owner); }

        private static readonly MethodInfo<Control, bool, object> AdjustInternalGCHandleMethod = typeof(Control).GetMethod("AdjustInternalGCHandle", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool, object>();
        internal static void AdjustInternalGCHandle(this Control owner, bool fAddReasonToBeStrong) { AdjustInternalGCHandleMethod.Invoke(owner, fAddReasonToBeStrong); }

        /// <summary>
        /// Returns the CancelEventArgs the control's validation routine produces, with the
        /// lost-focus flag forwarded as given.
        /// </summary>
        private static readonly MethodInfo<Control, bool, CancelEventArgs> DoValidationMethod = typeof(Control).GetMethod("DoValidation", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool, CancelEventArgs>();
        internal static CancelEventArgs DoValidation(this Control owner, bool fFromLostFocus) { return DoValidationMethod.Invoke(owner, fFromLostFocus); }

        /// <summary>
        /// Passes the delegate, the synchronous flag and the argument array straight through and
        /// returns whatever object the target produces.
        /// </summary>
        private static readonly MethodInfo<Control, Delegate, bool, object[], object> InvokeHelperMethod = typeof(Control).GetMethod("InvokeHelper", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, Delegate, bool, object[], object>();
        internal static object InvokeHelper(this Control owner, Delegate method, bool fSynchronous, object[] rgobjArgs) { return InvokeHelperMethod.Invoke(owner, method, fSynchronous, rgobjArgs); }

        /// <summary>
        /// Property entries get only a getter extension, taking the control as the instance.
        /// </summary>
        private static readonly PropertyInfo<Control, bool> CoercionInvokeRequiredProperty = typeof(Control).GetProperty("CoercionInvokeRequired", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, bool>();
        internal static bool Get_CoercionInvokeRequired(this Control owner) { return CoercionInvokeRequiredProperty.GetValue(owner); }

        /// <summary>
        /// Kept as an untyped PropertyInfo because the property is static; Modifiers reads it with
        /// a null target. It is declared after Modifiers, but that getter runs only after static
        /// initialization has finished, so the order does not matter for it.
        /// </summary>
        private static readonly PropertyInfo ModifiersProperty = typeof(Control).GetProperty("Modifiers", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>
        /// The receiver and the start control are separate arguments; both are forwarded unchanged,
        /// along with the perform-layout flag.
        /// </summary>
        private static readonly MethodInfo<Control, Control, bool, object> ResumeAllLayoutMethod = typeof(Control).GetMethod("ResumeAllLayout", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, Control, bool, object>();
        internal static void ResumeAllLayout(this Control owner, Control start, bool performLayout) { ResumeAllLayoutMethod.Invoke(owner, start, performLayout); }

        private static readonly MethodInfo<Control, SizeF, SizeF, Control, object> ScaleMethod = typeof(Control).GetMethod("Scale", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, SizeF, SizeF, Control, object>();
        internal static void Scale(this Control owner, SizeF includedFactor, SizeF excludedFactor, Control requestingControl) { ScaleMethod.Invoke(owner, includedFactor, excludedFactor, requestingControl); }

        private static readonly MethodInfo<Control, SizeF, SizeF, Control, object> ScaleChildControlsMethod = typeof(Control).GetMethod("ScaleChildControls", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, SizeF, SizeF, Control, object>();
        internal static void ScaleChildControls(this Control owner, SizeF includedFactor, SizeF excludedFactor, Control requestingControl) { ScaleChildControlsMethod.Invoke(owner, includedFactor, excludedFactor, requestingControl); }

        /// <summary>
        /// The only lookup that passes parameter types, binding the ScaleControl overload that
        /// takes (SizeF, SizeF, Control). A name-only GetMethod throws AmbiguousMatchException when
        /// more than one method of that name matches the binding flags.
        /// </summary>
        private static readonly MethodInfo<Control, SizeF, SizeF, Control, object> ScaleControlMethod = typeof(Control).GetMethod("ScaleControl", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(SizeF), typeof(SizeF), typeof(Control) }, null).Cast<Control, SizeF, SizeF, Control, object>();
        internal static void ScaleControl(this Control owner, SizeF includedFactor, SizeF excludedFactor, Control requestingControl) { ScaleControlMethod.Invoke(owner, includedFactor, excludedFactor, requestingControl); }

        private static readonly PropertyInfo<Control, BoundsSpecified> RequiredScalingProperty = typeof(Control).GetProperty("RequiredScaling", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, BoundsSpecified>();
        internal static BoundsSpecified Get_RequiredScaling(this Control owner) { return RequiredScalingProperty.GetValue(owner); }

        private static readonly MethodInfo<Control, Control, object> SuspendAllLayoutMethod = typeof(Control).GetMethod("SuspendAllLayout", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, Control, object>();
        internal static void SuspendAllLayout(this Control owner, Control start) { SuspendAllLayoutMethod.Invoke(owner, start); }

        /// <summary>
        /// A static non-public method called through plain MethodInfo.Invoke with a null target and
        /// the GCHandle boxed into an object array. Exceptions thrown inside the target arrive
        /// wrapped in TargetInvocationException.
        /// </summary>
        private static readonly MethodInfo _ControlFromGcHandleMethod = typeof(Control).GetMethod("_ControlFromGch", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// Extends GCHandle rather than Control, so it is called on a handle value, such as one
        /// from Get_m_gch, and casts the object returned to Control.
        /// </summary>
        public static Control ControlFromHandle(this GCHandle value) { return ((Control)_ControlFromGcHandleMethod.Invoke(null, new object[] { value })); }

        /// <summary>
        /// Reads the property, whereas Get_m_rlctlChildren reads the raw field, so any logic in the
        /// property getter runs only through this extension.
        /// </summary>
        private static readonly PropertyInfo<Control, ArrayList> RlctlChildrenProperty = typeof(Control).GetProperty("RlctlChildren", BindingFlags.NonPublic | BindingFlags.Instance).Cast<Control, ArrayList>();
        internal static ArrayList Get_RlctlChildren(this Control owner) { return RlctlChildrenProperty.GetValue(owner); }
    }
}
