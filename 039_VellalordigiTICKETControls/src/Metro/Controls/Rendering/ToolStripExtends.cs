/*
 * Extension methods that read, write or invoke non-public members of WinForms tool strip, tool
 * strip item and table layout style types through reflection. Most member handles are looked up
 * once, when the class initialises. The flow direction method and the grip thickness property are
 * instead looked up on first use, from the runtime type of the layout engine or grip, and are then
 * cached in static fields for all later calls. Each public method checks its argument for null and
 * then uses the cached handle.
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal static class ToolStripExtends
    {
        private static readonly PropertyInfo _TableLayoutStyleSize = typeof (TableLayoutStyle).GetProperty("Size", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly PropertyInfo _ToolStripDefaultSize = typeof (ToolStrip).GetProperty("DefaultSize", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly PropertyInfo _ToolStripGripProperty = typeof (ToolStrip).GetProperty("Grip", BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// The member is an explicit interface implementation, so reflection finds it under the
        /// interface-qualified name rather than under ParticipatesInLayout.
        /// </summary>
        private static readonly PropertyInfo _ToolStripItemParticipatesInLayout = typeof (ToolStripItem).GetProperty("System.Windows.Forms.Layout.IArrangedElement.ParticipatesInLayout", BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// The parameter types select the SetBounds overload that takes a Rectangle and a
        /// BoundsSpecified.
        /// </summary>
        private static MethodInfo _ToolStripItemSetBoundsMethod = typeof(ToolStripItem).GetMethod("SetBounds", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Rectangle), typeof(BoundsSpecified) }, null);

        private static MethodInfo _FlowDirectionMethod;
        private static PropertyInfo _GripGripThiknessProperty;

        public static Size GetDefaultSize([NotNull] this ToolStrip source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return (Size)_ToolStripDefaultSize.GetValue(source, null);
        }

        public static FlowDirection GetFlowDirection([NotNull] this ToolStrip source)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (_FlowDirectionMethod == null)
            {
                // Resolved from the first strip's layout engine type and reused for every later
                // strip. Public and non-public static members are searched, and a missing method
                // throws InvalidOperationException rather than caching null.
                _FlowDirectionMethod = source.LayoutEngine.GetType().GetMethod("GetFlowDirection", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                if (_FlowDirectionMethod == null)
                {
                    throw new InvalidOperationException();
                }
            }
            // The method is static, so the invoke target is null and the strip is passed as the
            // only argument.
            return (FlowDirection)_FlowDirectionMethod.Invoke(null, new Object[] { source });
        }

        private static Object GetGrip(ToolStrip value)
        {
            return _ToolStripGripProperty.GetValue(value, null);
        }

        public static Int32 GetGripThickness([NotNull] this  ToolStrip source)
        {
            if (source == null) throw new ArgumentNullException("source");
            Object grip = GetGrip(source);
            if (_GripGripThiknessProperty == null)
            {
                // Looked up on the grip's runtime type because GetGrip returns object; once found,
                // the property is cached for all later strips.
                _GripGripThiknessProperty = grip.GetType().GetProperty("GripThickness", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (_GripGripThiknessProperty == null)
                {
                    throw new InvalidOperationException();
                }
            }
            return (Int32)_GripGripThiknessProperty.GetValue(grip, null);
        }

        public static Boolean GetParticipatesInLayout([NotNull] this ToolStripItem source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return (Boolean)_ToolStripItemParticipatesInLayout.GetValue(source, null);
        }

        public static Single GetSize([NotNull] this TableLayoutStyle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            // The non-public Size property holds a Single; SetSize writes the same property.
            return (Single)_TableLayoutStyleSize.GetValue(source, null);
        }

        public static void SetBounds([NotNull] this ToolStripItem source, Rectangle bounds, BoundsSpecified specified)
        {
            if (source == null) throw new ArgumentNullException("source");
            // The argument array must follow the overload's parameter order, bounds first and then
            // specified.
            _ToolStripItemSetBoundsMethod.Invoke(source, new Object[] { bounds, specified });
        }

        public static void SetSize([NotNull] this TableLayoutStyle source, Single value)
        {
            if (source == null) throw new ArgumentNullException("source");
            _TableLayoutStyleSize.SetValue(source, value, null);
        }
    }
}
