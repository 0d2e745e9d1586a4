/*
 * Builds a module from a customer-specific ticket manager through the base class's non-public
 * CreateModule and puts three parent/guardian inputs on one page, all bound to the same data
 * element. It then checks that their converters pack the height and the DL number into one stored
 * string and unpack it again.
 */
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Xunit;

namespace Modules.Tests
{
    public class DorveTraTests
    {
        [Fact]
        public void ParentGuardianFeetAndInchesJoinIntoOneHeightPointAndSplitBack()
        {
            // DorveTra's module, made by its manager, picks each parent/guardian input's converter.
            var module = (IInputElementsController)typeof(TicketModuleManager)
                .GetMethod("CreateModule", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new DorveTraTicketModuleManager(), null);
            // All three inputs share one data element, so each converter reads and writes the same
            // stored string rather than a field of its own.
            var page = new Page();
            foreach (var name in new[] { "txtParentHeightFeet", "txtParentHeightInches", "txtParentDLNumber" })
                page.Add(new InputElement { Name = name, DataElement = "/Incident/Defendant/ParentAdditionalInfo" });
            // The collection is built only for its effect of joining the page to the module; the
            // converters cast below are read after it.
            new PageCollection(module, new[] { page });
            var inputs = page.ToArray();
            inputs[0].Value = "5";
            inputs[1].Value = "7";
            inputs[2].Value = "D123";

            string stored, feet, inches;
            // Feet 5 and inches 7 become 5 × 12 + 7 = 67 inches in the second |-separated field,
            // with the DL number in the fourth.
            Assert.True(((VisibleTypeConverterBase<string>)inputs[2].TypeConverter).TryConvertTo(null, null, "D123", out stored));
            Assert.Equal("|67||D123", stored);
            ((VisibleTypeConverterBase<string>)inputs[0].TypeConverter).TryConvertFrom(null, null, "|74||D123", out feet);
            ((VisibleTypeConverterBase<string>)inputs[1].TypeConverter).TryConvertFrom(null, null, "|74||D123", out inches);
            // Reading back, 74 inches splits as 6 × 12 + 2, so each converter takes its own share
            // of the one height value.
            Assert.Equal(new[] { "6", "2" }, new[] { feet, inches });
        }
    }
}
