/*
 * A Windows Forms control that pairs a signature pad with two scrollable text areas: legal text
 * built from a normal and a bold part, and a list of violation descriptions. Setters and events
 * only raise dirty flags, which invalidate the control, and OnPaint then renders each dirty area
 * into an image and places it through RefreshControlSizes. Inversion rotates both images 180
 * degrees and moves the scroll bars to the other side. Each scroll bar shifts its picture box
 * upward by its value. Signature data, change state, inversion and language are passed through to
 * the embedded pad.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Modules.InputElements.BusObjects;
using Vellalor.digiTICKET.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Ticket.BusObjects;
using Vellalor.digiTICKET.Utilities.Display;
using Vellalor.digiTICKET.Utilities.Drawing.Imaging;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Localization;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Ticket.Controls
{
  public partial class Signature : UserControlBase, IComplexControl
  {
    /// <summary>
    /// Background for both rendered images.
    /// </summary>
    private static readonly Color _ImageBackColor = Color.Transparent;

    #region Fields

    /// <summary>
    /// The collection whose CollectionChanged event is watched; the Violations setter moves the
    /// subscription when the collection is replaced.
    /// </summary>
    private ObservableCollection<ViolationDataSnapshot> _Violations;

    private Font _StaticTextNormalFont = Display.Font.Large.Regular;
    private Font _StaticTextBoldFont = Display.Font.Large.Bold;
    private Font _ViolationTextFont = Display.Font.Large.Bold;

    private ILocalized<string> _StaticTextNormal;
    private ILocalized<string> _StaticTextBold;
    /// <summary>
    /// Set by setters and events, read and cleared by OnPaint through the refresh methods.
    /// </summary>
    private bool _TextIsDirty = false;
    private bool _ViolationListIsDirty = false;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a signature module control that can be added to an input element screen collection.
    /// </summary>
    public Signature(InputElement parentInputElement)
    {
      InitializeComponent();

      // The legal text image is created at this panel's client size, so a resize must render it
      // again.
      LegalTextPanel.SizeChanged += OnLegalTextPanelSizeChanged;
    }
    private void OnLegalTextPanelSizeChanged(object sender, System.EventArgs e)
    {
      TextIsDirty = true;
    }
    #endregion


    #region Public Properties

    internal ObservableCollection<ViolationDataSnapshot> Violations
    {
      get
      {
        return _Violations;
      }
      set
      {
        if (_Violations != value)
        {
          var oldValue = _Violations;
          _Violations = value;
          // The check above compares references, so assigning the same collection again does
          // nothing.
          OnViolationsChanged(oldValue, value);
        }
      }
    }
    public ILocalized<string> StaticTextNormal
    {
      get
      {
        return _StaticTextNormal;
      }
      set
      {
        if (_StaticTextNormal != value)
        {
          _StaticTextNormal = value;
          // Rendering waits for the next paint. Both text parts must be set before then, because
          // RefreshStaticText indexes both by Language.
          TextIsDirty = true;
        }
      }
    }
    public ILocalized<string> StaticTextBold
    {
      get
      {
        return _StaticTextBold;
      }
      set
      {
        if (_StaticTextBold != value)
        {
          _StaticTextBold = value;
          TextIsDirty = true;
        }
      }
    }

    #endregion

    #region IComplexControl Members

    public bool IsChanged
    {
      get
      {
        return sigSignature.IsChanged;
      }
    }
    public byte[] SignatureData
    {
      get
      {
        // Each read calls Save on the pad, so it reflects the current strokes.
        return sigSignature.Save();
      }
      set
      {
        sigSignature.Load(value);
      }
    }

    public bool IsInverted
    {
      get
      {
        return sigSignature.IsInverted;
      }
      set
      {
        if (sigSignature.IsInverted != value)
        {
          sigSignature.IsInverted = value;
          // Updates the scroll bar side and marks both text areas dirty.
          OnIsInvertedChanged(value);
        }
      }
    }

    #endregion

    #region Public Properties

    public CultureInfo Language
    {
      get
      {
        return sigSignature.Language;
      }
      internal set
      {
        if (sigSignature.Language != value)
        {
          sigSignature.Language = value;
          OnLanguageChanged(value);
        }
      }
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Only a change from false to true calls Invalidate. The refresh methods clear the flag
    /// without causing another repaint.
    /// </summary>
    private bool TextIsDirty
    {
      get
      {
        return _TextIsDirty;
      }
      set
      {
        if (_TextIsDirty != value)
        {
          _TextIsDirty = value;
          if (value) Invalidate();
        }
      }
    }
    private bool ViolationListIsDirty
    {
      get
      {
        return _ViolationListIsDirty;
      }
      set
      {
        if (_ViolationListIsDirty != value)
        {
          _ViolationListIsDirty = value;
          if (value) Invalidate();
        }
      }
    }

    private Font StaticTextNormalFont
    {
      get
      {
        return _StaticTextNormalFont;
      }
    }
    private Font StaticTextBoldFont
    {
      get
      {
        return _StaticTextBoldFont;
      }
    }
    private Font ViolationTextFont
    {
      get
      {
        return _ViolationTextFont;
      }
    }

    #endregion

    #region IComplexControl Members

    public void SetIsEditable(bool isEditable)
    {
      // Disabling the whole control also stops input on the pad inside it.
      Enabled = isEditable;
    }

    #endregion

    #region Event Handling

    private void OnLanguageChanged(CultureInfo value)
    {
      TextIsDirty = true;
      ViolationListIsDirty = true;
    }
    private void OnIsInvertedChanged(bool value)
    {
      // Scroll bars dock to the right when inverted and to the left otherwise.
      LegalTextScrollBar.Dock = value ? DockStyle.Right : DockStyle.Left;
      ViolationsScrollBar.Dock = value ? DockStyle.Right : DockStyle.Left;
      TextIsDirty = true;
      ViolationListIsDirty = true;
    }
    protected override void OnLoaded()
    {
      // Until these handlers are attached, changing a scroll value does not move its drawing
      // target.
      LegalTextScrollBar.ValueChanged += OnLegalTextScrollBarValueChanged;
      ViolationsScrollBar.ValueChanged += OnViolationsScrollBarValueChanged;

      base.OnLoaded();
    }
    private void OnViolationsChanged(ObservableCollection<ViolationDataSnapshot> oldValue, ObservableCollection<ViolationDataSnapshot> newValue)
    {
      if (oldValue != null)
      {
        oldValue.CollectionChanged -= OnViolationsCollectionChanged;
      }
      if (newValue != null)
      {
        newValue.CollectionChanged += OnViolationsCollectionChanged;
      }
      ViolationListIsDirty = true;
    }
    private void OnViolationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      ViolationListIsDirty = true;
    }
    private void OnLegalTextScrollBarValueChanged(object sender, EventArgs e)
    {
      // Move the drawing target instead of or in addition to using the Image property on the picture box.
      LegalTextDrawingTarget.Top = -LegalTextScrollBar.Value;
    }
    private void OnViolationsScrollBarValueChanged(object sender, EventArgs e)
    {
      // A negative Top moves the image up, so the first Value pixels are hidden above the panel.
      ViolationsDrawingTarget.Top = -ViolationsScrollBar.Value;
    }

    #endregion

    #region Internal Methods

    private void RefreshStaticText()
    {
      // Text is rotated 180 degrees when the control is inverted.
      var imageRenderer = new ImageRenderer()
      {
        Rotation = (IsInverted ? 180 : 0),
        Padding = new Padding(5,0,0,0),
        BackColor = _ImageBackColor,
      };

      imageRenderer.AddText(StaticTextNormal[Language], StaticTextNormalFont, Color.Black);
      imageRenderer.AppendText(StaticTextBold[Language], StaticTextBoldFont, Color.Black);
      var resultImage = imageRenderer.CreateImage(LegalTextPanel.ClientSize);

      // The flag is cleared before the resize step, so a panel size change raised during that step
      // marks the text dirty again for the next paint.
      TextIsDirty = false;
      RefreshControlSizes(LegalTextDrawingTarget, LegalTextPanel, LegalTextScrollBar, resultImage, IsInverted);
    }
    private void RefreshViolationList()
    {
      var imageRenderer = new ImageRenderer()
      {
        Rotation = (IsInverted ? 180 : 0),
        Padding = new Padding(5,0,0,0),
        BackColor = _ImageBackColor,
      };

      var textLocation = new PointF(0f, 2f);

      // With no violations, this yields a single placeholder line instead of nothing.
      foreach (var displayItem in FormatViolationLines(Violations, Language))
      {
        imageRenderer.AppendText(displayItem, ViolationTextFont, Color.Red, textLocation);
      }

      var resultImage = imageRenderer.CreateImage(ViolationsPanel.ClientSize);

      ViolationListIsDirty = false;
      RefreshControlSizes(ViolationsDrawingTarget, ViolationsPanel, ViolationsScrollBar, resultImage, IsInverted);
    }

    private static Size GetViewPortSize(Panel panel)
    {
      // Set the viewport width to the visible drawing space, and don't restrict the height.
      return new Size(panel.Width, Int32.MaxValue);
    }
    /// <summary>
    /// An empty collection yields one placeholder line. A null collection is treated as empty.
    /// </summary>
    private static IEnumerable<string> FormatViolationLines(ICollection<ViolationDataSnapshot> violations, CultureInfo language)
    {
      var results = new List<string>();
      if (violations == null || violations.Count == 0)
      {
        results.Add("No Violations Selected");
      }
      else
      {
        foreach (var item in violations)
        {
          // Adds one line per violation, in collection order, using the ordinance description for
          // the current language.
          results.Add(item.Ordinance.LocalizedDescription[language]);
        }
      }

      return results;
    }

    private static void RefreshControlSizes(PictureBox drawingTarget, Panel drawingContainer, ScrollBar scrollBar, Image image, bool isInverted)
    {
      // When inverted, the rotated image is aligned to the container's bottom-right corner, so
      // Left and Top go negative when it is larger. For example, a 300 px image in a 100 px
      // container gets Top -200.
      if (isInverted)
      {
        // Enlarged Image will exceed the viewport contianer's size.
        drawingTarget.Bounds = new Rectangle(drawingContainer.Width - image.Width, drawingContainer.Height - image.Height, image.Width, image.Height);
      }
      else
      {
        // Normal layout
        drawingTarget.Bounds = new Rectangle(0, 0, image.Width, image.Height);
      }

      // A scroll bar appears only when the image is taller than its container.
      if (image.Height > drawingContainer.Height)
      {
        // Use the scroll bar on the parent container
        scrollBar.Visible = true;
        // Reset so we show the top of the text first.
        scrollBar.Maximum = image.Height - drawingContainer.Height + scrollBar.LargeChange;
        // When inverted, Value is set to its largest reachable position to match the bounds
        // above. Example: a 300 px image in a 100 px container with LargeChange 25 gives Maximum
        // 225 and Value 200. Value 200 also puts the drawing target at Top -200. In normal layout
        // Value is 0.
        scrollBar.Value = isInverted ? image.Height - drawingContainer.Height : 0;
      }
      else
      {
        // If Value changes here, ValueChanged sets the target's Top to 0, replacing the Top set
        // above.
        scrollBar.Visible = false;
        scrollBar.Value = 0;
      }

      // The old image is captured when the using block starts and is disposed after the new one is
      // assigned. If there was no previous image, nothing is disposed.
      using (drawingTarget.Image)
      {
        drawingTarget.Image = image;
      }
      // Redraws the picture box immediately instead of waiting for a later paint.
      drawingTarget.Refresh();
    }
    #endregion

    #region Protected Methods

    protected override void OnPaint(PaintEventArgs e)
    {
      // Only dirty areas are rendered again, and this happens before the base paint.
      if (TextIsDirty) RefreshStaticText();
      if (ViolationListIsDirty) RefreshViolationList();

      base.OnPaint(e);
    }

    #endregion

    public void Clear()
    {
      // Clears the strokes on the embedded pad. IsChanged and SignatureData read from that same
      // pad.
      sigSignature.Clear();
    }
  }
}
