/*
 * A date-entry control that lays a TextBox, hosted in a Panel, over a DateTimePicker, so the user
 * can type a date or pick one from the drop-down, and exposes the result as a nullable Value.
 * Typing clears Value and marks the text for parsing. On Validating the text is normalized to a
 * zero-padded part, separator, part, separator, year shape, parsed, and checked against the
 * picker's range before it becomes Value. Picker changes, typing and outside assignments all pass
 * through the Value setter. The shared _ValueChangingState field records which source started a
 * change, so OnValueChanged refreshes only the other view and the text box's own events don't feed
 * back. The child controls exist only between OnCreateControls and OnDestroyControls; the Text,
 * SelectedText and appearance members check ControlsExist before touching them.
 */
namespace Vellalor.digiTICKET.Controls
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Vellalor.digiTICKET.Controls.Metro;
    using Vellalor.digiTICKET.Controls.Metro.Controls;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
    using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Collections;
    using Vellalor.digiTICKET.Utilities.Parsing;

    [ToolboxBitmap(typeof(CalendarControl))]
    [Metro.Controls.MetroStyleName("CalendarControl")]
    public class CalendarControl : UserControlBase, IMetroWatermark, IMetroText
    {
        /// <summary>
        /// Values for _ValueChangingState: STATE_NONE means no change is in progress, and the other
        /// three name who started the current one: the picker, typing in the text box, or an
        /// assignment to Value from elsewhere.
        /// </summary>
        private const int STATE_DATE_TIME_PICKER = 1;
        private const int STATE_EXTERNAL = 3;

        private const int STATE_NONE = 0;

        private const int STATE_TEXT_ENTRY = 2;

        /// <summary>
        /// The characters TryNormalize accepts as date separators; whichever appears first in the
        /// input is then used for every separator.
        /// </summary>
        [SuppressMessage("Microsoft.MaintainabilityRules",
            "SA1401:FieldsMustBePrivate",
            Justification = "Reviewed. Suppression is OK here.")] [SuppressMessage("Microsoft.Design",
            "CA1051:DoNotDeclareVisibleInstanceFields",
            Justification = "Reviewed. Suppression is OK here.")]
        private static char[] _AllowedDelimiters = new[] { '-', '/' };

        /// <summary>
        /// Used by the picker and for writing Value into the text box; its length also sets the
        /// text box MaxLength, so the default allows 10 characters, the longest input TryNormalize
        /// accepts.
        /// </summary>
        [SuppressMessage("Microsoft.MaintainabilityRules",
            "SA1401:FieldsMustBePrivate",
            Justification = "Reviewed. Suppression is OK here.")] [SuppressMessage("Microsoft.Design",
            "CA1051:DoNotDeclareVisibleInstanceFields",
            Justification = "Reviewed. Suppression is OK here.")]
        private string _CustomFormat = "MM/dd/yyyy";

        private DateTimePicker _DateTimePicker;
        private TextBox _TextEntry;
        /// <summary>
        /// Hosts the text box so it can overhang by a pixel on each side and be clipped to the area
        /// left of the drop-down button.
        /// </summary>
        private Panel _TextEntryContainer;
        /// <summary>
        /// True while non-empty typed text has not yet been parsed; OnValidating only parses while
        /// it is set, and writing Value back into the text clears it.
        /// </summary>
        private bool _TextEntryNeedsValidation;
        private DateTime? _Value;
        /// <summary>
        /// Holds one STATE_ constant; entry points claim it with Interlocked.CompareExchange only
        /// when it is STATE_NONE.
        /// </summary>
        private int _ValueChangingState;
        private string _Watermark;
        private Font _WatermarkFont;
        private Color _WatermarkForeColor;

        public event EventHandler ValueChanged;

        /// <summary>
        /// False before OnCreateControls and after OnDestroyControls, when the child fields are
        /// null.
        /// </summary>
        private bool ControlsExist
        {
            get { return _DateTimePicker != null && _TextEntryContainer != null && _TextEntry != null; }
        }

        public string CustomFormat
        {
            get { return _CustomFormat; }

            set
            {
                if (_CustomFormat != value)
                {
                    _CustomFormat = value;
                    OnCustomFormatChanged(value);
                }
            }
        }

        protected override Size DefaultSize
        {
            get { return GetPreferredSize(Size.Empty); }
        }

        /// <summary>
        /// Makes the base re-run layout on resize, so OnLayoutControls refits the children and
        /// re-pins Height.
        /// </summary>
        protected override bool LayoutControlOnResize
        {
            get { return true; }
        }

        public string SelectedText
        {
            get { return ControlsExist ? _TextEntry.SelectedText : String.Empty; }
            set { if (ControlsExist) _TextEntry.SelectedText = value; }
        }

        /// <summary>
        /// Assigning a different value, null included, runs OnValueChanged, which syncs the text
        /// box and picker and raises ValueChanged; assigning the current value does nothing.
        /// </summary>
        public DateTime? Value
        {
            get { return _Value; }

            set
            {
                if (_Value != value)
                {
                    _Value = value;
                    OnValueChanged(value);
                }
            }
        }

        public CalendarControl()
        {
            BorderStyle = BorderStyle.None;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Writing changed text runs OnTextEntryTextChanged just like typing, so Value becomes null
        /// and non-empty text is parsed at the next validation. Without child controls it reads as
        /// empty and ignores writes.
        /// </summary>
        public override string Text
        {
            get { return ControlsExist ? _TextEntry.Text : String.Empty; }
            set { if (ControlsExist) _TextEntry.Text = value; }
        }

        [Category("Metro Appearance"), DefaultValue(""), Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public string Watermark
        {
            get { return _Watermark; }

            set
            {
                if (_Watermark != value)
                {
                    _Watermark = value;
                    OnWatermarkChanged(value);
                }
            }
        }

        [Category("Metro Appearance")]
        public Font WatermarkFont
        {
            get { return _WatermarkFont; }

            set
            {
                if (!MetroComparerProvider<Font>.Default.Equals(_WatermarkFont, value))
                    OnWatermarkFontChanged(_WatermarkFont = value);
            }
        }

        [Category("Metro Appearance")]
        public Color WatermarkForeColor
        {
            get { return _WatermarkForeColor; }

            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(_WatermarkForeColor, value))
                    OnWatermarkForeColorChanged(_WatermarkForeColor = value);
            }
        }

        /// <summary>
        /// Whatever BackColor is assigned, this control, the text box and its panel are reset to
        /// the picker's BackColor.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            if (ControlsExist)
            {
                BackColor = _TextEntry.BackColor = _TextEntryContainer.BackColor = _DateTimePicker.BackColor;
            }
            base.OnBackColorChanged(e);
        }

        protected override void OnBorderThicknessChanged(Padding value)
        {
            LayoutControls();
            base.OnBorderThicknessChanged(value);
        }

        /// <summary>
        /// The panel is brought in front of the picker so typing happens in the text box, while
        /// OnLayoutControls keeps the drop-down button uncovered. With TabStop off on the picker,
        /// keyboard focus goes to the text box. The picker starts at today although Value starts
        /// null.
        /// </summary>
        protected override void OnCreateControls()
        {
            AutoScaleMode = AutoScaleMode.None;
            _DateTimePicker = ComponentProvider.Default.CreateComponent<DateTimePicker>();
            _DateTimePicker.CustomFormat = _CustomFormat;
            _DateTimePicker.Format = DateTimePickerFormat.Custom;
            _DateTimePicker.Value = DateTime.Today;
            _DateTimePicker.TabIndex = 2;
            _DateTimePicker.TabStop = false;
            _DateTimePicker.GetPreferredSize(Size.Empty);
            _DateTimePicker.Margin = new Padding(0);
            _DateTimePicker.SetBorderThickness(0);
            _DateTimePicker.ValueChanged += OnDateTimePickerValueChanged;
            Controls.Add(_DateTimePicker);

            _TextEntry = ComponentProvider.Default.CreateComponent<TextBox>();
            _TextEntry.MaxLength = _CustomFormat.Length;
            _TextEntry.TabIndex = 2;
            _TextEntry.GetPreferredSize(Size.Empty);
            _TextEntry.Margin = new Padding(0);
            _TextEntry.SetBorderThickness(0);
            _TextEntry.KeyPress += OnTextEntryKeyPress;
            _TextEntry.TextChanged += OnTextEntryTextChanged;

            _TextEntryContainer = ComponentProvider.Default.CreateComponent<Panel>();
            _TextEntryContainer.TabIndex = 0;
            _TextEntry.GetPreferredSize(Size.Empty);
            _TextEntryContainer.Margin = new Padding(0);
            _TextEntryContainer.Padding = new Padding(0);
            _TextEntryContainer.Controls.Add(_TextEntry);
            Controls.Add(_TextEntryContainer);
            _TextEntryContainer.BringToFront();
        }

        /// <summary>
        /// Keeps the picker format and the text box MaxLength in step with the new format; a null
        /// format counts as length 0.
        /// </summary>
        private void OnCustomFormatChanged(string value)
        {
            if (ControlsExist)
            {
                _DateTimePicker.CustomFormat = value;
                _TextEntry.MaxLength = (value ?? String.Empty).Length;
            }
        }

        /// <summary>
        /// Runs only when no other change is in progress, so picker updates made by OnValueChanged
        /// don't re-enter; the finally releases the state even if a ValueChanged handler throws.
        /// </summary>
        private void OnDateTimePickerValueChanged(object sender, EventArgs e)
        {
            if (Interlocked.CompareExchange(ref _ValueChangingState, STATE_DATE_TIME_PICKER, STATE_NONE) == STATE_NONE)
            {
                try
                {
                    Value = _DateTimePicker.Value;
                }
                finally
                {
                    Interlocked.Exchange(ref _ValueChangingState, STATE_NONE);
                }
            }
        }

        /// <summary>
        /// Each child is taken out of its field before its handlers are detached and it is
        /// disposed, so ControlsExist turns false and later setters leave it alone.
        /// </summary>
        protected override void OnDestroyControls()
        {
            using (var control = Interlocked.Exchange(ref _DateTimePicker, null))
                if (control != null)
                    control.ValueChanged -= OnDateTimePickerValueChanged;

            using (var control = Interlocked.Exchange(ref _TextEntry, null))
                if (control != null)
                {
                    control.KeyPress -= OnTextEntryKeyPress;
                    control.TextChanged -= OnTextEntryTextChanged;
                }

            using (Interlocked.Exchange(ref _TextEntryContainer, null))
            {
            }
        }

        /// <summary>
        /// Mirrors Enabled onto the picker and the panel; the text box follows through its panel.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            SetControlStates(MetroControlStates.Disabled, !Enabled);

            if (ControlsExist)
                _DateTimePicker.Enabled = _TextEntryContainer.Enabled = Enabled;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            if (ControlsExist)
                _DateTimePicker.ForeColor = _TextEntry.ForeColor = ForeColor;
            base.OnForeColorChanged(e);
        }

        /// <summary>
        /// Height is forced to the picker's preferred height plus the vertical border, whatever
        /// height was set. The picker fills the area inside the border, and the text panel covers
        /// it minus the drop-down button width. The panel and text box are only re-laid when the
        /// picker's bounds change.
        /// </summary>
        protected override void OnLayoutControls()
        {
            if (ControlsExist)
            {
                var border = CurrentBorderThickness;
                var height = _DateTimePicker.GetPreferredSize(Size.Empty).Height;
                var height2 = height + border.Vertical;

                if (Height != height2)
                    Height = height2;

                var bounds = new Rectangle(border.Left, border.Top, Width - border.Horizontal, height);

                if (_DateTimePicker.Bounds != bounds)
                {
                    _DateTimePicker.Bounds = bounds;
                    var width = GetDropDownButtonWidth((IMetroDateTimePicker)_DateTimePicker);
                    var bounds2 = ShapeHelper.Deflate(bounds, 0, 0, width, 0);

                    if (_TextEntryContainer.Bounds != bounds2)
                    {
                        _TextEntryContainer.Bounds = bounds2;
                        var height3 = _TextEntry.Height;
                        // The text box is widened by a pixel on each side and centered vertically;
                        // for example, a 20-pixel panel and a 16-pixel text box give y = (20 - 16)
                        // / 2 = 2.
                        var bounds3 = new Rectangle(-1, (bounds2.Height - height3)/2, bounds2.Width + 2, height3);

                        if (_TextEntry.Bounds != bounds3)
                            _TextEntry.Bounds = bounds3;
                    }
                }
            }
        }

        /// <summary>
        /// Only digits, the two separators and backspace reach the text box; any other key is
        /// swallowed through Handled, so typed text holds only characters TryNormalize understands.
        /// </summary>
        private void OnTextEntryKeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                case '-':
                case '/':
                case '\b':
                    break;

                default:
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Typing makes Value null until validation parses the text, and claiming STATE_TEXT_ENTRY
        /// makes OnValueChanged leave the typed text alone. It is skipped while another change is
        /// in progress, so text written by OnValueChanged doesn't clear the value it just set.
        /// </summary>
        private void OnTextEntryTextChanged(object sender, EventArgs e)
        {
            if (Interlocked.CompareExchange(ref _ValueChangingState, STATE_TEXT_ENTRY, STATE_NONE) == STATE_NONE)
            {
                try
                {
                    _TextEntryNeedsValidation = !String.IsNullOrEmpty(_TextEntry.Text);
                    Value = null;
                }
                finally
                {
                    Interlocked.Exchange(ref _ValueChangingState, STATE_NONE);
                }
            }
        }

        /// <summary>
        /// Parses only when typed text is pending and nothing earlier cancelled. Unparsable text
        /// and dates outside the picker's MinDate to MaxDate range both cancel. Any cancel,
        /// including one set by the base or another handler, is reported through
        /// OnValidationFailed.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);

            if (_TextEntryNeedsValidation && !e.Cancel)
            {
                var success = false;
                DateTime? value;

                if (TryParse(_TextEntry.Text, out value))
                {
                    // A null result, which TryParse returns for empty text, is accepted without a
                    // range check.
                    if (!value.HasValue || value.Value.IsBetween(_DateTimePicker.MinDate, _DateTimePicker.MaxDate))
                    {
                        Value = value;
                        // Shows the canonical CustomFormat text instead of what was typed.
                        _TextEntry.Text = value.HasValue ? value.Value.ToString(_CustomFormat) : String.Empty;
                        success = true;
                    }
                }

                e.Cancel = !success;
            }

            if (e.Cancel)
                OnValidationFailed(_TextEntry.Text);
        }

        /// <summary>
        /// Reports the rejected text as a ValidationException through ExceptionHandler instead of
        /// throwing, then clears Value; the cancelled Validating keeps focus in the control.
        /// </summary>
        protected virtual void OnValidationFailed(string value)
        {
            var exception = new ValidationException(String.Format(CultureInfo.InvariantCulture,
                "The value entered '{0}' is not a valid date. Please enter a valid date.", value));
            ExceptionHandler.Handle(exception);
            Value = null;
        }

        /// <summary>
        /// It claims STATE_EXTERNAL only if no one holds the state, so a picker change keeps
        /// STATE_DATE_TIME_PICKER and typing keeps STATE_TEXT_ENTRY. The CompareExchange calls with
        /// equal arguments only read the state. The view that started the change is left alone: the
        /// text box is rewritten unless typing started it, and the picker is updated unless it did,
        /// showing today for null. The finally resets the state only if this call set
        /// STATE_EXTERNAL.
        /// </summary>
        protected virtual void OnValueChanged(DateTime? value)
        {
            Interlocked.CompareExchange(ref _ValueChangingState, STATE_EXTERNAL, STATE_NONE);
            try
            {

            if (Interlocked.CompareExchange(ref _ValueChangingState, STATE_TEXT_ENTRY, STATE_TEXT_ENTRY) !=
                STATE_TEXT_ENTRY)
            {
                var text = value.HasValue
                    ? value.Value.ToString(_CustomFormat, CultureInfo.CurrentCulture)
                    : String.Empty;
                if (_TextEntry.Text != text)
                    _TextEntry.Text = text;
                // Text written from a value is already valid, so nothing is left to parse.
                _TextEntryNeedsValidation = false;
            }

            if (Interlocked.CompareExchange(ref _ValueChangingState, STATE_DATE_TIME_PICKER, STATE_DATE_TIME_PICKER) !=
                STATE_DATE_TIME_PICKER)
            {
                var pickerValue = value ?? DateTime.Today;
                if (_DateTimePicker.Value != pickerValue)
                {
                    _DateTimePicker.Value = pickerValue;
                    _DateTimePicker.Value = pickerValue;
                }
            }

            OnValueChanged();
            }
            finally
            {
                Interlocked.CompareExchange(ref _ValueChangingState, STATE_NONE, STATE_EXTERNAL);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate",
            Justification = "Reviewed. Suppression is OK here.")]
        protected virtual void OnValueChanged()
        {
            var handler = ValueChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each watermark change reaches both child controls when they exist and then notifies the
        /// style.
        /// </summary>
        protected virtual void OnWatermarkChanged(string value)
        {
            if (ControlsExist)
            {
                _DateTimePicker.SetWatermark(value);
                _TextEntry.SetWatermark(value);
            }

            Style.OnWatermarkPropertyChanged();
        }

        protected virtual void OnWatermarkFontChanged(Font value)
        {
            if (ControlsExist)
            {
                _DateTimePicker.SetWatermarkFont(value);
                _TextEntry.SetWatermarkFont(value);
            }

            Style.OnWatermarkPropertyChanged();
        }

        protected virtual void OnWatermarkForeColorChanged(Color value)
        {
            if (ControlsExist)
            {
                _DateTimePicker.SetWatermarkForeColor(value);
                _TextEntry.SetWatermarkForeColor(value);
            }

            Style.OnWatermarkPropertyChanged();
        }

        public void SelectAll()
        {
            _TextEntry.SelectAll();
        }

        /// <summary>
        /// The text panel must leave room for the button and its margins; for example, a 17-pixel
        /// button with 2-pixel margins on each side takes 21 pixels.
        /// </summary>
        private static int GetDropDownButtonWidth(IMetroDateTimePicker dateTimePicker)
        {
            var dropDownButton = MetroDateTimePickerRenderer.Default.GetDropDownButton(dateTimePicker);
            return dropDownButton.Width + dropDownButton.Margin.Horizontal;
        }

        /// <summary>
        /// Rewrites typed text into a zero-padded part, separator, part, separator, year shape, or
        /// fails. Input must be 6 to 10 characters long. The first loop keeps the first '-' or '/'
        /// as the separator, defaulting to '/' when there is none, and turns every later one into
        /// it, so '1-2/2020' becomes '1-2-2020'.
        /// </summary>
        private static bool TryNormalize(string value, out string result)
        {
            result = null;

            if (!String.IsNullOrEmpty(value) && value.Length.IsBetween(6, 10))
            {
                var chars = value.ToCharArray();
                var hasDelimiter = false;
                char delimiter = '/';
                int index;

                // Stopping at the last character ends the search, and FindIndex from ++index
                // resumes just after the previous match.
                for (index = -1;
                     index < chars.Length - 1 &&
                     (index = Array.FindIndex(chars, ++index, _AllowedDelimiters.Contains)) > -1;)

                {
                    if (!hasDelimiter)
                    {
                        delimiter = chars[index];
                        hasDelimiter = true;
                        continue;
                    }

                    chars[index] = delimiter;
                }

                index = 0;
                var success = true;

                // Runs one pass for each of the two leading parts. A part that starts with a
                // separator fails, a one-digit part gets a leading '0', and a separator is
                // inserted after two digits when none follows, so '1-2-2020' becomes '01-02-2020'
                // and '010120' becomes '01/01/20'.
                for (var i = 0; i <= 1; i++)
                {
                    if (chars[index] == delimiter || ++index >= chars.Length)
                    {
                        success = false;
                        break;
                    }

                    if (chars[index] == delimiter)
                    {
                        // Moves the digit and everything after it one place right and puts the
                        // padding zero where the digit was; index then points at the moved digit.
                        Array.Resize(ref chars, chars.Length + 1);
                        Array.Copy(chars, index - 1, chars, index, chars.Length - index);
                        chars[index - 1] = '0';
                    }

                    if (++index >= chars.Length)
                    {
                        success = false;
                        break;
                    }

                    if (Char.IsDigit(chars[index]))
                    {
                        // Two digits with no separator: opens a slot at index for the separator,
                        // so a third digit starts the next part.
                        Array.Resize(ref chars, chars.Length + 1);
                        Array.Copy(chars, index, chars, index + 1, chars.Length - index - 1);
                        chars[index] = delimiter;
                    }

                    if (++index >= chars.Length)
                    {
                        success = false;
                        break;
                    }
                }

                // Whatever follows index is the year, and it must be exactly 2 or 4 digits, so
                // '1/1/202' fails after padding to '01/01/202'.
                if (success)
                {
                    var length = chars.Length - index;

                    if ((length == 2 || length == 4) && chars.Skip(index).All(Char.IsDigit))
                        result = new String(chars);
                }
            }

            return result != null;
        }

        /// <summary>
        /// Empty text succeeds as null, so clearing the box clears Value. Other text must first
        /// normalize and then pass Parse.TryParse; on failure result is null.
        /// </summary>
        private static bool TryParse(string value, out DateTime? result)
        {
            if (String.IsNullOrEmpty(value))
            {
                result = null;
                return true;
            }

            DateTime dateTime;

            if (TryNormalize(value, out value) && Parse.TryParse(value, out dateTime))
            {
                result = dateTime;
                return true;
            }

            result = null;
            return false;
        }

        #region IMetroComponent Members

        /// <summary>
        /// These IMetroComponent members forward directly to the base control's members.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        bool IMetroComponent.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        bool IMetroComponent.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        Padding IMetroComponent.Margin
        {
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        Padding IMetroComponent.Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        bool IMetroComponent.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        #endregion

        #region IMetroPosition Members

        /// <summary>
        /// These IMetroPosition members forward directly to the base control's position and size
        /// members.
        /// </summary>
        int IMetroPosition.Bottom
        {
            get { return base.Bottom; }
        }

        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        Rectangle IMetroPosition.Bounds
        {
            get { return base.Bounds; }
            set { base.Bounds = value; }
        }

        int IMetroPosition.Height
        {
            get { return base.Height; }
            set { base.Height = value; }
        }

        int IMetroPosition.Left
        {
            get { return base.Left; }
            set { base.Left = value; }
        }

        Point IMetroPosition.Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }

        int IMetroPosition.Right
        {
            get { return base.Right; }
        }

        Size IMetroPosition.Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }

        int IMetroPosition.Top
        {
            get { return base.Top; }
            set { base.Top = value; }
        }

        int IMetroPosition.Width
        {
            get { return base.Width; }
            set { base.Width = value; }
        }

        #endregion
    }
}
