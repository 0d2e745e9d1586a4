/*
 * Extends the ticket module's violation inputs with a court type drop-down for each violation. The
 * drop-down is exposed as CourtType and is appended to AllInputs after the base inputs.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    /// <summary>
    /// The ticket module's violation inputs with the court type chosen per violation.
    /// </summary>
    public class ViolationInputCollectionDorveTra : ViolationInputCollection
    {
        public const string COURT_TYPE_INPUT_NAME = "ddlCourtType";

        /// <summary>
        /// Typed IParameter, so the selected value is a parameter entry, not text.
        /// </summary>
        public IInputInfo<IParameter> CourtType { get; private set; }

        protected override IEnumerable<IInputInfo> AllInputs
        {
            get { return base.AllInputs.Concat(CourtType); }
        }

        public ViolationInputCollectionDorveTra([NotNull] IInputElementsController controller)
            : base(controller)
        {
            // Created after the base constructor returns, so CourtType is null while that
            // constructor runs.
            CourtType = new InputInfo<IParameter>(controller, COURT_TYPE_INPUT_NAME);
        }
    }
}
