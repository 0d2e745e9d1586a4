/*
 * Gathers the defendant's parent's name inputs and a nested parent-address collection into one
 * input collection tied to the given module. The constructor creates three string inputs, each
 * with its own string key and the module, and adds them first. It then creates the address
 * collection and adds it last, so the fields are reachable through the typed properties or by
 * walking this collection.
 */
namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
  public class DefendantParentInputInfos : Vellalor.digiTICKET.Modules.InputInfos.InputInfoCollection
  {
    public Vellalor.digiTICKET.Modules.InputInfos.IInputInfo<string> FirstName { get; set; }
    public Vellalor.digiTICKET.Modules.InputInfos.IInputInfo<string> MiddleName { get; set; }
    public Vellalor.digiTICKET.Modules.InputInfos.IInputInfo<string> LastName { get; set; }
    public Vellalor.digiTICKET.Modules.Ticket.InputInfos.DefendantParentAddressInputInfos Address { get; private set; }
    public DefendantParentInputInfos(Vellalor.digiTICKET.Modules.IModuleInternal module)
      : base(module)
    {
      FirstName = new Vellalor.digiTICKET.Modules.InputInfos.InputInfo<string>("txtParentFirstName", module);
      MiddleName = new Vellalor.digiTICKET.Modules.InputInfos.InputInfo<string>("txtParentMiddleName", module);
      LastName = new Vellalor.digiTICKET.Modules.InputInfos.InputInfo<string>("txtParentLastName", module);
      // Assigning a new input to one of these public setters later does not replace the entry
      // already added here.
      Vellalor.digiTICKET.Utilities.ExtensionMethods.AddRange(this, new Vellalor.digiTICKET.Modules.InputInfos.IInputInfo[]
      {
        FirstName,
        MiddleName,
        LastName
      });

      Address = new Vellalor.digiTICKET.Modules.Ticket.InputInfos.DefendantParentAddressInputInfos(module);
      // The whole address collection goes in as a single entry after the three name inputs.
      Add(Address);
    }
  }
}
