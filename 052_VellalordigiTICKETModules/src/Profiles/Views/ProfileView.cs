/*
 * Profile screen that stacks, from top to bottom, a user-name heading, a scrolling courts list, a
 * caption and list of available ticket numbers, and a signature block with a caption, a capture
 * control and a Clear button. OnCreateControls builds the controls and OnLayoutControls places
 * them. Layout uses preferred heights that are measured once and cached in fields, where zero or
 * Size.Empty means not yet measured. Name, image and signature-visibility updates are marshalled
 * with Invoke when called off the control's thread. Changes to the signature capture are forwarded
 * as Changed, and Clear empties the capture.
 */
#region Using Directives

using Vellalor.digiTICKET.Controls.Layout;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities.Providers;
using System;
using System.Collections;
using System.Drawing;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Drawing;

#endregion

namespace Vellalor.digiTICKET.Modules.Profiles.Views
{
	public class ProfileView : ControlViewBase
	{
		#region Fields (21)

		private const string CITATION_NUMBERS_AVAILABLE_CAPTION = "Available Ticket Numbers:";
		private const string CLEARBUTTON_TEXT = "Clear";
		private const string SIGNATURE_CAPTION_TEXT = "Signature:";
		private ListBox _CitationNumbers;
		private Label _CitationNumbersCaption;
		/// <summary>
		/// The cached heights use 0 to mean not measured, so a control whose preferred height
		/// really is 0 is measured again on every read.
		/// </summary>
		private int _CitationNumbersCaptionHeight;
		private int _CitationNumbersHeight;
		private IItemsSourceAdapter _CitationNumbersItemsSourceAdapter;
		private Button _ClearButton;
		private Size _ClearButtonSize;
		private ItemsControl _CourtsControl;
		private string _CurrentUserName = string.Empty;
		/// <summary>
		/// Gap between stacked elements; only its Height enters the layout arithmetic.
		/// </summary>
		private static readonly Size _InnerMargin = new Size(5, 5);
		private Label _SignatureCaption;
		private int _SignatureCaptionHeight;
		private SignatureCaptureControl _SignatureCapture;
		private Panel _SignaturePanel;
		/// <summary>
		/// Unscaled size of the signature area, chosen in OnCreateControls and scaled to the screen
		/// on every layout.
		/// </summary>
		private Size _SignatureSize;
		private bool _SignatureVisible = true;
		private Label _UsernameLabel;
		private int _UserNameLabelHeight;
		#endregion Fields

		#region Constructors (1)

		public ProfileView(ViewContext context)
			: base(context) {}

		#endregion Constructors

		#region Delegates and Events (1)

		public event EventHandler Changed;

		#endregion Delegates and Events

		#region Properties (11)

		private int CitationNumbersCaptionHeight
		{
			get
			{
				EnsureCitationNumbersCaptionHeight();
				return _CitationNumbersCaptionHeight;
			}
		}

		private int CitationNumbersHeight
		{
			get
			{
				EnsureCitationNumbersHeight();
				return _CitationNumbersHeight;
			}
		}

		public IEnumerable CitationNumbersItemsSource
		{
			get { return _CitationNumbersItemsSourceAdapter.ItemsSource; }
			set
			{
				_CitationNumbersItemsSourceAdapter.ItemsSource = value;
				// Zeroing the cache makes the next read measure the list again after its items
				// change; LayoutControls then uses that new height.
				_CitationNumbersHeight = 0;
				LayoutControls();
			}
		}

		private Size ClearButtonSize
		{
			get
			{
				EnsureClearButtonSize();
				return _ClearButtonSize;
			}
		}

		public IEnumerable CourtsItemsSource
		{
			get { return _CourtsControl.ItemsSource; }
			set
			{
				_CourtsControl.ItemsSource = value;
				LayoutControls();
			}
		}

		public string CurrentUserName
		{
			get
			{
				this.EnsureNotDisposed();

				return _CurrentUserName;
			}
			set
			{
				this.EnsureNotDisposed();

				SetCurrentUserName(value);
			}
		}

		public Image Image
		{
			// Reads and writes of the capture image are marshalled to the control's thread with
			// Invoke when called from another thread.
			get { return InvokeRequired ? (Image)Invoke(
				new Func<Image>(() => _SignatureCapture.Image)) : _SignatureCapture.Image; }
			set
			{
				if (InvokeRequired)
					Invoke((Action<Image>)(x=> _SignatureCapture.Image = x), value);
				else
					_SignatureCapture.Image = value;
			}
		}

		protected override bool LayoutControlOnResize
		{
			get { return true; }
		}

		private int SignatureCaptionHeight
		{
			get
			{
				EnsureSignatureCaptionHeight();
				return _SignatureCaptionHeight;
			}
		}

		public bool SignatureVisible
		{
			get
			{
				this.EnsureNotDisposed();

				return _SignatureVisible;
			}
			set
			{
				this.EnsureNotDisposed();

				// An unchanged value returns early, skipping the marshalled visibility change and
				// the relayout.
				if (_SignatureVisible == value) return;

				_SignatureVisible = value;
				SetSignatureVisible(value);
			}
		}

		private int UserNameLabelHeight
		{
			get
			{
				EnsureUserNameLabelHeight();
				return _UserNameLabelHeight;
			}
		}
		#endregion Properties

		#region Methods (15)

		// Private Methods (11) 

		private void EnsureCitationNumbersCaptionHeight()
		{
			if (_CitationNumbersCaptionHeight == 0)
			{
				_CitationNumbersCaptionHeight = _CitationNumbersCaption.GetPreferredSize(Size.Empty).Height;
			}
		}

		private void EnsureCitationNumbersHeight()
		{
			if (_CitationNumbersHeight == 0)
			{
				_CitationNumbersHeight = _CitationNumbers.GetPreferredSize(Size.Empty).Height;
			}
		}

		private void EnsureClearButtonSize()
		{
			// Size.Empty is the not-measured marker for the button size.
			if (_ClearButtonSize == Size.Empty)
			{
				_ClearButtonSize = _ClearButton.GetPreferredSize(Size.Empty);
			}
		}

		private void EnsureSignatureCaptionHeight()
		{
			if (_SignatureCaptionHeight == 0)
			{
				_SignatureCaptionHeight = _SignatureCaption.GetPreferredSize(Size.Empty).Height;
			}
		}

		private void EnsureUserNameLabelHeight()
		{
			if (_UserNameLabelHeight == 0)
			{
				_UserNameLabelHeight = _UsernameLabel.GetPreferredSize(Size.Empty).Height;
			}
		}

		private void OnChanged()
		{
			var handler = Changed;

			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private void OnClearButtonClick(object sender, EventArgs e)
		{
			_SignatureCapture.Clear();
		}

		protected override void OnCreateControls(ViewContext context)
		{
			AutoSize = false;
			Margin = new Padding(0);

			_UsernameLabel = LabelProvider.Default.CreateHeading1StrongLabel();
			_UsernameLabel.Anchor = AnchorStyles.None;
			_UsernameLabel.AutoEllipsis = true;
			Controls.Add(_UsernameLabel);

			_CourtsControl = new ItemsControl();
			_CourtsControl.Anchor = AnchorStyles.None;
			_CourtsControl.AutoScroll = true;
			_CourtsControl.Margin = new Padding(0);
			_CourtsControl.Padding = new Padding(0);
			_CourtsControl.TabIndex = 5;
			_CourtsControl.ItemProvider = new CourtItemProvider();
			Controls.Add(_CourtsControl);

			_CitationNumbersCaption = LabelProvider.Default.CreateHeading1StrongLabel();
			_CitationNumbersCaption.Text = CITATION_NUMBERS_AVAILABLE_CAPTION;
			_CitationNumbersCaption.Anchor = AnchorStyles.None;
			_CitationNumbersCaption.TabIndex = 9;
			Controls.Add(_CitationNumbersCaption);

			_CitationNumbers = ComponentProvider.Default.CreateComponent<ListBox>();
			_CitationNumbers.Anchor = AnchorStyles.None;
			_CitationNumbers.Margin = new Padding(0);
			_CitationNumbers.TabIndex = 10;

			// The adapter is kept so CitationNumbersItemsSource can route items to the list box
			// and OnDestroyControls can dispose of it.
			_CitationNumbersItemsSourceAdapter = _CitationNumbers.AddItemsSourceAdapter();

			Controls.Add(_CitationNumbers);

			_SignaturePanel = ComponentProvider.Default.CreateComponent<Panel>();

			_SignatureCaption = LabelProvider.Default.CreateHeading1StrongLabel();
			_SignatureCaption.Text = SIGNATURE_CAPTION_TEXT;
			_SignatureCaption.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			// Caption, capture control and Clear button live inside _SignaturePanel, so their
			// bounds are relative to the panel, not to this view.
			_SignaturePanel.Controls.Add(_SignatureCaption);

			_SignatureCapture = new SignatureCaptureControl();
			_SignatureCapture.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_SignatureCapture.IsInverted = false;
			_SignatureCapture.TabIndex = 6;
			_SignaturePanel.Controls.Add(_SignatureCapture);
			_SignatureCapture.Changed += OnSignatureCaptureChanged;

			_ClearButton = ComponentProvider.Default.CreateComponent<Button>();
			_ClearButton.Text = CLEARBUTTON_TEXT;
			_ClearButton.Anchor = AnchorStyles.None;
			_ClearButton.TabIndex = 10;
			_ClearButton.Click += OnClearButtonClick;
			_SignaturePanel.Controls.Add(_ClearButton);

			Controls.Add(_SignaturePanel);

			// Tablet and non-tablet devices get different base signature sizes; both are scaled by
			// ApplyScreenScaling before use.
			_SignatureSize = AppConfig.IsTablet ? new Size(300, 88) : new Size(234, 59);

			// A target size from the context wins; otherwise a fixed default for the device type
			// is used.
			if (context.TargetSizeKnown)
			{
				Size = context.TargetSize;
			}
			else
			{
				Size = AppConfig.IsTablet ? new Size(500, 450) : new Size(1000, 750);
			}
		}

		protected override void OnDestroyControls()
		{
			// Exchange nulls the field and returns the old adapter in one step, so a second call
			// finds null and the adapter is disposed once.
			var citationNumbersItemsSourceAdapter = Interlocked.Exchange(ref _CitationNumbersItemsSourceAdapter, null);

			if (citationNumbersItemsSourceAdapter != null)
			{
				citationNumbersItemsSourceAdapter.Dispose();
			}

			// Handlers are detached only from controls that exist and are not disposed.
			if (_SignatureCapture != null && !_SignatureCapture.IsDisposed)
			{
				_SignatureCapture.Changed -= OnSignatureCaptureChanged;
			}

			if (_ClearButton != null && !_ClearButton.IsDisposed)
			{
				_ClearButton.Click -= OnClearButtonClick;
			}
		}

		protected override void OnLayoutControls(Rectangle targetBounds)
		{
			// Elements are stacked top to bottom with 5-pixel gaps. The courts control gets half
			// of the free height, and the signature area runs from below the citation list to the
			// bottom. Example: height 700, label 30, citation caption 20, list 100 gives a fixed
			// part of 30+5+5+20+100+5 = 165 and a free part of 535. The courts control is then 267
			// high at y 35..302, the caption at 307..327, the list at 327..427, and the signature
			// area at 432..700.
			var userNameLabelHeight = UserNameLabelHeight;
			var citationNumbersCaptionHeight = CitationNumbersCaptionHeight;
			var citationNumbersHeight = CitationNumbersHeight;
			var signatureCaptionHeight = SignatureCaptionHeight;
			var clearButtonSize = ClearButtonSize;
			var signatureSize = _SignatureSize;

			ApplyScreenScaling(ref signatureSize);

			// Height the signature block needs: caption, gap, scaled capture area, gap, button.
			// With caption 20, capture 59 and button 25 this is 20+5+59+5+25 = 114, and the width
			// is the scaled capture width.
			var signatureControlSize = new Size(signatureSize.Width, signatureCaptionHeight + _InnerMargin.Height +
			                                                         signatureSize.Height + _InnerMargin.Height +
			                                                         clearButtonSize.Height);

			var nonResizableAreaHeight = (userNameLabelHeight + _InnerMargin.Height) +
			                             (_InnerMargin.Height + citationNumbersCaptionHeight + citationNumbersHeight +
			                              _InnerMargin.Height);

			var resizableAreaHeight = targetBounds.Height - nonResizableAreaHeight;
			var usernameLabelRectangle = new Rectangle(targetBounds.X, targetBounds.Y, targetBounds.Width,
				userNameLabelHeight);

			var courtBondsRectangle = new Rectangle(targetBounds.X,
				usernameLabelRectangle.Bottom + _InnerMargin.Height, targetBounds.Width,
				resizableAreaHeight/2);

			var citationNumbersCaptionRectangle = new Rectangle(targetBounds.X,
				courtBondsRectangle.Bottom + _InnerMargin.Height,
				targetBounds.Width,
				citationNumbersCaptionHeight);

			var citationNumbersRectangle = new Rectangle(targetBounds.X,
				citationNumbersCaptionRectangle.Bottom,
				targetBounds.Width,
				citationNumbersHeight);

			var signatureRectangle = Rectangle.FromLTRB(
				targetBounds.X,
				citationNumbersRectangle.Bottom + _InnerMargin.Height,
				targetBounds.Right,
				targetBounds.Bottom);

			// Before centering, the area is raised to at least the block height, even if that
			// reaches past targetBounds.Bottom.
			if (signatureRectangle.Height < signatureControlSize.Height)
			{
				signatureRectangle.Height = signatureControlSize.Height;
			}

			// Center is given the block size; the child rectangles below start at 0,0 because they
			// are in panel coordinates.
			signatureRectangle = signatureRectangle.Center(signatureControlSize);

			var signatureCaptionRectangle = new Rectangle(0, 0, signatureRectangle.Width, signatureCaptionHeight);
			var signatureControlRectangle = new Rectangle(0,
				signatureCaptionRectangle.Bottom + _InnerMargin.Height, signatureSize.Width,
				signatureSize.Height);

			// Right-aligns the Clear button under the capture area by subtracting its width from
			// the block width.
			var clearButtonRectangle = new Rectangle(signatureControlSize.Width - clearButtonSize.Width,
				signatureControlRectangle.Bottom + _InnerMargin.Height, clearButtonSize.Width,
				clearButtonSize.Height);

			if (_UsernameLabel.Bounds != usernameLabelRectangle)
			{
				_UsernameLabel.Bounds = usernameLabelRectangle;
			}

			if (_CourtsControl.Bounds != courtBondsRectangle)
			{
				_CourtsControl.Bounds = courtBondsRectangle;
			}

			if (_CitationNumbersCaption.Bounds != citationNumbersCaptionRectangle)
			{
				_CitationNumbersCaption.Bounds = citationNumbersCaptionRectangle;
			}

			if (_CitationNumbers.Bounds != citationNumbersRectangle)
			{
				_CitationNumbers.Bounds = citationNumbersRectangle;
			}

			if (_SignaturePanel.Bounds != signatureRectangle)
			{
				_SignaturePanel.Bounds = signatureRectangle;
			}

			if (_SignatureCaption.Bounds != signatureCaptionRectangle)
			{
				_SignatureCaption.Bounds = signatureCaptionRectangle;
			}

			if (_SignatureCapture.Bounds != signatureControlRectangle)
			{
				_SignatureCapture.Bounds = signatureControlRectangle;
			}

			if (_ClearButton.Bounds != clearButtonRectangle)
			{
				_ClearButton.Bounds = clearButtonRectangle;
			}

		}

		private void OnSignatureCaptureChanged(object sender, EventArgs e)
		{
			OnChanged();
		}

		private void SetCurrentUserName(string value)
		{
			// An equal name returns early. The field is updated on the calling thread, while the
			// label text is set on the control's thread.
			if (_CurrentUserName == value) return;

			_CurrentUserName = value;

			if (InvokeRequired)
				Invoke(new Action(() => _UsernameLabel.Text = value));
			else
				_UsernameLabel.Text = value;
		}

		private void SetSignatureVisible(bool value)
		{
			// Visibility and relayout run together on the control's thread, so the layout sees the
			// new visibility.
			if (InvokeRequired)
				Invoke(new Action(() =>
					{
						_SignaturePanel.Visible = value;
						LayoutControls();
					}));

			else
			{
				_SignaturePanel.Visible = value;
				LayoutControls();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Clearing Changed drops the references to subscribers before base disposal runs.
			Changed = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Scales a size by the ratio of DESKTOPHORZRES/DESKTOPVERTRES to HORZRES/VERTRES, queried
		/// from a device context on every call. Example: HORZRES 1280 and DESKTOPHORZRES 1600 give
		/// 1.25, so width 234 becomes 292.5, which Math.Round takes to the even 292. A height of 59
		/// becomes 73.75, rounded to 74.
		/// </summary>
		private static void ApplyScreenScaling(ref Size value)
		{
			Size originalScreenSize;
			Size actualScreenSize;

			using (var hdc = Win32.GetDC())
			{
				originalScreenSize = new Size(Win32.GetDeviceCaps(hdc, DEVICE_CAPS.HORZRES),
					Win32.GetDeviceCaps(hdc, DEVICE_CAPS.VERTRES));
				actualScreenSize = new Size(Win32.GetDeviceCaps(hdc, DEVICE_CAPS.DESKTOPHORZRES),
					Win32.GetDeviceCaps(hdc, DEVICE_CAPS.DESKTOPVERTRES));
			}

			var screenScaling = new SizeF(actualScreenSize.Width/(float) originalScreenSize.Width,
				actualScreenSize.Height/(float) originalScreenSize.Height);

			value.Width = (int) Math.Round(value.Width*screenScaling.Width);
			value.Height = (int) Math.Round(value.Height*screenScaling.Height);
		}

		#endregion Methods
	}
}
