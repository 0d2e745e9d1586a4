/*
 * Checks that CaldaNor's incident input collection reads the secondary address state from the
 * ddlSecondaryState drop-down. A one-page layout holding that list is set up first. The module is
 * then built by invoking TicketModuleManager's non-public CreateModule on a CaldaNor manager
 * through reflection. A value set on the element must come back as
 * SecondaryAddressState.BaseValue.
 */
using System.Reflection;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Xunit;

namespace Modules.Tests
{
    [Collection("session")]
    public class CaldaNorTests
    {
        /// <summary>
        /// Taking the fixture places the class in the session collection.
        /// </summary>
        public CaldaNorTests(SessionFixture fixture)
        {
        }

        [Fact]
        public void SecondaryAddressStateReadsTheSecondaryStateList()
        {
            TicketTests.UsePages("<Pages><Page><PageDesc>Defendant</PageDesc><InputElements>"
                + "<InputElement><Name>ddlSecondaryState</Name><ControlType>DropDownList</ControlType></InputElement></InputElements></Page></Pages>");
            // CaldaNor's module, made by its manager, over a page with the secondary address's state list.
            var module = (IInputElementsController)typeof(TicketModuleManager)
                .GetMethod("CreateModule", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new CaldaNorTicketModuleManager(), null);
            IInputElement state;
            // Invoke passes no arguments, so CreateModule is called as a parameterless instance
            // method. The element exists only because of the page layout set above.
            Assert.True(module.TryGetInputElement("ddlSecondaryState", out state));
            state.Value = "TX";

            Assert.Equal("TX", new IncidentInputCollectionCaldaNor(module).SecondaryAddressState.BaseValue);
        }
    }
}
