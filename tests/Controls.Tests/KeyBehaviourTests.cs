/*
 * Tests key behaviours attached to text boxes: a digits-only filter combined with a maximum-length
 * validation, and Enter moving focus through a form's controls. Box exposes OnKeyPress so a test
 * can press a key directly. Press reports whether the key got through without being handled.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors.KeyPressBehaviors;
using Vellalor.digiTICKET.Controls.Extensible.Validations.MaxLengthValidations;
using Vellalor.digiTICKET.Utilities;
using Xunit;

// The input boxes as 052's InputElementViewProvider sets them up: digits only, a maximum length, Enter to the next field.
public class KeyBehaviourTests
{
    class Box : TextBox
    {
        public bool Press(char key) { var e = new KeyPressEventArgs(key); OnKeyPress(e); return !e.Handled; }
    }

    [Theory]
    [InlineData("12", '3', true)]
    [InlineData("12", 'a', false)]
    [InlineData("123", '4', false)]
    [InlineData("123", '\b', true)]
    public void DigitsOnlyAndMaxLengthFilterTypedKeys(string text, char key, bool accepted)
    {
        var box = new Box { Text = text };
        box.AddMaxLengthValidation(3);
        box.AddCharacterFilterBehavior(char.IsDigit);
        string reported = null;
        // Errors reported through ExceptionHandler are recorded and marked handled. Only a digit
        // refused at length 3 should report the max-length message, while a refused letter reports
        // nothing.
        EventHandler<ExceptionHandlerEventArgs> handler = (s, e) => { reported = e.Error.Message; e.Handled = true; };
        ExceptionHandler.ErrorOccurred += handler;
        try { Assert.Equal(accepted, box.Press(key)); }
        finally { ExceptionHandler.ErrorOccurred -= handler; }
        Assert.Equal(text == "123" && !accepted ? "A maximum length of 3 characters is allowed in this field" : null, reported);
    }

    [Fact]
    public void EnterMovesToTheNextFieldAndClicksAButton()
    {
        Box first = new Box(), second = new Box();
        var ok = new Button();
        var clicked = false;
        ok.Click += (s, e) => clicked = true;
        first.AddEnterMovesToNextBehavior();
        second.AddEnterMovesToNextBehavior();
        using (var form = new Form())
        {
            form.Controls.AddRange(new Control[] { first, second, ok });
            form.Show();
            first.Focus();
            Assert.False(first.Press('\r'));
            Assert.True(second.Focused);
            // Enter in the last box moves focus to the button and clicks it.
            Assert.False(second.Press('\r'));
            Assert.True(ok.Focused && clicked);
        }
    }
}
