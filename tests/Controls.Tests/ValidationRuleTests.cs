/*
 * Reads each validation rule from its XML element and checks a passing and a failing value for it,
 * including And and Or rules built from the Year, Required and Guid rules.
 */
using System.IO;
using Vellalor.digiTICKET.UserInterface.ValidationRules;
using Vellalor.digiTICKET.Utilities.Xml;
using Xunit;

// Rules as a layout's <Validations> reads them from XML.
public class ValidationRuleTests
{
    const string Year = "<YearRule></YearRule>", Guid = "<GuidRule></GuidRule>";

    /// <summary>
    /// Cases come in pairs: the And rule needs YearRule and RequiredRule both to pass, so "99"
    /// fails it, while the Or rule takes "2001" through YearRule alone and rejects "x", which
    /// neither inner rule accepts.
    /// </summary>
    [Theory]
    [InlineData("<RequiredRule></RequiredRule>", "", false)]
    [InlineData("<RequiredRule></RequiredRule>", "x", true)]
    [InlineData("<DateRangeRule></DateRangeRule>", "1800-01-01", false)]
    [InlineData("<DateRangeRule></DateRangeRule>", "2000-06-30", true)]
    [InlineData("<DateRule><DateFormat>dd.MM.yyyy</DateFormat></DateRule>", "31.12.2020", true)]
    [InlineData("<DateRule><DateFormat>dd.MM.yyyy</DateFormat></DateRule>", "31.13.2020", false)]
    [InlineData(Guid, "{6F9619FF-8B86-D011-B42D-00C04FC964FF}", true)]
    [InlineData(Guid, "6F9619FF-8B86", false)]
    [InlineData("<AndRule><Rules>" + Year + "<RequiredRule></RequiredRule></Rules></AndRule>", "1999", true)]
    [InlineData("<AndRule><Rules>" + Year + "<RequiredRule></RequiredRule></Rules></AndRule>", "99", false)]
    [InlineData("<OrRule><Rules>" + Year + Guid + "</Rules></OrRule>", "2001", true)]
    [InlineData("<OrRule><Rules>" + Year + Guid + "</Rules></OrRule>", "x", false)]
    public void RuleReadFromXmlPassesAndFails(string xml, string value, bool valid)
    {
        var rule = Serialization.Deserialize<IValidationRule>(new StringReader(xml));
        object input = value;
        // DateRangeRule is given a parsed DateTime; every other rule gets the raw string.
        if (rule is DateRangeRule) input = System.DateTime.Parse(value);
        Assert.Equal(valid, rule.IsValid(input));
    }
}
