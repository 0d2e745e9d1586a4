/*
 * Shows a modal message box built from Metro styled controls, with Show overloads that mirror the
 * standard MessageBox.Show argument lists. Every public Show call ends in ShowCore, which
 * validates the button, icon and default-button enums, builds one box, calls Initialize on it and
 * runs it modally, disposing it when the dialog returns. Initialize adds a body label and one
 * nested button per dialog result, then picks the accept button, the cancel button and the tab
 * order. A static state shared by all boxes then admits a single layout pass and the system sound
 * for the icon. A button click logs the choice and sets the form's DialogResult, which ends
 * ShowDialog.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Drawing;
    using System.Globalization;
    using System.Media;
    using System.Threading;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
    using Vellalor.digiTICKET.Utilities;

    /// <summary>
    /// Dialog form reached only through the static Show overloads; its constructor is private, so
    /// callers cannot create or reuse an instance directly.
    /// </summary>
    [MetroStyleName("MessageBox")]
    internal sealed class MetroMessageBox : MetroForm
    {
        #region States

        /// <summary>
        /// Values of the shared _LayoutState. Initialize moves it from NONE to INITIALIZED,
        /// LayoutControls moves it from INITIALIZED to LAYOUT, and the finally block of
        /// LayoutControls returns it to NONE.
        /// </summary>
        private const int STATE_INITIALIZED = 1;
        private const int STATE_LAYOUT = 2;
        private const int STATE_NONE = 0;

        #endregion

        #region Fields

        /// <summary>
        /// Message text control, created in Initialize and held as the interface so that its style,
        /// margin and preferred size can be read during layout.
        /// </summary>
        private IMetroControl _BodyLabel;

        private MessageBoxDefaultButton _DefaultButton = MessageBoxDefaultButton.Button1;

        /// <summary>
        /// Owner given to Show; when it is null, layout uses the primary screen's working area
        /// instead of the owner's bounds.
        /// </summary>
        private IWin32Window _NativeOwner;

        /// <summary>
        /// Static, so one state is shared by every message box in the process, and Interlocked
        /// keeps its transitions atomic across threads. A box whose Initialize finds the state
        /// other than NONE skips both its layout pass and its sound.
        /// </summary>
        private static int _LayoutState;

        #endregion

        #region ShowCore

        /// <summary>
        /// Seven-argument form used by the help-file overloads; it forwards to the eight-argument
        /// ShowCore with showHelp set to true.
        /// </summary>
        private static DialogResult ShowCore(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
        {
            return ShowCore(owner, message, title, buttons, icon, defaultButton, options, true);
        }

        #endregion

        #region Constructors and initializers

        /// <summary>
        /// Only stores the owner; all content is added later by Initialize, which must run before
        /// ShowDialog.
        /// </summary>
        private MetroMessageBox(IWin32Window owner)
        {
            this.InitializeComponent(owner);
        }

        /// <summary>
        /// Call once after construction. The body label is added first and the buttons after it, so
        /// LayoutControls finds the buttons in creation order.
        /// </summary>
        internal void Initialize(MessageBoxIcon icon, string title, string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            this._DefaultButton = defaultButton;

            // The icon decides the interaction status shared by the form, the label and every
            // button; for example Warning gives Warning1 styling.
            var existingStatus = GetMessageBoxStatus(icon);
            this.Style.Statuses = existingStatus;
            this.Text = title;

            this._BodyLabel = new MetroLabel
                {
                    TextAlign = ContentAlignment.TopLeft,
                    TabIndex = 0,
                    Text = message,
                };

            ((IMetroComponent)this._BodyLabel).Style.Name = "MessageBox.Body";
            ((IMetroComponent)this._BodyLabel).Style.Statuses = existingStatus;

            this.Controls.Add((Control)this._BodyLabel);

            // Initialize buttons <<<
            var aux = CreateDialogButtons(buttons);
            // At least one button is present here, because ShowCore rejects values outside OK to
            // RetryCancel and CreateDialogButtons fills a list for each value in that range.
            // LayoutControls depends on this when it reads buttons[0].
            var buttonCount = aux.Count;

            int result;
            // Enter activates this button: index 0 for most sets, and Retry (index 1) for
            // AbortRetryIgnore.
            if (TryGetAcceptButtonIndex(buttons, out result))
            {
                this.AcceptButton = aux[result];
            }

            // Escape activates this button. For a lone OK it is the OK button itself, and for
            // AbortRetryIgnore it is Abort.
            if (TryGetCancelButtonIndex(buttons, out result))
            {
                this.CancelButton = aux[result];
            }

            var defaultButtonIndex = GetDefaultButtonIndex(defaultButton);
            // Initialize buttons >>>

            // Layout >>>
            for (var i = 0; i < buttonCount; i++)
            {
                var button = aux[i];
                // Rotates the tab order so the default button gets TabIndex 0 and the rest follow
                // cyclically. For YesNoCancel with Button2 (index 1), Yes gets 3+0-1=2, No gets 0
                // and Cancel gets 1. A default index past the last button, such as Button3 with
                // two buttons, gives 2+0-2=0 and 2+1-2=1, so the order stays 0, 1.
                button.TabIndex = i >= defaultButtonIndex ? i - defaultButtonIndex : buttonCount + i - defaultButtonIndex;
                // Buttons take the form's status so their styling matches the icon.
                button.Style.Statuses = this.Style.Statuses;

                button.Click += this.OnButtonClick;
                this.Controls.Add(button);
            }

            // Claims the shared state only if it is free. Layout has to start here: before this
            // claim and after the pass the state is NONE, so calls from OnSizeChanged do nothing.
            // The sound is tied to the same successful claim.
            if (Interlocked.CompareExchange(ref _LayoutState, STATE_INITIALIZED, STATE_NONE) == STATE_NONE)
            {
                this.LayoutControls();

                PlayMessageBoxSound(icon);
            }

            // Layout <<<
        }

        private void InitializeComponent(IWin32Window owner)
        {
            this._NativeOwner = owner;
        }

        #endregion

        #region Function members

        /// <summary>
        /// Sizes and positions the label and the buttons in one pass. It proceeds only from
        /// INITIALIZED and moves the state to LAYOUT. Assigning this.Bounds below raises
        /// OnSizeChanged, and that nested call sees LAYOUT and returns at once instead of
        /// recursing.
        /// </summary>
        private void LayoutControls()
        {
            if (Interlocked.CompareExchange(ref _LayoutState, STATE_LAYOUT, STATE_INITIALIZED) == STATE_INITIALIZED)
            {
                try
                {
                    // Layout stays suspended while bounds change. The finally block applies it
                    // with ResumeLayout(true) even if a step throws, and resets the state to NONE
                    // so later boxes can lay out.
                    this.SuspendLayout();

                    ((IMetroComponent)this).Style.Ensure();

                    // Control.FromHandle maps the owner's window handle to its WinForms control so
                    // the owner's bounds can be read.
                    var owner = this._NativeOwner != null ? Control.FromHandle(this._NativeOwner.Handle).Bounds : Screen.PrimaryScreen.WorkingArea;

                    // Margins are considered on local layout.
                    var width = owner.Width - this.CurrentBorderThickness.Horizontal -
                                this.Padding.Horizontal;

                    // Label width is the available width minus the label's left and right margins.
                    // Its height is the preferred height at that width, so longer text makes a
                    // taller box.
                    var bodyWidth = width - ((IMetroComponent)this._BodyLabel).Margin.Horizontal;
                    var bodyHeight = ((IMetroComponent)this._BodyLabel).GetPreferredSize(new Size(bodyWidth, 0)).Height;
                    var bodyClient = new Rectangle(((IMetroComponent)this._BodyLabel).Margin.Left, ((IMetroComponent)this._BodyLabel).Margin.Top, bodyWidth, bodyHeight);

                    // Buttons come from Controls in the order they were added, which is
                    // CreateDialogButtons' order, so Yes stays left of No.
                    var buttons = this.Controls.OfType<MessageBoxButton>().ToList();
                    var buttonTemplate = buttons[0];

                    var buttonMargin = buttonTemplate.Margin.Horizontal;
                    // The button strip starts below the label's bottom margin plus the button's
                    // top margin and is one button high. The first button's preferred height and
                    // margins are used for the whole row.
                    var buttonsClient = new Rectangle(buttonTemplate.Margin.Left, bodyClient.Bottom + ((IMetroComponent)this._BodyLabel).Margin.Bottom + buttonTemplate.Margin.Top, (width) - buttonMargin, buttonTemplate.GetPreferredSize(Size.Empty).Height);

                    var totalHeight = buttonsClient.Bottom + buttonTemplate.Margin.Bottom;

                    // The difference between the border bounds and the content bounds is the part
                    // of the form outside its content area. Adding it turns the content height
                    // into the outer form height.
                    var heightPadding = this.GetBounds(MetroBoundsPortion.Borders).Height - this.GetBounds(MetroBoundsPortion.Content).Height;
                    var boxHeight = totalHeight + heightPadding;
                    // The box spans the owner's full width and is centred vertically. With an
                    // owner height of 600 and a boxHeight of 200, the top is owner.Y + 200.
                    this.Bounds = new Rectangle(owner.X, owner.Y + ((owner.Height - boxHeight) / 2), owner.Width, boxHeight);

                    ((IMetroPosition)this._BodyLabel).Bounds = bodyClient;

                    // Every button gets the widest preferred width, so the buttons are equal in
                    // size; widths of 60 and 80 both become 80.
                    var aux = new Size(buttons.Max(x => x.GetPreferredSize(Size.Empty).Width), buttonsClient.Height);

                    // The row starts far enough left to end at the strip's right edge. With Right
                    // 1000, width 80, margin 10 and two buttons, x = 1000 - 90*2 = 820, the next
                    // button starts at 910, and the last one ends at 990.
                    var point = new Point(buttonsClient.Right - ((aux.Width + buttonMargin) * buttons.Count), buttonsClient.Y);

                    foreach (var button in buttons)
                    {
                        button.Bounds = new Rectangle(point, aux);
                        point.Offset((aux.Width + buttonMargin), 0);
                    }
                }
                finally
                {
                    this.ResumeLayout(true);
                    Interlocked.Exchange(ref _LayoutState, STATE_NONE);
                }
            }
        }

        /// <summary>
        /// Logs the button's text, or its ImageKey when the text is empty, together with the
        /// message; nothing is logged if the body is not a MetroLabel.
        /// </summary>
        private void LogClick(MessageBoxButton button)
        {
            var label = this._BodyLabel as MetroLabel;
            if (label != null)
            {
                Log.AddNormal(string.Format("[{0}] clicked on [{1}]",
                    !string.IsNullOrEmpty(button.Text) ? button.Text : button.ImageKey, label.Text));
            }
        }

        /// <summary>
        /// Clicks on disabled buttons are ignored. Setting the form's DialogResult to a value other
        /// than None closes the modal dialog, and that value becomes ShowDialog's return value.
        /// </summary>
        private void OnButtonClick(object sender, EventArgs e)
        {
            var button = (MessageBoxButton)sender;
            if (button.Enabled)
            {
                this.LogClick(button);
                this.DialogResult = button.DialogResult;
            }
        }

        /// <summary>
        /// Relayout on resize only takes effect within the pass started by Initialize; at other
        /// times the shared state is NONE and LayoutControls returns without changes.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            this.LayoutControls();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Passes straight to Form.ShowDialog; ShowCore calls it with the same owner it gave the
        /// constructor.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            return base.ShowDialog(owner);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Maps Button1/2/3 to 0/1/2 and anything else to 0. The result feeds the TabIndex rotation
        /// above.
        /// </summary>
        private static int GetDefaultButtonIndex(MessageBoxDefaultButton value)
        {
            switch (value)
            {
                case MessageBoxDefaultButton.Button1:
                    return 0;

                case MessageBoxDefaultButton.Button2:
                    return 1;

                case MessageBoxDefaultButton.Button3:
                    return 2;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Maps the icon to the status used for styling, and None and Information share the neutral
        /// status. Aliases such as Error, Hand and Stop have equal values, so these cases cover
        /// every icon that passes ShowCore's check.
        /// </summary>
        private static InteractionStatuses GetMessageBoxStatus(MessageBoxIcon value)
        {
            switch (value)
            {
                case MessageBoxIcon.None:

                case MessageBoxIcon.Information:
                    return InteractionStatuses.None;

                case MessageBoxIcon.Question:
                    return InteractionStatuses.Highlight1;

                case MessageBoxIcon.Warning:
                    return InteractionStatuses.Warning1;

                case MessageBoxIcon.Error:
                    return InteractionStatuses.Error1;

                default:
                    throw new ArgumentOutOfRangeException("value", value, null);
            }
        }

        /// <summary>
        /// Checks a flag-style enum whose meaningful bits sit above numBitsToShift. The bits below
        /// must all be clear, and the shifted value must fall in the inclusive range. For icons
        /// (shift 4, range 0 to 4), 48 shifts to 3 and 3 &lt;&lt; 4 gives 48 again, so it passes;
        /// 17 shifts to 1, which shifts back to 16, so it fails. For default buttons (shift 8,
        /// range 0 to 2), the values 0, 256 and 512 pass.
        /// </summary>
        private static bool IsEnumWithinShiftedRange(Enum enumValue, int numBitsToShift, int minValAfterShift, int maxValAfterShift)
        {
            var value = Convert.ToInt32(enumValue, CultureInfo.InvariantCulture);

            // if off by shifting it off, then it was an invalid bit flag.
            var valAfterShift = value >> numBitsToShift;
            if ((valAfterShift << numBitsToShift) != value)
            {
                return false;
            }

            return valAfterShift >= minValAfterShift && valAfterShift <= maxValAfterShift;
        }

        /// <summary>
        /// Plays the system sound that matches the icon, and None stays silent. It is called only
        /// after Initialize wins the shared layout claim.
        /// </summary>
        private static void PlayMessageBoxSound(MessageBoxIcon value)
        {
            switch (value)
            {
                case MessageBoxIcon.None:
                    break;

                case MessageBoxIcon.Warning:
                    SystemSounds.Exclamation.Play();
                    break;

                case MessageBoxIcon.Question:
                    SystemSounds.Question.Play();
                    break;

                case MessageBoxIcon.Error:
                    SystemSounds.Hand.Play();
                    break;

                case MessageBoxIcon.Information:
                    SystemSounds.Asterisk.Play();
                    break;

                default:
                    throw new ArgumentOutOfRangeException("value", value, null);
            }
        }

        #endregion

        #region Show*

        /// <summary>
        /// The new modifier hides inherited Show members of the same name. Omitted arguments become
        /// 0 for buttons (OK), for icon (None) and for options, Button1 as the default button, an
        /// empty title and a null owner; a null owner centres the box on the primary screen's
        /// working area.
        /// </summary>
        public new static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, bool displayHelpButton)
        {
            return ShowCore(null, message, title, buttons, icon, defaultButton, options, displayHelpButton);
        }

        public new static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
        {
            return ShowCore(null, message, title, buttons, icon, defaultButton, options, false);
        }

        public new static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return ShowCore(null, message, title, buttons, icon, defaultButton, 0, false);
        }

        public new static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ShowCore(null, message, title, buttons, icon, MessageBoxDefaultButton.Button1, 0, false);
        }

        public new static DialogResult Show(string message, string title, MessageBoxButtons buttons)
        {
            return ShowCore(null, message, title, buttons, 0, MessageBoxDefaultButton.Button1, 0, false);
        }

        public new static DialogResult Show(string message, string title)
        {
            return ShowCore(null, message, title, 0, 0, MessageBoxDefaultButton.Button1, 0, false);
        }

        public new static DialogResult Show(string message)
        {
            return ShowCore(null, message, string.Empty, 0, 0, MessageBoxDefaultButton.Button1, 0, false);
        }

        public new static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
        {
            return ShowCore(owner, message, title, buttons, icon, defaultButton, options, false);
        }


        public new static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return ShowCore(owner, message, title, buttons, icon, defaultButton, 0, false);
        }

        public new static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ShowCore(owner, message, title, buttons, icon, MessageBoxDefaultButton.Button1, 0, false);
        }

        public new static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons)
        {
            return ShowCore(owner, message, title, buttons, 0, MessageBoxDefaultButton.Button1, 0, false);
        }

        public new static DialogResult Show(IWin32Window owner, string message, string title)
        {
            return ShowCore(owner, message, title, 0, 0, MessageBoxDefaultButton.Button1, 0, false);
        }

        public new static DialogResult Show(IWin32Window owner, string message)
        {
            return ShowCore(owner, message, string.Empty, 0, 0, MessageBoxDefaultButton.Button1, 0, false);
        }

        public new static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath)
        {
            return ShowCore(null, message, title, buttons, icon, defaultButton, options);
        }

        public new static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath)
        {
            return ShowCore(owner, message, title, buttons, icon, defaultButton, options);
        }

        public new static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath, string keyword)
        {
            return ShowCore(null, message, title, buttons, icon, defaultButton, options);
        }

        public new static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath, string keyword)
        {
            return ShowCore(owner, message, title, buttons, icon, defaultButton, options);
        }

        public new static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath, HelpNavigator navigator)
        {
            return ShowCore(null, message, title, buttons, icon, defaultButton, options);
        }

        public new static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath, HelpNavigator navigator)
        {
            return ShowCore(owner, message, title, buttons, icon, defaultButton, options);
        }

        public new static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath, HelpNavigator navigator, object param)
        {
            return ShowCore(null, message, title, buttons, icon, defaultButton, options);
        }

        public new static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath, HelpNavigator navigator, object param)
        {
            return ShowCore(owner, message, title, buttons, icon, defaultButton, options);
        }

        /// <summary>
        /// Validation comes before anything is built, so an invalid enum throws
        /// InvalidEnumArgumentException without creating a form; buttons must lie between OK (0)
        /// and RetryCancel (5). The box sits in a using block, so it is disposed once the modal
        /// loop has returned its DialogResult.
        /// </summary>
        private static DialogResult ShowCore(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, bool showHelp)
        {
            if (buttons < MessageBoxButtons.OK || buttons > MessageBoxButtons.RetryCancel)

            {
                throw new InvalidEnumArgumentException("buttons", (int)buttons, typeof(MessageBoxButtons));
            }

            if (!IsEnumWithinShiftedRange(icon, 4, 0, 4))
            {
                throw new InvalidEnumArgumentException("icon", (int)icon, typeof(MessageBoxIcon));
            }

            if (!IsEnumWithinShiftedRange(defaultButton, 8, 0, 2))
            {
                throw new InvalidEnumArgumentException("defaultButton", (int)defaultButton, typeof(DialogResult));
            }

            using (var box = new MetroMessageBox(owner))
            {
                box.Initialize(icon, title, message, buttons, defaultButton);
                return box.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Returns the buttons left to right in the order they are added here. The accept and
        /// cancel indices below refer to these positions, so reordering here means changing those
        /// tables too.
        /// </summary>
        private static IList<MessageBoxButton> CreateDialogButtons(MessageBoxButtons messageBoxButtons)
        {
            var aux = new List<MessageBoxButton>();
            switch (messageBoxButtons)
            {
                case MessageBoxButtons.OK:
                {
                    var button = MessageBoxButton.Create(DialogResult.OK);
                    aux.Add(button);
                    break;
                }

                case MessageBoxButtons.OKCancel:
                {
                    var button = MessageBoxButton.Create(DialogResult.OK);
                    aux.Add(button);

                    button = MessageBoxButton.Create(DialogResult.Cancel);
                    aux.Add(button);
                    break;
                }

                case MessageBoxButtons.RetryCancel:
                {
                    var button = MessageBoxButton.Create(DialogResult.Retry);
                    aux.Add(button);

                    button = MessageBoxButton.Create(DialogResult.Cancel);
                    aux.Add(button);
                    break;
                }

                case MessageBoxButtons.YesNo:
                {
                    var button = MessageBoxButton.Create(DialogResult.Yes);
                    aux.Add(button);

                    button = MessageBoxButton.Create(DialogResult.No);
                    aux.Add(button);
                    break;
                }

                case MessageBoxButtons.YesNoCancel:
                {
                    var button = MessageBoxButton.Create(DialogResult.Yes);
                    aux.Add(button);

                    button = MessageBoxButton.Create(DialogResult.No);
                    aux.Add(button);

                    button = MessageBoxButton.Create(DialogResult.Cancel);
                    aux.Add(button);
                    break;
                }

                case MessageBoxButtons.AbortRetryIgnore:
                {
                    var button = MessageBoxButton.Create(DialogResult.Abort);
                    aux.Add(button);

                    button = MessageBoxButton.Create(DialogResult.Retry);
                    aux.Add(button);

                    button = MessageBoxButton.Create(DialogResult.Ignore);
                    aux.Add(button);
                    break;
                }
            }

            return aux;
        }

        /// <summary>
        /// Gives the index into CreateDialogButtons' list for the Enter key. It returns false only
        /// for values outside the listed cases, and result is then -1.
        /// </summary>
        private static bool TryGetAcceptButtonIndex(MessageBoxButtons messageBoxButtons, out int result)
        {
            result = -1;
            switch (messageBoxButtons)
            {
                case MessageBoxButtons.OK:
                case MessageBoxButtons.OKCancel:
                case MessageBoxButtons.YesNo:
                case MessageBoxButtons.YesNoCancel:
                case MessageBoxButtons.RetryCancel:
                    result = 0;
                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    result = 1;
                    break;
            }

            return result != -1;
        }

        /// <summary>
        /// Gives the index for the Escape key, using the same positions: Cancel or No where
        /// present, OK for a lone OK box, and Abort for AbortRetryIgnore.
        /// </summary>
        private static bool TryGetCancelButtonIndex(MessageBoxButtons messageBoxButtons, out int result)
        {
            result = -1;
            switch (messageBoxButtons)
            {
                case MessageBoxButtons.OK:
                    result = 0;
                    break;

                case MessageBoxButtons.OKCancel:
                case MessageBoxButtons.YesNo:
                case MessageBoxButtons.RetryCancel:
                    result = 1;
                    break;

                case MessageBoxButtons.YesNoCancel:
                    result = 2;
                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    result = 0;
                    break;
            }

            return result != -1;
        }

        #endregion

        #region MessageBoxButton

        /// <summary>
        /// Button bound to one dialog result. Create sets both its caption and the DialogResult
        /// that OnButtonClick copies to the form.
        /// </summary>
        [MetroStyleName("MessageBox.Button")]
        private sealed class MessageBoxButton : MetroButton
        {
            /// <summary>
            /// English captions keyed by result, shared by all buttons and read only by Create.
            /// </summary>
            private static IDictionary<DialogResult, string> _ButtonsText =
                new Dictionary<DialogResult, string>
                    {
                        { DialogResult.OK, "Ok" },
                        { DialogResult.Cancel, "Cancel" },
                        { DialogResult.Abort, "Abort" },
                        { DialogResult.Retry, "Retry" },
                        { DialogResult.Ignore, "Ignore" },
                        { DialogResult.Yes, "Yes" },
                        { DialogResult.No, "No" },
                    };

            /// <summary>
            /// None is rejected, since setting None as the form's result would leave the dialog
            /// open. A result missing from the table makes the dictionary indexer throw
            /// KeyNotFoundException.
            /// </summary>
            public static MessageBoxButton Create(DialogResult result)
            {
                if (result == DialogResult.None)
                {
                    throw new ArgumentOutOfRangeException("result");
                }

                return new MessageBoxButton { Text = _ButtonsText[result], DialogResult = result };
            }
        }

        #endregion
    }
}
