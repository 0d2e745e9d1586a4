/*
 * Calls the Windows Forms layout helper type CommonProperties, which sits in the same namespace
 * and assembly as LayoutEngine, through public static wrappers that use reflection. The static
 * constructor finds that type from LayoutEngine's assembly-qualified name, then looks up each
 * target method once and caches its MethodInfo in a static field. Each wrapper boxes its arguments
 * into an object array, invokes the cached static method with a null target and unboxes the result
 * to the declared type. The element parameters are typed object here, so reflection checks at call
 * time whether the framework method accepts them.
 */
namespace System.Windows.Forms.Layout
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Collections.Specialized;

    public class CommonProperties
    {
        /// <summary>
        /// This is resolved once in the static constructor with throwOnError set, so if the type is
        /// missing, type initialization fails and no wrapper can run.
        /// </summary>
        readonly         static Type       _CommonPropertiesType;
        public const     ContentAlignment  DefaultAlignment = ContentAlignment.TopLeft;
        public const     AnchorStyles      DefaultAnchor = (AnchorStyles.Top | AnchorStyles.Left);
        /// <summary>
        /// NonPublic is included so that members which aren't public are found. Instance is left
        /// out, so only static methods match, which is why every Invoke passes null as its target.
        /// </summary>
        private const    BindingFlags      DEFAULT_LOOKUP = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        public const     bool              DefaultAutoSize = false;

        public const     DockStyle         DefaultDock = DockStyle.None;

        /// <summary>
        /// These are static readonly rather than const because Padding and Size are structs, which
        /// C# can't declare const. Padding(3) puts 3 on all four sides.
        /// </summary>
        public static    readonly Padding  DefaultMargin = new Padding(3);
        public static    readonly Size     DefaultMaximumSize = new Size(0, 0);
        public static    readonly Size     DefaultMinimumSize = new Size(0, 0);

        /// <summary>
        /// The static constructor sets each cached MethodInfo once, and the runtime finishes it
        /// before any wrapper runs. When GetMethod finds no match it leaves the field null, and the
        /// wrapper that uses it throws NullReferenceException on its first call.
        /// </summary>
        static           MethodInfo        _ClearMaximumSizeMethod;
        static           MethodInfo        _GetAutoSizeMethod;
        static           MethodInfo        _GetAutoSizeModeMethod;
        static           MethodInfo        _GetFlowBreakMethod;
        static           MethodInfo        _GetLayoutBoundsMethod;
        static           MethodInfo        _GetLayoutStateMethod;
        static           MethodInfo        _GetMarginMethod;
        static           MethodInfo        _GetMinimumSizeMethod;
        static           MethodInfo        _GetNeedsAnchorLayoutMethod;
        static           MethodInfo        _GetNeedsDockAndAnchorLayoutMethod;
        static           MethodInfo        _GetNeedsDockLayoutMethod;
        static           MethodInfo        _GetMaximumSizeMethod;
        static           MethodInfo        _GetPaddingMethod;
        static           MethodInfo        _GetSelfAutoSizeInDefaultLayoutMethod;
        static           MethodInfo        _GetSpecifiedBoundsMethod;
        static           MethodInfo        _HasLayoutBoundsMethod;
        static           MethodInfo        _ResetPaddingMethod;
        static           MethodInfo        _SetAutoSizeMethod;
        static           MethodInfo        _SetAutoSizeModeMethod;
        static           MethodInfo        _SetFlowBreakMethod;
        static           MethodInfo        _SetLayoutBoundsMethod;
        static           MethodInfo        _SetLayoutStateMethod;
        static           MethodInfo        _SetMarginMethod;
        static           MethodInfo        _SetMaximumSizeMethod;
        static           MethodInfo        _SetMinimumSizeMethod;
        static           MethodInfo        _SetPaddingMethod;
        static           MethodInfo        _SetSelfAutoSizeInDefaultLayoutMethod;
        static           MethodInfo        _ShouldSelfSizeMethod;
        static           MethodInfo        _xClearPreferredSizeCacheMethod;
        static           MethodInfo        _xGetAnchorMethod;
        static           MethodInfo        _xGetAutoSizedAndAnchoredMethod;
        static           MethodInfo        _xGetDockMethod;
        static           MethodInfo        _xGetPreferredSizeCacheMethod;
        static           MethodInfo        _xSetAnchorMethod;
        static           MethodInfo        _xSetDockMethod;
        static           MethodInfo        _xSetPreferredSizeCacheMethod;
        static           MethodInfo        _UpdateSpecifiedBoundsMethod1;
        static           MethodInfo        _UpdateSpecifiedBoundsMethod2;

        /// <summary>
        /// Invoke takes null as its target because the cached methods are static. An exception
        /// thrown inside the framework method arrives wrapped in TargetInvocationException, and an
        /// element of the wrong type raises ArgumentException.
        /// </summary>
        public static void ClearMaximumSize(object element)
        {
            _ClearMaximumSizeMethod.Invoke(null, new object[] { element, });
        }

        /// <summary>
        /// Invoke returns the result boxed as object, and the cast unboxes it. Every getter below
        /// uses the same pattern.
        /// </summary>
        public static bool GetAutoSize(object element)
        {
            return (bool) _GetAutoSizeMethod.Invoke(null, new object[] { element, });
        }

        public static AutoSizeMode GetAutoSizeMode(object element)
        {
            return (AutoSizeMode) _GetAutoSizeModeMethod.Invoke(null, new object[] { element, });
        }

        public static bool GetFlowBreak(object element)
        {
            return (bool) _GetFlowBreakMethod.Invoke(null, new object[] { element, });
        }

        public static Size GetLayoutBounds(object element)
        {
            return (Size) _GetLayoutBoundsMethod.Invoke(null, new object[] { element, });
        }

        /// <summary>
        /// BitVector32 is a struct, so the caller gets a copy. Changing its bits has no effect on
        /// the element until the copy is passed back through SetLayoutState.
        /// </summary>
        public static BitVector32 GetLayoutState(object element)
        {
            return (BitVector32) _GetLayoutStateMethod.Invoke(null, new object[] { element, });
        }

        public static Padding GetMargin(object element)
        {
            return (Padding) _GetMarginMethod.Invoke(null, new object[] { element, });
        }

        /// <summary>
        /// The default is passed on unchanged as the second argument. The framework method decides
        /// which value comes back when the element holds none of its own.
        /// </summary>
        public static Size GetMaximumSize(object element, Size defaultMaximumSize)
        {
            return (Size) _GetMaximumSizeMethod.Invoke(null, new object[] { element, defaultMaximumSize, });
        }

        public static Size GetMinimumSize(object element, Size defaultMinimumSize)
        {
            return (Size) _GetMinimumSizeMethod.Invoke(null, new object[] { element, defaultMinimumSize, });
        }

        public static bool GetNeedsAnchorLayout(object element)
        {
            return (bool) _GetNeedsAnchorLayoutMethod.Invoke(null, new object[] { element, });
        }

        public static bool GetNeedsDockAndAnchorLayout(object element)
        {
            return (bool) _GetNeedsDockAndAnchorLayoutMethod.Invoke(null, new object[] { element, });
        }

        public static bool GetNeedsDockLayout(object element)
        {
            return (bool) _GetNeedsDockLayoutMethod.Invoke(null, new object[] { element, });
        }

        /// <summary>
        /// This works like GetMaximumSize: defaultPadding goes through unchanged, and the framework
        /// method decides whether it is returned.
        /// </summary>
        public static Padding GetPadding(object element, Padding defaultPadding)
        {
            return (Padding) _GetPaddingMethod.Invoke(null, new object[] { element, defaultPadding, });
        }

        public static bool GetSelfAutoSizeInDefaultLayout(object element)
        {
            return (bool) _GetSelfAutoSizeInDefaultLayoutMethod.Invoke(null, new object[] { element, });
        }

        public static Rectangle GetSpecifiedBounds(object element)
        {
            return (Rectangle) _GetSpecifiedBoundsMethod.Invoke(null, new object[] { element, });
        }

        public static bool HasLayoutBounds(object element)
        {
            return (bool) _HasLayoutBoundsMethod.Invoke(null, new object[] { element, });
        }

        public static void ResetPadding(object element)
        {
            _ResetPaddingMethod.Invoke(null, new object[] { element, });
        }

        /// <summary>
        /// Value arguments such as this bool are boxed into the argument array. Reflection converts
        /// them back to the target's parameter types and throws ArgumentException on a mismatch.
        /// </summary>
        public static void SetAutoSize(object element, bool value)
        {
            _SetAutoSizeMethod.Invoke(null, new object[] { element, value, });
        }

        public static void SetAutoSizeMode(object element, AutoSizeMode mode)
        {
            _SetAutoSizeModeMethod.Invoke(null, new object[] { element, mode, });
        }

        public static void SetFlowBreak(object element, bool value)
        {
            _SetFlowBreakMethod.Invoke(null, new object[] { element, value, });
        }

        public static void SetLayoutBounds(object element, Size value)
        {
            _SetLayoutBoundsMethod.Invoke(null, new object[] { element, value, });
        }

        /// <summary>
        /// This stores the whole vector, so a caller changing one flag should read it with
        /// GetLayoutState first, change the copy and pass all of it back.
        /// </summary>
        public static void SetLayoutState(object element, BitVector32 state)
        {
            _SetLayoutStateMethod.Invoke(null, new object[] { element, state, });
        }

        public static void SetMargin(object element, Padding value)
        {
            _SetMarginMethod.Invoke(null, new object[] { element, value, });
        }

        public static void SetMaximumSize(object element, Size value)
        {
            _SetMaximumSizeMethod.Invoke(null, new object[] { element, value, });
        }

        public static void SetMinimumSize(object element, Size value)
        {
            _SetMinimumSizeMethod.Invoke(null, new object[] { element, value, });
        }

        public static void SetPadding(object element, Padding value)
        {
            _SetPaddingMethod.Invoke(null, new object[] { element, value, });
        }

        public static void SetSelfAutoSizeInDefaultLayout(object element, bool value)
        {
            _SetSelfAutoSizeInDefaultLayoutMethod.Invoke(null, new object[] { element, value, });
        }

        public static bool ShouldSelfSize(object element)
        {
            return (bool) _ShouldSelfSizeMethod.Invoke(null, new object[] { element, });
        }

        /// <summary>
        /// This overload uses its own MethodInfo, resolved by the six-parameter signature that ends
        /// in BoundsSpecified, so it never calls the five-parameter overload.
        /// </summary>
        public static void UpdateSpecifiedBounds(object element, int x, int y, int width, int height, BoundsSpecified specified)
        {
            _UpdateSpecifiedBoundsMethod1.Invoke(null, new object[] { element, x, y, width, height, specified, });
        }

        /// <summary>
        /// This overload uses the MethodInfo resolved by the five-parameter signature without
        /// BoundsSpecified.
        /// </summary>
        public static void UpdateSpecifiedBounds(object element, int x, int y, int width, int height)
        {
            _UpdateSpecifiedBoundsMethod2.Invoke(null, new object[] { element, x, y, width, height, });
        }

        /// <summary>
        /// This walks the control tree depth first and clears each control's cache before its
        /// children's. The recursion depth equals how deeply the controls are nested; for example,
        /// a form holding a panel holding a button clears the form, then the panel, then the
        /// button.
        /// </summary>
        public static void xClearAllPreferredSizeCaches(Control start)
        {
            xClearPreferredSizeCache(start);
            // Controls is read after the parent's cache has been cleared, and each child is then
            // handled through the same recursive call.
            Control.ControlCollection controls = start.Controls;
            // Count is read again on every pass, and children are visited in the order of the
            // collection's indexes.
            for (int i = 0; i < controls.Count; i++)
            {
                xClearAllPreferredSizeCaches(controls[i]);
            }
        }

        public static void xClearPreferredSizeCache(object element)
        {
            _xClearPreferredSizeCacheMethod.Invoke(null, new object[] { element, });
        }

        public static AnchorStyles xGetAnchor(object element)
        {
            return (AnchorStyles) _xGetAnchorMethod.Invoke(null, new object[] { element, });
        }

        public static bool xGetAutoSizedAndAnchored(object element)
        {
            return (bool) _xGetAutoSizedAndAnchoredMethod.Invoke(null, new object[] { element, });
        }

        public static DockStyle xGetDock(object element)
        {
            return (DockStyle) _xGetDockMethod.Invoke(null, new object[] { element, });
        }

        /// <summary>
        /// The cached preferred size comes back as a Size copy. Changing it has no effect on the
        /// element unless it is stored with xSetPreferredSizeCache.
        /// </summary>
        public static Size xGetPreferredSizeCache(object element)
        {
            return (Size) _xGetPreferredSizeCacheMethod.Invoke(null, new object[] { element, });
        }

        public static void xSetAnchor(object element, AnchorStyles value)
        {
            _xSetAnchorMethod.Invoke(null, new object[] { element, value, });
        }

        public static void xSetDock(object element, DockStyle value)
        {
            _xSetDockMethod.Invoke(null, new object[] { element, value, });
        }

        public static void xSetPreferredSizeCache(object element, Size value)
        {
            _xSetPreferredSizeCacheMethod.Invoke(null, new object[] { element, value, });
        }

        /// <summary>
        /// The runtime runs this once, before any static member is first used, and makes other
        /// threads wait until it finishes. An exception here becomes a TypeInitializationException,
        /// and every later use of the class fails with it.
        /// </summary>
        static CommonProperties()
        {
            // Only the type-name part of LayoutEngine's assembly-qualified name changes, so the
            // assembly, version, culture and key part stays the same. For example,
            // System.Windows.Forms.Layout.LayoutEngine followed by its assembly part becomes
            // System.Windows.Forms.Layout.CommonProperties with that same part.
            _CommonPropertiesType = Type.GetType((typeof(LayoutEngine).AssemblyQualifiedName ?? string.Empty).Replace("LayoutEngine", "CommonProperties"), true);
            // A lookup by name alone works only while exactly one static method has that name. If
            // there were several, GetMethod would throw AmbiguousMatchException, which would make
            // type initialization fail.
            _ClearMaximumSizeMethod = _CommonPropertiesType.GetMethod("ClearMaximumSize", DEFAULT_LOOKUP);
            _GetAutoSizeMethod = _CommonPropertiesType.GetMethod("GetAutoSize", DEFAULT_LOOKUP);
            _GetAutoSizeModeMethod = _CommonPropertiesType.GetMethod("GetAutoSizeMode", DEFAULT_LOOKUP);
            _GetFlowBreakMethod = _CommonPropertiesType.GetMethod("GetFlowBreak", DEFAULT_LOOKUP);
            _GetLayoutBoundsMethod = _CommonPropertiesType.GetMethod("GetLayoutBounds", DEFAULT_LOOKUP);
            _GetLayoutStateMethod = _CommonPropertiesType.GetMethod("GetLayoutState", DEFAULT_LOOKUP);
            _GetMarginMethod = _CommonPropertiesType.GetMethod("GetMargin", DEFAULT_LOOKUP);
            _GetMinimumSizeMethod = _CommonPropertiesType.GetMethod("GetMinimumSize", DEFAULT_LOOKUP);
            _GetNeedsAnchorLayoutMethod = _CommonPropertiesType.GetMethod("GetNeedsAnchorLayout", DEFAULT_LOOKUP);
            _GetNeedsDockAndAnchorLayoutMethod = _CommonPropertiesType.GetMethod("GetNeedsDockAndAnchorLayout", DEFAULT_LOOKUP);
            _GetNeedsDockLayoutMethod = _CommonPropertiesType.GetMethod("GetNeedsDockLayout", DEFAULT_LOOKUP);
            _GetMaximumSizeMethod = _CommonPropertiesType.GetMethod("GetMaximumSize", DEFAULT_LOOKUP);
            _GetPaddingMethod = _CommonPropertiesType.GetMethod("GetPadding", DEFAULT_LOOKUP);
            _GetSelfAutoSizeInDefaultLayoutMethod = _CommonPropertiesType.GetMethod("GetSelfAutoSizeInDefaultLayout", DEFAULT_LOOKUP);
            _GetSpecifiedBoundsMethod = _CommonPropertiesType.GetMethod("GetSpecifiedBounds", DEFAULT_LOOKUP);
            _HasLayoutBoundsMethod = _CommonPropertiesType.GetMethod("HasLayoutBounds", DEFAULT_LOOKUP);
            _ResetPaddingMethod = _CommonPropertiesType.GetMethod("ResetPadding", DEFAULT_LOOKUP);
            _SetAutoSizeMethod = _CommonPropertiesType.GetMethod("SetAutoSize", DEFAULT_LOOKUP);
            _SetAutoSizeModeMethod = _CommonPropertiesType.GetMethod("SetAutoSizeMode", DEFAULT_LOOKUP);
            _SetFlowBreakMethod = _CommonPropertiesType.GetMethod("SetFlowBreak", DEFAULT_LOOKUP);
            _SetLayoutBoundsMethod = _CommonPropertiesType.GetMethod("SetLayoutBounds", DEFAULT_LOOKUP);
            _SetLayoutStateMethod = _CommonPropertiesType.GetMethod("SetLayoutState", DEFAULT_LOOKUP);
            _SetMarginMethod = _CommonPropertiesType.GetMethod("SetMargin", DEFAULT_LOOKUP);
            _SetMaximumSizeMethod = _CommonPropertiesType.GetMethod("SetMaximumSize", DEFAULT_LOOKUP);
            _SetMinimumSizeMethod = _CommonPropertiesType.GetMethod("SetMinimumSize", DEFAULT_LOOKUP);
            _SetPaddingMethod = _CommonPropertiesType.GetMethod("SetPadding", DEFAULT_LOOKUP);
            _SetSelfAutoSizeInDefaultLayoutMethod = _CommonPropertiesType.GetMethod("SetSelfAutoSizeInDefaultLayout", DEFAULT_LOOKUP);
            _ShouldSelfSizeMethod = _CommonPropertiesType.GetMethod("ShouldSelfSize", DEFAULT_LOOKUP);
            _xClearPreferredSizeCacheMethod = _CommonPropertiesType.GetMethod("xClearPreferredSizeCache", DEFAULT_LOOKUP);
            _xGetAnchorMethod = _CommonPropertiesType.GetMethod("xGetAnchor", DEFAULT_LOOKUP);
            _xGetAutoSizedAndAnchoredMethod = _CommonPropertiesType.GetMethod("xGetAutoSizedAndAnchored", DEFAULT_LOOKUP);
            _xGetDockMethod = _CommonPropertiesType.GetMethod("xGetDock", DEFAULT_LOOKUP);
            _xGetPreferredSizeCacheMethod = _CommonPropertiesType.GetMethod("xGetPreferredSizeCache", DEFAULT_LOOKUP);
            _xSetAnchorMethod = _CommonPropertiesType.GetMethod("xSetAnchor", DEFAULT_LOOKUP);
            _xSetDockMethod = _CommonPropertiesType.GetMethod("xSetDock", DEFAULT_LOOKUP);
            _xSetPreferredSizeCacheMethod = _CommonPropertiesType.GetMethod("xSetPreferredSizeCache", DEFAULT_LOOKUP);
            // The framework methods take this interface rather than object, so an exact signature
            // match needs it. If it can't be found, object is used instead, and then only an
            // overload whose first parameter is object would match.
            Type arrangedElementType = _CommonPropertiesType.Assembly.GetType("System.Windows.Forms.Layout.IArrangedElement") ?? typeof(object);
            // UpdateSpecifiedBounds has two overloads, so each one is picked by its full parameter
            // list. A lookup by name alone here would be ambiguous.
            _UpdateSpecifiedBoundsMethod1 = _CommonPropertiesType.GetMethod("UpdateSpecifiedBounds", DEFAULT_LOOKUP, null, new Type[] { arrangedElementType, typeof(int), typeof(int), typeof(int), typeof(int), typeof(BoundsSpecified), }, null);
            _UpdateSpecifiedBoundsMethod2 = _CommonPropertiesType.GetMethod("UpdateSpecifiedBounds", DEFAULT_LOOKUP, null, new Type[] { arrangedElementType, typeof(int), typeof(int), typeof(int), typeof(int), }, null);
        }
    }
}
