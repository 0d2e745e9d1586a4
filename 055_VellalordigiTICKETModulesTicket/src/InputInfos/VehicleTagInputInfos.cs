/*
 * Groups the tag number, tag state and a month/year expiration pair into one input collection, so
 * all of them can be handled through it as one unit.
 */
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos {

    public class VehicleTagInputInfos : InputInfoCollection {
        public IInputInfo<string> Number {
            get; set;
        }

        public CommonMonthYearInputInfos Expiration {
            get; set;
        }

        public IInputInfo<string> State {
            get; set;
        }

        #region Constructors -------------------------------------------------------------------

        public VehicleTagInputInfos(IModuleInternal module) : base(module) {
            Number = new InputInfo<string>("txtTagNumber", module);
            State = new InputInfo<string>("ddlTagState", module);
            // The expiration is itself a collection of month and year inputs and is added as a
            // single nested item after the number and state.
            AddRange(new IInputInfo[] { Number, State });

            Expiration = new CommonMonthYearInputInfos(module, "ddlTagMonth", "cboTagYear", CommonMonthYearInputInfos.DayOfMonthType.Expiration);
            Add(Expiration);
        }

        #endregion
    }
}
