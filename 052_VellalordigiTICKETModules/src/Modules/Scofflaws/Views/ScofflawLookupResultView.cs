/*
 * Modal dialog that lists scofflaw matches in a details-mode list view above a bottom-right OK
 * button. Its public properties only forward to text, column, decorator, item provider and items
 * source adapters. InitializeComponent attaches these adapters to the form and the list view, so
 * they exist as soon as construction ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Providers;
using Control = System.Windows.Forms.Control;

namespace Vellalor.digiTICKET.Modules.Modules.Scofflaws.Views
{
	public class ScofflawLookupResultView :
		DialogBase
	{
		#region Fields

		private IListViewColumnsAdapter _ColumnsAdapter;
		private IItemDecoratorAdapter<ListViewItem> _ItemDecoratorAdapter;
		private IItemProviderAdapter _ItemProviderAdapter;
		private IItemsSourceAdapter _ItemsSourceAdapter;
		private ITextAdapter _TextAdapter;

		#endregion

		#region Properties

		public string Caption
		{
			get
			{
				return _TextAdapter.Text;
			}
			set
			{
				_TextAdapter.Text = value;
			}
		}

		public IEnumerable<IListViewColumn> Columns
		{
			get
			{
				return _ColumnsAdapter.Columns;
			}
			set
			{
				_ColumnsAdapter.Columns = value;
			}
		}

		public IItemDecorator<ListViewItem> ItemDecorator
		{
			get
			{
				return _ItemDecoratorAdapter.ItemDecorator;
			}
			set
			{
				_ItemDecoratorAdapter.ItemDecorator = value;
			}
		}

		public IAssociatedItemProvider<ListViewItem> ItemProvider
		{
			get
			{
				// The getter casts back to the generic provider type, so an adapter holding
				// another provider kind would throw here.
				return (IAssociatedItemProvider<ListViewItem>)_ItemProviderAdapter.ItemProvider;
			}
			set
			{
				_ItemProviderAdapter.ItemProvider = value;
			}
		}

		public IEnumerable ItemsSource
		{
			get
			{
				return _ItemsSourceAdapter.ItemsSource;
			}
			set
			{
				_ItemsSourceAdapter.ItemsSource = value;
			}
		}

		#endregion

		#region Constructors

		public ScofflawLookupResultView()
		{
			InitializeComponent();
		}

		#endregion

		#region Methods

		/// <summary>
		/// The client area is 550 by 200, and the normal margins are subtracted to give the usable
		/// region. The button sits in the region's bottom-right corner. The list view takes the
		/// full region width, and its height is the region height minus the inner margin and the
		/// button height. Layout is suspended while the controls are added and is performed once at
		/// the end.
		/// </summary>
		private void InitializeComponent()
		{
			ExtensibleListView listView;
			Button okButton;

			ShowIcon = false;
			SizeGripStyle = SizeGripStyle.Show;

			Size size = new Size(550, 200);

			AutoScaleDimensions = LayoutConstants.Form.AutoScaleDimensions;
			AutoScaleMode = LayoutConstants.Form.AutoScaleMode;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			_TextAdapter = TextAdapter.AddTextAdapter(this);

			SuspendLayout();

			Padding margins = LayoutConstants.Margins.Normal;

			Rectangle region = new Rectangle(margins.Left, margins.Top, size.Width - margins.Horizontal, size.Height - margins.Vertical);
			Size buttonSize = new Size(LayoutConstants.Button.Normal.GetWidth("OK"), LayoutConstants.Button.Normal.Height);
			Rectangle buttonBounds = new Rectangle(region.Right - buttonSize.Width, region.Bottom - buttonSize.Height, buttonSize.Width, buttonSize.Height);
			Size marginsInner = LayoutConstants.Margins.Inner;

			Controls.Add(listView = new ExtensibleListView
			{
				Anchor =
					AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
				Bounds =
					new Rectangle(region.Left, region.Top, region.Width, (region.Height - marginsInner.Height) - buttonBounds.Height),
				FullRowSelect =
					true,
				GridLines =
					true,
				HeaderStyle =
					ColumnHeaderStyle.Nonclickable,
				Scrollable =
					true,
				TabIndex =
					0,
				TabStop =
					false,
				UseCompatibleStateImageBehavior =
					false,
				View =
					View.Details
			});

			_ColumnsAdapter = ListViewColumnsAdapter.AddColumnsAdapter(listView);
			_ItemDecoratorAdapter = ListViewItemDecoratorAdapter.AddItemDecoratorAdapter(listView);
			_ItemProviderAdapter = ListViewItemProviderAdapter.AddItemProviderAdapter(listView);
			_ItemsSourceAdapter = ListViewItemsSourceAdapter.AddItemsSourceAdapter(listView);

			ListViewAutoSizeColumnsBehavior.AddAutoSizeColumnsBehavior(listView);
			ListViewAlternateSelectedBackgroundBehavior.AddAlternateSelectedBackgroundBehavior(listView);

			Controls.Add(okButton = new Button
			{
				Anchor =
					AnchorStyles.Right | AnchorStyles.Bottom,
				Bounds =
					buttonBounds,
				DialogResult =
					DialogResult.OK,
				TabIndex =
					2,
				Text =
					"OK",
				UseVisualStyleBackColor =
					true
			});

			ClientSize = size;

			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
