using System;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Metro;
using Xunit;

public class CalendarControlTests
{
    // A date the picker refuses (before its 1753 minimum) used to leave the control stuck, so typing no longer changed the value.
    [Fact]
    public void TypingStillChangesTheDateAfterARefusedDate()
    {
        var provider = ComponentProvider.Default;
        // The app's controls are the Metro ones.
        ComponentProvider.Default = new MetroComponentProvider();
        try
        {
            using (var calendar = new CalendarControl())
            {
                Assert.ThrowsAny<ArgumentException>(() => calendar.Value = new DateTime(1700, 1, 1));
                calendar.Text = "";
                Assert.Null(calendar.Value);
            }
        }
        finally { ComponentProvider.Default = provider; }
    }

    [Fact]
    public void NullableDateTimePickerRaisesValueChangedOncePerChange()
    {
        using (var picker = new NullableDateTimePicker())
        {
            var raised = 0;
            picker.ValueChanged += (s, e) => raised++;
            picker.Value = new DateTime(2021, 6, 18);
            Assert.Equal(1, raised);
            raised = 0;
            picker.Value = null;
            Assert.Equal(1, raised);
        }
    }
}
