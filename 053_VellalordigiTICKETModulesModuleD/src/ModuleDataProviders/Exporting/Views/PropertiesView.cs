/*
 * Shows one selected object in two tabs: "Parsed", a read-only property grid, and "Raw", a
 * read-only text box holding the item's raw bytes decoded as UTF-8. OnCreateControls builds every
 * child control and the delegates that the public properties and selection logic call, so
 * PropertyAttributesProvider and selection work only after it has run. Setting SelectedItem fills
 * only the tab that is currently shown; switching tabs fills the newly shown tab with the current
 * item. OnLayoutControls sizes everything from the client area with a fixed 5-pixel inset, and
 * OnDestroyControls disposes the children.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Native;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using ControlExtends = Vellalor.digiTICKET.Controls.ControlExtends;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Reflection;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Views
{
  internal class PropertiesView : UserControlBase
  {
    /// <summary>
    /// Inset applied at each nesting level in OnLayoutControls: from tab control to tab page, and
    /// from tab page to grid or text box.
    /// </summary>
    private static readonly Size _InnerMargin = new Size(5, 5);

    private const Char CARRIAGE_RETURN = '\r';
    private const Char NEW_LINE = '\n';
    /// <summary>
    /// The characters GetRawText searches for when it normalises line breaks.
    /// </summary>
    private static readonly Char[] _ControlCharacters = new [] { CARRIAGE_RETURN, NEW_LINE };

    private IContainer components = null;

    private Func<IAssociatedItemProvider<IPropertyIdentifier, Object, AttributeCollection>> _GetPropertyAttributesProvider;
    private TabControl _PropertiesTabControl;
    private TabPage _PropertiesTabPage;
    private PropertyGrid2.PropertyGrid2 _PropertyGrid;
    private TextBox _RawData;
    private TabPage _RawDataTabPage;
    private Object _SelectedItem;
    /// <summary>
    /// Which tab is shown, or null when the tab control reports no page; it decides which control
    /// _SetSelectedItem refreshes.
    /// </summary>
    private TabPageType? _SelectedPage;
    private Action<IAssociatedItemProvider<IPropertyIdentifier, Object, AttributeCollection>> _SetPropertyAttributesProvider;
    private Action<TabPageType?, Object> _SetSelectedItem;

    protected override Boolean LayoutControlOnResize
    {
      get { return true; }
    }

    /// <summary>
    /// Forwarded to the property grid through delegates assigned in OnCreateControls; reading or
    /// writing it before then throws NullReferenceException because the delegates are still null.
    /// </summary>
    public IAssociatedItemProvider<IPropertyIdentifier, Object, AttributeCollection> PropertyAttributesProvider
    {
      get { return _GetPropertyAttributesProvider(); }

      set { _SetPropertyAttributesProvider(value); }
    }

    public Object SelectedItem
    {
      get { return _SelectedItem; }

      set
      {
        // Object != compares references, so assigning the same instance again does not refresh the
        // view.
        if (_SelectedItem != value)
        {
          _SelectedItem = value;

          OnSelectedItemChanged(value);
        }
      }
    }

    protected override void OnCreateControls()
    {
      _PropertyGrid = new PropertyGrid2.PropertyGrid2();

      _PropertyGrid.AutoSizeProperties = true;
      _PropertyGrid.BackColor = SystemColors.Window;
      _PropertyGrid.Dock = DockStyle.Fill;
      _PropertyGrid.HelpVisible = false;
      _PropertyGrid.IsReadOnly = true;
      _PropertyGrid.Margin = new Padding(10);
      _PropertyGrid.PropertyAttributesProvider = null;
      _PropertyGrid.PropertySort = PropertySort.NoSort;
      _PropertyGrid.TabIndex = 6;
      _PropertyGrid.ToolbarVisible = false;

      _PropertyGrid.LineColor = SystemColors.Control;

      _PropertyGrid.DocCommentImage =  null;
      
      _PropertyGrid.DocCommentDescription.AutoEllipsis = true;
      _PropertyGrid.DocCommentDescription.Cursor = Cursors.Default;
      _PropertyGrid.DocCommentDescription.TabIndex = 1;

      _PropertyGrid.DocCommentTitle.Cursor = Cursors.Default;
      _PropertyGrid.DocCommentTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
      _PropertyGrid.DocCommentTitle.TabIndex = 0;
      _PropertyGrid.DocCommentTitle.UseMnemonic = false;
      _PropertyGrid.ToolStrip.Visible = false;

      _GetPropertyAttributesProvider = () => _PropertyGrid.PropertyAttributesProvider;
      _SetPropertyAttributesProvider = x => _PropertyGrid.PropertyAttributesProvider = x;

      _PropertiesTabPage = ComponentProvider.Default.CreateComponent<TabPage>();

      _PropertiesTabPage.BackColor = SystemColors.Window;
      _PropertiesTabPage.ImageKey = "(none)";
      _PropertiesTabPage.TabIndex = 0;
      _PropertiesTabPage.Text = "Parsed";
      _PropertiesTabPage.Padding = new Padding(5);
      ControlExtends.SetBorderThickness(_PropertiesTabPage, 1);

      _PropertiesTabPage.Controls.Add(_PropertyGrid);

      _RawData = Vellalor.digiTICKET.Controls.ComponentProvider.Default.CreateComponent<TextBox>();

      ControlExtends.SetBorderThickness(_RawData, 0);
      _RawData.BackColor = SystemColors.Window;
      _RawData.Dock = DockStyle.Fill;
      _RawData.Font = new Font("Lucida Console", 8.25F);
      _RawData.Multiline = true;
      _RawData.ReadOnly = true;
      _RawData.ScrollBars = ScrollBars.Horizontal;
      _RawData.TabIndex = 25;
      _RawData.WordWrap = false;
      _RawData.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      _RawData.MarginChanged += OnMarginChanged;

      _RawDataTabPage = Vellalor.digiTICKET.Controls.ComponentProvider.Default.CreateComponent<TabPage>();

      _RawDataTabPage.Padding = new Padding(5);

      _RawDataTabPage.BackColor = SystemColors.Window;
      _RawDataTabPage.ImageKey = "(none)";
      _RawDataTabPage.TabIndex = 2;
      _RawDataTabPage.Text = "Raw";
      ControlExtends.SetBorderThickness(_RawDataTabPage, 1);

      _RawData.Dock = DockStyle.Fill;
      _RawDataTabPage.Controls.Add(_RawData);

      _PropertiesTabControl = ComponentProvider.Default.CreateComponent<TabControl>();

      _PropertiesTabControl.Dock = DockStyle.Fill;
      _PropertiesTabControl.SelectedIndex = 0;
      _PropertiesTabControl.TabIndex = 10;
      _PropertiesTabControl.Controls.Add(_PropertiesTabPage);
      _PropertiesTabControl.Controls.Add(_RawDataTabPage);

      // Matches SelectedIndex 0 above, so the first selection goes to the property grid.
      _SelectedPage = TabPageType.Properties;

      // Refreshes only the control on the given page and leaves the other one stale until its tab
      // is selected. A null value clears both controls, and a null page does nothing. An
      // IImportedDataItem shows its Value in the grid and its RawValue as text; any other object
      // goes to the grid as it is and sets the raw text to null.
      _SetSelectedItem = (page, value) =>
      {
        if (page != null)
        {
          var dataItem = value as IImportedDataItem;

          if ((value == null) || (page.Value == TabPageType.Properties))
          {
            _PropertyGrid.SelectedObject = dataItem != null ? dataItem.Value : value;
          }

          if ((value == null) || (page.Value == TabPageType.Raw))
          {
            _RawData.Text = dataItem != null ? GetRawText(dataItem.RawValue) : null;
          }
        }
      };

      _PropertiesTabControl.Selected += (s, e) =>
      {
        // Any page other than the properties page counts as Raw; a null page maps to null.
        var selectedPage = e.TabPage != null ? (TabPageType?)(e.TabPage == _PropertiesTabPage ? TabPageType.Properties : TabPageType.Raw) : null;

        // Only a real change of tab triggers a refill, so the newly visible control is loaded with
        // the current SelectedItem.
        if (_SelectedPage != selectedPage)
        {
          _SelectedPage = selectedPage;

          _SetSelectedItem(_SelectedPage, SelectedItem);
        }
      };

      Controls.Add(_PropertiesTabControl);

      Size = new Size(359, 318);
    }

    private void OnMarginChanged(Object sender, EventArgs e)
    {
      // Passes this view's own Handle and left/right Margin, each cast to Byte so values above 255
      // wrap, then lets the base class handle the margin change.
      Win32.Edit_SetMargins(Handle, (Byte)Margin.Left, (Byte)Margin.Right);

      base.OnMarginChanged(e);
    }

    protected override void OnDestroyControls()
    {
      // Interlocked.Exchange nulls each field and the using block disposes the previous control; a
      // field that is already null makes the using a no-op.
      using (Interlocked.Exchange(ref _PropertyGrid, null))
      {
      }

      using (Interlocked.Exchange(ref _RawData, null))
      {
      }

      using (Interlocked.Exchange(ref _PropertiesTabPage, null))
      {
      }

      using (Interlocked.Exchange(ref _RawDataTabPage, null))
      {
      }

      using (Interlocked.Exchange(ref _PropertiesTabControl, null))
      {
      }
    }

    protected override void OnLayoutControls()
    {
      // The tab control is sized to the client area first, so the rectangles below derive from it.
      _PropertiesTabControl.Size = ClientSize;
      
      // Calculate rectangles.
      var propertiesTabControlRectangle = new Rectangle(0, 0, _PropertiesTabControl.Width, _PropertiesTabControl.Height);
      // Each nested rectangle moves X and Y in by 5 but takes its width and height as the parent's
      // Right or Bottom minus 5. With the default 359x318 size, the tab page gets (5, 5, 354, 313)
      // and the grid gets (10, 10, 354, 313).
      var propertiesTabPageRectangle = new Rectangle(propertiesTabControlRectangle.X + _InnerMargin.Width, propertiesTabControlRectangle.Y + _InnerMargin.Height, propertiesTabControlRectangle.Right - _InnerMargin.Width, propertiesTabControlRectangle.Bottom - _InnerMargin.Height);
      var propertyGridRectangle = new Rectangle(propertiesTabPageRectangle.X + _InnerMargin.Width, propertiesTabPageRectangle.Y + _InnerMargin.Height, propertiesTabPageRectangle.Right - _InnerMargin.Width, propertiesTabPageRectangle.Bottom - _InnerMargin.Height);
      // The description label sits 5 pixels below the grid's top with zero width and a height of
      // 52; the title gets an empty rectangle at the grid's origin.
      var docCommentRectangle = new Rectangle(propertyGridRectangle.X, propertyGridRectangle.Y + _InnerMargin.Height, 0, 52);
      var docCommentTitleRectangle = new Rectangle(propertyGridRectangle.X, propertyGridRectangle.Y, 0, 0);
      // The raw tab page and text box use the same arithmetic as the properties tab page and grid.
      var rawDataTabPageRectangle = new Rectangle(propertiesTabControlRectangle.X + _InnerMargin.Width, propertiesTabControlRectangle.Y + _InnerMargin.Height, propertiesTabControlRectangle.Right - _InnerMargin.Width, propertiesTabControlRectangle.Bottom - _InnerMargin.Height);
      var rawDataTextBoxRectangle = new Rectangle(rawDataTabPageRectangle.X + _InnerMargin.Width, rawDataTabPageRectangle.Y + _InnerMargin.Height, rawDataTabPageRectangle.Right - _InnerMargin.Width, rawDataTabPageRectangle.Bottom - _InnerMargin.Height);

      // Apply the rectangles to the controls.
      if (_PropertyGrid.Bounds != propertyGridRectangle)
      {
        _PropertyGrid.Bounds = propertyGridRectangle;
      }

      if (_PropertyGrid.DocCommentDescription.Bounds != docCommentRectangle)
      {
        _PropertyGrid.DocCommentDescription.Bounds = docCommentRectangle;
      }

      if (_PropertyGrid.DocCommentTitle.Bounds != docCommentTitleRectangle)
      {
        _PropertyGrid.DocCommentTitle.Bounds = docCommentTitleRectangle;
      }

      if (_RawData.Bounds != rawDataTextBoxRectangle)
      {
        _RawData.Bounds = rawDataTextBoxRectangle;
      }

      if (_RawDataTabPage.Bounds != rawDataTabPageRectangle)
      {
        _RawDataTabPage.Bounds = rawDataTabPageRectangle;
      }
      
      if (_PropertiesTabControl.Bounds != propertiesTabControlRectangle)
      {
        _PropertiesTabControl.Bounds = propertiesTabControlRectangle;
      }
    }

    private void OnSelectedItemChanged(Object value)
    {
      // Selection may be set from another thread; Invoke runs the refresh on the control's thread
      // and blocks until it finishes.
      if (InvokeRequired)
      {
        Invoke(new Action(() => OnSelectedItemChanged(value)));
      }
      else
      {
        _SetSelectedItem(_SelectedPage, value);
      }
    }

    protected override void Dispose(Boolean disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      
      base.Dispose(disposing);
    }

    /// <summary>
    /// Decodes the bytes as UTF-8 and turns every lone LF and lone CR into CRLF so the multiline
    /// text box breaks lines; null or empty input gives null.
    /// </summary>
    private static String GetRawText(Byte[] rawValue)
    {
      var result = (String)null;

      if ((rawValue != null) && (rawValue.Length > 0))
      {
        result = Encoding.UTF8.GetString(rawValue);

        var index = -1;
        
        // After each match, index is moved past the character examined or inserted, so each break
        // is handled once. For example, "a\nb" becomes "a\r\nb" and the search resumes after the
        // LF, while an existing "\r\n" is left unchanged.
        while ((index = result.IndexOfAny(_ControlCharacters, index + 1)) > -1)
        {
          switch (result[index])
          {
            case CARRIAGE_RETURN:
              // A CR already followed by LF is kept as it is, and a CR that is the last character
              // gets no LF.
              if (((index < (result.Length - 1)) && (result[index + 1] != NEW_LINE)))
              {
                result = result.Insert(index + 1, NEW_LINE.ToString());
              }
              break;

            case NEW_LINE:
              result = result.Insert(index, CARRIAGE_RETURN.ToString());
              break;

            default:
              throw new ArgumentOutOfRangeException();
          }

          index++;
        }
      }

      return result;
    }

    /// <summary>
    /// Identifies the two tabs and is used to choose which control a selection refresh fills.
    /// </summary>
    private enum TabPageType : int
    {
      Properties = 0,
      Raw = 1
    }
  }
}
