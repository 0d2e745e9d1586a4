/*
 * Static helpers that Metro tool strip and menu controls call from their own overrides, each
 * generic over a ToolStrip that also implements IMetroToolStrip. One group reaches private
 * ToolStrip members through reflection: the toolStripState bit field, the tool tip updater, and
 * the property-store key under which the strip keeps its ToolTip. Another maps mouse and enabled
 * events onto the owner's Style control states. The rest return colours, border thickness, font
 * and bounds, with magenta standing in for an empty colour.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
  internal static class MetroToolStripHelper {
    #region Fields

    /// <summary>
    /// Looked up once when the class loads; every ToolStripState overload reads or writes this int
    /// field on the given strip.
    /// </summary>
    private static readonly FieldInfo _ToolStripStateField = typeof(ToolStrip).GetField("toolStripState",
                                                                                        BindingFlags.Instance |
                                                                                        BindingFlags.NonPublic);

    // Mono's ToolStrip names it CloseToolTip (the items only ever call it with null, to hide the tip).
    private static readonly MethodInfo _UpdateToolTipMethod = typeof(ToolStrip).GetMethod("UpdateToolTip",
                                                                                          BindingFlags.Instance |
                                                                                          BindingFlags.NonPublic)
                                                              ?? typeof(ToolStrip).GetMethod("CloseToolTip", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Resolved on first use, not when the class loads: Mono's ToolStrip has no PropToolTip, and
    /// only the tool tip members then throw the InvalidOperationException from GetPropToolTip.
    /// </summary>
    private static readonly Lazy<int> _PropToolTip = new Lazy<int>(GetPropToolTip);

    #endregion

    #region Methods

    /// <summary>
    /// AllItemsVisible is the inverse of RequiresScrollButtons, in both getter and setter form.
    /// </summary>
    public static bool AllItemsVisible<T>(T owner) where T : ToolStrip, IMetroToolStrip { return !RequiresScrollButtons(owner); }

    public static void AllItemsVisible<T>(T owner, bool value) where T : ToolStrip, IMetroToolStrip { RequiresScrollButtons(owner, !value); }

    public static BorderColors GetCurrentBorderColor<T>([NotNull] T owner) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      var value = owner.BorderColor;
      // The assert stops debug builds on an unset border colour; release builds draw it magenta
      // instead.
      Debug.Assert(!value.IsEmpty);
      if(value.IsEmpty) {
        value = new BorderColors(Color.Magenta);
      }

      return value;
    }

    public static Padding GetCurrentBorderThickness<T>([NotNull] T owner) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      return owner.BorderThickness;
    }

    public static Font GetCurrentFont<T>([NotNull] T owner) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      return owner.Font;
    }

    /// <summary>
    /// Reads the static key the ToolStrip property store uses for its tool tip; Lazy caches an
    /// exception thrown here, so every later access rethrows it.
    /// </summary>
    private static int GetPropToolTip() {
      var field = typeof(ToolStrip).GetField("PropToolTip", BindingFlags.NonPublic | BindingFlags.Static);
      if(field == null) { throw new InvalidOperationException(); }

      return (int) field.GetValue(null);
    }

    /// <summary>
    /// True when any bit of flag is set in the strip's private state.
    /// </summary>
    private static bool GetToolStripState<T>(T owner, int flag) where T : ToolStrip, IMetroToolStrip { return (ToolStripState(owner) & flag) != 0; }

    /// <summary>
    /// The first access to _PropToolTip.Value resolves the key; later ones reuse it.
    /// </summary>
    public static ToolTip GetToolTip<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (ToolTip) PropertyStore.GetObject(owner, _PropToolTip.Value); }

    public static void OnGetPreferredSize<T>(T owner) where T : ToolStrip, IMetroToolStrip {
      owner.Style.Ensure();
    }

    public static void OnMouseDown<T>([NotNull] T owner, MouseEventArgs e) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      if(e.Button == MouseButtons.Left) {
        bool activeControlChanged;
        // Press is set only for the left button, and only when active-control validation passes or
        // reports that the active control changed.
        var isValid = ControlHelper.ValidateActiveControl(out activeControlChanged);
        if(isValid || activeControlChanged) {
          owner.Style.SetControlStates(MetroControlStates.Press, true);
        }
      }
    }

    public static void OnMouseEnter<T>([NotNull] T owner, EventArgs e) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      // Hover follows the pointer entering and leaving the strip.
      owner.Style.SetControlStates(MetroControlStates.Hover, true);
    }

    public static void OnMouseLeave<T>([NotNull] T owner, EventArgs e) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      owner.Style.SetControlStates(MetroControlStates.Hover, false);
    }

    public static void OnMouseUp<T>([NotNull] T owner, [NotNull] MouseEventArgs e) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }
      if(e == null) { throw new ArgumentNullException("e"); }

      if(e.Button == MouseButtons.Left) {
        // Releasing the left button clears the Press that OnMouseDown set.
        owner.Style.SetControlStates(MetroControlStates.Press, false);
      }
    }

    /// <summary>
    /// Bit 32 of the private state is the one this helper treats as needing scroll buttons.
    /// </summary>
    public static bool RequiresScrollButtons<T>(T owner) where T : ToolStrip, IMetroToolStrip { return GetToolStripState(owner, 32); }

    public static void RequiresScrollButtons<T>(T owner, bool value) where T : ToolStrip, IMetroToolStrip {
      // Writes only when the bit actually differs, so no reflection set is made for an unchanged
      // value.
      if(GetToolStripState(owner, 32) != value) {
        ToolStripState(owner, 32, value);
      }
    }

    /// <summary>
    /// Forwards to the drop-down menu helper; only drop-down menus that implement the Metro menu
    /// interface qualify.
    /// </summary>
    public static void SetMaxItemSizeValid<T>(T owner, bool value)
                where T : ToolStripDropDownMenu, IMetroToolStripDropDownMenu { MetroToolStripDropDownMenuHelper.MaxItemSizeValid(owner, value); }

    public static void SetToolTip<T>(T owner, ToolTip value) where T : ToolStrip, IMetroToolStrip { PropertyStore.SetObject(owner, _PropToolTip.Value, value); }

    public static void ToolStripState<T>(T owner, int flag, bool value) where T : ToolStrip, IMetroToolStrip {
      var toolStripState = ToolStripState(owner);
      // Sets or clears the flag bits and writes the whole word back: state 5 with flag 32 and
      // value true gives 37, and 37 with value false gives 5 again.
      ToolStripState(owner, value ? (toolStripState | flag) : (toolStripState & ~flag));
    }

    public static int ToolStripState<T>(T owner) where T : ToolStrip, IMetroToolStrip { return (int) _ToolStripStateField.GetValue(owner); }

    public static void ToolStripState<T>(T owner, int value) where T : ToolStrip, IMetroToolStrip { _ToolStripStateField.SetValue(owner, value); }

    /// <summary>
    /// Passes item as the single argument to whichever of the two private methods was found.
    /// </summary>
    public static void UpdateToolTip<T>(T owner, ToolStripItem item) where T : ToolStrip, IMetroToolStrip { _UpdateToolTipMethod.Invoke(owner, new object[] {item}); }

    public static Color GetCurrentBackColor<T>([NotNull] T owner) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      var value = owner.BackColor;
      Debug.Assert(!value.IsEmpty);
      // As with the border colour, an empty colour is drawn magenta so a missing theme value shows.
      if(value.IsEmpty) {
        value = Color.Magenta;
      }

      return value;
    }

    public static Color GetCurrentForeColor<T>([NotNull] T owner) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      var value = owner.ForeColor;
      Debug.Assert(!value.IsEmpty);
      if(value.IsEmpty) {
        value = Color.Magenta;
      }

      return value;
    }

    /// <summary>
    /// Local bounds: the whole strip, inside the border, then inside the padding.
    /// </summary>
    public static Rectangle GetBounds<T>([NotNull] T owner, MetroBoundsPortion portion) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      // Starts from the strip's full size at the origin: for a 100 by 30 strip with 1-pixel
      // borders and 2-pixel padding, None gives 0,0,100,30, Padding gives 1,1,98,28 and any later
      // portion gives 3,3,94,24.
      var bounds = new Rectangle(Point.Empty, owner.Size);
      if(portion > MetroBoundsPortion.None) {
        ShapeHelper.Deflate(ref bounds, GetCurrentBorderThickness(owner));
        if(portion > MetroBoundsPortion.Padding) {
          ShapeHelper.Deflate(ref bounds, owner.Padding);
        }
      }

      return bounds;
    }

    /// <summary>
    /// The strip's items are drawn by the Metro tool strip renderer.
    /// </summary>
    public static void InitializeComponent<T>([NotNull] T owner) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      owner.Renderer = MetroToolStripRenderer.Default;
    }

    public static void OnEnabledChanged<T>([NotNull] T owner, EventArgs e) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      // Disabled is added when the strip is disabled and removed when it is enabled again.
      owner.Style.SetControlStates(MetroControlStates.Disabled, !owner.Enabled);
    }

    /// <summary>
    /// Passes a theme change on to the strip's items.
    /// </summary>
    public static void OnRelayThemeChanged<T>([NotNull] T owner) where T : ToolStrip, IMetroToolStrip {
      if(owner == null) { throw new ArgumentNullException("owner"); }

      foreach(ToolStripItem item in owner.Items) {
        // Items that do not implement the relay interface are skipped.
        var relay = item as Messages.MessageRelaying.IRelayThemeChanged;
        if(relay != null) {
          relay.OnRelayThemeChanged();
        }
      }
    }
    #endregion
  }
}
