/*
 * Groups the input descriptors for the violation section of a ticket into one collection. Each
 * descriptor is built from a control name string together with the module. The properties give
 * typed access to single inputs, while the base collection holds the same instances so they can be
 * handled as a group.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Ticket.InputInfos;

using Vellalor.digiTICKET.Modules.InputInfos;

using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
    public class ViolationInputInfos : InputInfoCollection
    {
        public IInputInfo<bool> IsAllDistrict { get; set; }
        public IInputInfo<string> CommonList { get; set; }
        /// <summary>
        /// Typed object, unlike the string and bool inputs, so readers of its value must cast it.
        /// </summary>
        public IInputInfo<object> ViolationList { get; set; }
        public IInputInfo<string> OtherInfo1 { get; set; }
        public IInputInfo<string> OtherInfo2 { get; set; }
        public IInputInfo<string> TicketCategory1 { get; set; }
        public IInputInfo<string> TicketCategory2 { get; set; }
        public IInputInfo<string> FineAdjusted { get; set; }
        public IInputInfo<string> BondType { get; set; }
        public IInputInfo<string> BondAmount { get; set; }

        public ViolationInputInfos(IModuleInternal module)
            : base(module)
        {
            // Each descriptor is tied to its control only through this name string, so the string
            // must match the control exactly.
            IsAllDistrict = new InputInfo<bool>("chkAllDistrict", module);
            CommonList = new InputInfo<string>("ddlViolationMRU", module);
            ViolationList = new InputInfo<object>("cpxViolations", module);
            OtherInfo1 = new InputInfo<string>("txtOtherViolationInfo1", module);
            OtherInfo2 = new InputInfo<string>("txtOtherViolationInfo2", module);
            TicketCategory1 = new InputInfo<string>("ddlTicketCategory1", module);
            TicketCategory2 = new InputInfo<string>("ddlTicketCategory2", module);
            FineAdjusted = new InputInfo<string>("ddlFineAdjustment", module);
            BondType = new InputInfo<string>("ddlBondType", module);
            BondAmount = new InputInfo<string>("txtBondAmount", module);

            // Each property appears once in this array, so the collection and the properties hold
            // the same ten instances. A new property must be added here as well, or the collection
            // will not include it.
            this.AddRange(new IInputInfo[]
                              {
                                  IsAllDistrict, CommonList, ViolationList,
                                  OtherInfo1, OtherInfo2,
                                  TicketCategory1, TicketCategory2,
                                  FineAdjusted, BondType, BondAmount
                              });
        }
    }

}
