/*
 * A person in a victim role, adding the relationship text that WriteVictimXml emits as
 * VictimCategoryText.
 */
namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
    public class PersonVictim : Person
    {
        public string DomesticViolenceRelationship { get; set; }
    }
}
