/*
 * A DateTimePicker that can hold null by keeping its own nullable value and format while the base
 * control always runs in Custom format. While the value is null, the base custom format becomes a
 * single space so the box looks empty; otherwise it is the pattern chosen by Format. User changes
 * reach Value through close-up and the base value-change override, and the Delete key clears it.
 * The two OnValueChanged methods cooperate so each change raises ValueChanged once.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Controls
{
    public class NullableDateTimePicker : DateTimePicker
    {
        private const string NULL_FORMAT_PATTERN = " ";

        /// <summary>
        /// The base control cannot hold null, so base.Value keeps the last non-null date while this
        /// is null.
        /// </summary>
        private DateTime? _InternalValue;
        private System.Windows.Forms.DateTimePickerFormat _Format;

        [BindableAttribute(true)]
        [BrowsableAttribute(false)]
        public new DateTime? Value
        {
            get
            {
                return _InternalValue;
            }
            set
            {
                if (_InternalValue != value) 
                
                {
                    var oldValue = _InternalValue;
                    _InternalValue = value;
                    OnValueChanged(oldValue, value);
                }
            }
        }
        [DefaultValue(DateTimePickerFormat.Long), TypeConverter(typeof(Enum)), Browsable(true)]
        public new DateTimePickerFormat Format
        {
            get { return _Format; }
            set
            {
                if (_Format != value)
                {
                    _Format = value;
                    OnFormatChanged ();
                }
            }
        }
        private string _CustomFormat;
        public new string CustomFormat
        {
            get { return _CustomFormat; }
            set
            {
                _CustomFormat = value;
                UpdateActaulCustomFormat();
            }
        }

        public NullableDateTimePicker()
        {
            // Base must stay Custom for base.CustomFormat to drive the display; the _Format field
            // starts at 0, not Long, so the next line's setter runs and builds the first pattern.
            base.Format = DateTimePickerFormat.Custom;
            this.Format = DateTimePickerFormat.Long;
        }
        private void OnValueChanged(DateTime? oldValue, DateTime? newValue)
        {
            // Leaving null: _InternalValue already holds the new date, so this restores the real
            // pattern instead of the blank one.
            if (oldValue == null)
            {
                UpdateActaulCustomFormat();
            }
            // A new base value raises the event itself by re-entering OnValueChanged(EventArgs).
            var raisedByBase = newValue != null && base.Value != newValue.Value;
            if (newValue != null)
            {
                base.Value = newValue.Value;
            }
            else
            {
                // Going to null leaves base.Value unchanged; only the displayed format turns
                // blank.
                UpdateActaulCustomFormat();
            }
            // Example: null to a date already in base.Value (as after close-up) sets nothing in
            // base, so the event is raised here instead.
            if (!raisedByBase)
            {
                base.OnValueChanged(EventArgs.Empty);
            }
        }
        private void UpdateActaulCustomFormat()
        {
            base.CustomFormat = (Value == null) ? NULL_FORMAT_PATTERN : getCustomFormat();
        }
        private void OnFormatChanged()
        {
            UpdateActaulCustomFormat();
            OnFormatChanged (EventArgs.Empty);
        }
        protected override void OnCloseUp(EventArgs eventargs)
        {
            // Picking the date base already held raises no base ValueChanged, so close-up copies
            // it in to leave the null state.
            Value = base.Value;
            base.OnCloseUp(eventargs);
        }
        protected override void OnValueChanged(EventArgs eventargs)
        {
            var oldValue = _InternalValue;
            // When the change came from the Value setter, this assignment finds equal values and
            // changes nothing, leaving oldValue equal and the event raised below.
            Value = base.Value;
            // A changed Value has already raised the event through OnValueChanged(DateTime?, DateTime?).
            if (oldValue == _InternalValue)
            {
                base.OnValueChanged(eventargs);
            }
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            if (e.KeyCode == Keys.Delete)
            {
                // Delete clears to null; base key handling still runs afterwards.
                Value = null;
            }
            base.OnKeyUp(e);
        }

        private String getCustomFormat()
        {
            string result;
            // Reads the stored format, not base.Format, which stays Custom.
            switch (this.Format)
            {
                case DateTimePickerFormat.Long:
                    result = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
                    break;
                case DateTimePickerFormat.Short:
                    result = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    break;
                case DateTimePickerFormat.Time:
                    result = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                    break;
                case DateTimePickerFormat.Custom:
                    result = this.CustomFormat;
                    break;
                default:
                    throw new InvalidOperationException("Invalid format value");
            }
            return result;
        }
    }
}
