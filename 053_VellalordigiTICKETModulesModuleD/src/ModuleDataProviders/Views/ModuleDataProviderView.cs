/*
 * Hosts an optional import view above an optional export view in a single-column table panel, and
 * splits the height between them according to which of them exist and are visible. Setting
 * ImportView or ExportView detaches the old control from the panel and from its VisibleChanged
 * event, places the new one in its row and subscribes it, then recalculates the row percentages. A
 * later visibility change of either view triggers the same recalculation. The panel itself is
 * built in OnCreateControls and disposed in OnDestroyControls.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Views
{
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  internal class ModuleDataProviderView : UserControlBase
  {
    /// <summary>
    /// Row indexes must match the order in which OnCreateControls adds RowStyles: rows 0 and 2 are
    /// the percent rows, and rows 1 and 3 are fixed 5-pixel gaps.
    /// </summary>
    private const int EXPORT_VIEW_ROW_INDEX = 2;
    private const int IMPORT_VIEW_ROW_INDEX = 0;
    /// <summary>
    /// Share of the height the import view gets when both views are visible; the export view gets
    /// the remaining 70.
    /// </summary>
    private const int IMPORT_VIEW_ROW_PERCENT = 30;

    public Control ExportView
    {
      get
      {
        return _ExportView;
      }
      set
      {
        // The equality check keeps a repeated assignment of the same control from removing it,
        // re-adding it and subscribing it twice.
        if (!Equals(_ExportView, value))
        {
          Control oldValue = _ExportView;

          _ExportView = value;

          OnExportViewChanged(oldValue, value);
        }
      }
    }

    public Control ImportView
    {
      get
      {
        return _ImportView;
      }
      set
      {
        if (!Equals(_ImportView, value))
        {
          Control oldValue = _ImportView;

          _ImportView = value;

          OnImportViewChanged(oldValue, value);
        }
      }
    }

    private void OnExportViewChanged(Control oldValue, Control newValue)
    {
      if (oldValue != null)
      {
        // Unsubscribing stops a detached view's visibility changes from resizing rows it no longer
        // occupies.
        oldValue.VisibleChanged -= OnImportExportViewVisibleChanged;

        _WorkAreaPanel.Controls.Remove(oldValue);
      }

      if (newValue != null)
      {
        _WorkAreaPanel.Controls.Add(newValue, 0, EXPORT_VIEW_ROW_INDEX);

        newValue.VisibleChanged += OnImportExportViewVisibleChanged;
      }

      RecalculateRowHeights(_ImportView, newValue);
    }

    private void OnImportExportViewVisibleChanged(object sender, System.EventArgs e)
    {
      RecalculateRowHeights(_ImportView, _ExportView);
    }
 
    private void OnImportViewChanged(Control oldValue, Control newValue)
    {
      if (oldValue != null)
      {
        oldValue.VisibleChanged -= OnImportExportViewVisibleChanged;

        _WorkAreaPanel.Controls.Remove(oldValue);
      }

      if (newValue != null)
      {
        _WorkAreaPanel.Controls.Add(newValue, 0, IMPORT_VIEW_ROW_INDEX);

        newValue.VisibleChanged += OnImportExportViewVisibleChanged;
      }

      RecalculateRowHeights(newValue, _ExportView);
    }

    private void RecalculateRowHeights(Control importView, Control exportView)
    {
      bool isImportViewVisible = (importView != null) && importView.Visible;
      bool isExportViewVisible = (exportView != null) && exportView.Visible;
      // Worked cases: both visible gives 30/70, import only 100/0, export only 0/100, and neither
      // 100/0, so the two percent rows always sum to 100.
      int workAreaImportViewHeight = isImportViewVisible
                                       ? isExportViewVisible
                                           ? IMPORT_VIEW_ROW_PERCENT
                                           : 100
                                       : isExportViewVisible
                                           ? 0
                                           : 100;

      // Rows 0 and 2 are the only percent rows, so these two values alone decide the split; the
      // 5-pixel gap rows keep their size.
      _WorkAreaPanel.RowStyles[IMPORT_VIEW_ROW_INDEX].Height = workAreaImportViewHeight;
      _WorkAreaPanel.RowStyles[EXPORT_VIEW_ROW_INDEX].Height = 100 - workAreaImportViewHeight;
    }

    protected override bool LayoutControlOnResize
    {
      get { return true; }
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    protected override void OnCreateControls()
    {
      #region Component Designer generated code
      this.SuspendLayout();
      //  
      // _WorkAreaPanel
      //  
      this._WorkAreaPanel = new System.Windows.Forms.TableLayoutPanel();
      this._WorkAreaPanel.ColumnCount = 1;
      this._WorkAreaPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._WorkAreaPanel.RowCount = 5;
      this._WorkAreaPanel.TabIndex = 16;
      this._WorkAreaPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      // The import row starts at 0 percent and the export row at 100, matching the no-import case
      // until RecalculateRowHeights runs.
      this._WorkAreaPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 0F));
      this._WorkAreaPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
      this._WorkAreaPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this._WorkAreaPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
      // The fifth row uses the default RowStyle, which is AutoSize.
      this._WorkAreaPanel.RowStyles.Add(new RowStyle()); 
      this.Controls.Add(this._WorkAreaPanel);
      //  
      // ModuleDataProviderView
      //  
      this.Size = new System.Drawing.Size(789, 461);
      this.ResumeLayout(false);
      #endregion
    }

    protected override void OnDestroyControls()
    {
      #region Component Designer generated code
      // Interlocked.Exchange clears the field and returns the old panel, which the using block
      // then disposes; using skips a null panel.
      using (Interlocked.Exchange(ref _WorkAreaPanel, null))
      {
      }
      #endregion
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    protected override void OnLayoutControls()
    {
      _WorkAreaPanel.Bounds = new Rectangle(0, 0, 798, 461);
    }

    public ModuleDataProviderView()
    {
    }

    private Control _ExportView;

    private Control _ImportView;

    private TableLayoutPanel _WorkAreaPanel;
  }
}
