/*
 * ControlExtends gives code in this assembly access to non-public Control members (BackColorBrush,
 * the PaintBackground overload taking PaintEventArgs and Rectangle, ShowFocusCues and
 * ShowKeyboardCues). It does this through reflection handles that are looked up once and kept in
 * static fields. It also mirrors a ContentAlignment for right-to-left controls. If a lookup finds
 * no member, its field is null and the matching extension method throws when called.
 */
using System.Reflection;
using System.Drawing;

namespace System.Windows.Forms
{

  public static class ControlExtends
  {
    #region Fields

    /// <summary>
    /// Each lookup binds only to instance members that are not public; the PaintBackground handle
    /// is chosen by its exact parameter types, so other overloads are ignored.
    /// </summary>
    private static readonly PropertyInfo _BackColorBrushProperty = typeof(Control).GetProperty(
      "BackColorBrush", BindingFlags.NonPublic | BindingFlags.Instance);
    private static readonly MethodInfo _PaintBackgroundMethod1 = typeof(Control).GetMethod(
      "PaintBackground", BindingFlags.NonPublic | BindingFlags.Instance,
      null,
      new Type[] {typeof(PaintEventArgs), typeof(Rectangle)},
      null);
    private static readonly PropertyInfo _ShowFocusCuesProperty = typeof(Control).GetProperty(
      "ShowFocusCues", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly PropertyInfo _ShowKeyboardCuesProperty = typeof(Control).GetProperty(
      "ShowKeyboardCues", BindingFlags.Instance | BindingFlags.NonPublic);

    #endregion Fields

    #region Methods

    /// <summary>
    /// The property value is unboxed to IntPtr, so the cast throws if the property returns any
    /// other type.
    /// </summary>
    internal static IntPtr BackColorBrush(this Control source)
    {
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }

      // ReSharper disable RedundantCast
      return (IntPtr)_BackColorBrushProperty.GetValue(source, null);
      // ReSharper restore RedundantCast
    }

    internal static void PaintBackground(this Control source, PaintEventArgs e, Rectangle rect)
    {
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }

      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      // The Rectangle is boxed into the argument array; any exception thrown by PaintBackground
      // reaches the caller wrapped in a TargetInvocationException.
      _PaintBackgroundMethod1.Invoke(source, new object[] {e, rect});
    }

    /// <summary>
    /// Mirrors only when source.RightToLeft is Yes, swapping Left and Right within the same row:
    /// TopLeft becomes TopRight and MiddleRight becomes MiddleLeft. Center values and all input for
    /// other RightToLeft settings come back unchanged. source is not null-checked, so a null
    /// control throws on the RightToLeft read.
    /// </summary>
    internal static ContentAlignment RtlTranslateContent(this Control source, ContentAlignment align)
    {
      if (RightToLeft.Yes == source.RightToLeft)
      {
        // The row mask picks the switch, and a value that matches no case falls through to the
        // later tests and finally to return align; for example, TopCenter passes the top mask but
        // matches neither case.
        if ((align & WindowsFormsUtils.AnyTopAlign) != 0)
        {
          switch (align)
          {
                case ContentAlignment.TopLeft:
              return ContentAlignment.TopRight;

                case ContentAlignment.TopRight:
              return ContentAlignment.TopLeft;
          }
        }

        if ((align & WindowsFormsUtils.AnyMiddleAlign) != 0)
        {
          switch (align)
          {
                case ContentAlignment.MiddleLeft:
              return ContentAlignment.MiddleRight;

                case ContentAlignment.MiddleRight:
              return ContentAlignment.MiddleLeft;
          }
        }

        if ((align & WindowsFormsUtils.AnyBottomAlign) != 0)
        {
          switch (align)
          {
                case ContentAlignment.BottomLeft:
              return ContentAlignment.BottomRight;

                case ContentAlignment.BottomRight:
              return ContentAlignment.BottomLeft;
          }
        }
      }

      return align;
    }

    internal static bool ShowFocusCues(this Control source)
    {
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }

      // The boxed result is unboxed to bool; the getter runs with the control's current state each
      // call.
      return (bool)_ShowFocusCuesProperty.GetValue(source, null);
    }

    internal static void ShowFocusCues(this Control source, bool value)
    {
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }

      // Writes through the non-public property's setter by reflection, so the control's own setter
      // logic runs.
      _ShowFocusCuesProperty.SetValue(source, value, null);
    }

    internal static bool ShowKeyboardCues(this Control source)
    {
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }

      return (bool)_ShowKeyboardCuesProperty.GetValue(source, null);
    }

    internal static void ShowKeyboardCues(this Control source, bool value)
    {
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }

      _ShowKeyboardCuesProperty.SetValue(source, value, null);
    }

    #endregion Methods
  }
}
