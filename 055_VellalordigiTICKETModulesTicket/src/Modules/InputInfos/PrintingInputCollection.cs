/*
 * Holds the four inputs of a printing section (violation-list print, print language, paper format
 * and print button) and adds them to the inputs inherited from InputInfo. The short constructor
 * builds each input on the controller from the name constants and chains to the long constructor.
 * The long constructor checks every input for null and stores it. AllInputs then yields the base
 * inputs followed by these four in a fixed order.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
    public class PrintingInputCollection : InputInfo
    {
        /// <summary>
        /// Element names used only by the short constructor to bind each default input. Inputs
        /// passed to the long constructor are not checked against them.
        /// </summary>
        public const string PAPER_FORMAT_INPUT_NAME = "ddlPaperFormat";

        public const string PRINT_BUTTON_INPUT_NAME = "btnPrint";

        public const string PRINT_LANGUAGE = "ddlPrintLanguage";

        public const string PRINT_VIOLATION_LIST_INPUT_NAME = "cpxPrint";

        /// <summary>
        /// Backing fields are written only through the private setters, which only the constructor
        /// calls, so after construction they are never null.
        /// </summary>
        private IInputInfo<IParameter> languageInput;

        private IInputInfo<IParameter> paperFormatInput;

        private IInputInfo printButtonInput;

        private IInputInfo printViolationsInput;

        protected override IEnumerable<IInputInfo> AllInputs
        {
            get
            {
                // Order is the base inputs, then violations, language, paper format and button.
                // The array is rebuilt on each get from the current property values.
                return base.AllInputs.Concat(new IInputInfo[] { this.PrintViolations, this.Language, this.PaperFormat, this.PrintButton });
            }
        }

        public IInputInfo<IParameter> Language
        {
            get
            {
                return this.languageInput;
            }
            private set
            {
                this.languageInput = value;
            }
        }

        public IInputInfo<IParameter> PaperFormat
        {
            get
            {
                return this.paperFormatInput;
            }
            private set
            {
                this.paperFormatInput = value;
            }
        }

        public IInputInfo PrintButton
        {
            get
            {
                return this.printButtonInput;
            }
            private set
            {
                this.printButtonInput = value;
            }
        }

        public IInputInfo PrintViolations
        {
            get
            {
                return this.printViolationsInput;
            }
            private set
            {
                this.printViolationsInput = value;
            }
        }

        /// <summary>
        /// Default wiring creates every input on the same controller. Language and paper format use
        /// InputInfo&lt;IParameter&gt; because their properties carry an IParameter, while the
        /// other two are plain InputInfo.
        /// </summary>
        public PrintingInputCollection([NotNull] IInputElementsController controller)
            : this(controller, new InputInfo(controller, PRINT_VIOLATION_LIST_INPUT_NAME), new InputInfo<IParameter>(controller, PRINT_LANGUAGE), new InputInfo<IParameter>(controller, PAPER_FORMAT_INPUT_NAME), new InputInfo(controller, PRINT_BUTTON_INPUT_NAME))
        {
        }

        /// <summary>
        /// Passes null as the base's second argument. Inputs are checked in parameter order, so the
        /// first null argument names the exception.
        /// </summary>
        public PrintingInputCollection([NotNull] IInputElementsController controller, [NotNull] IInputInfo printViolations, [NotNull] IInputInfo<IParameter> language, [NotNull] IInputInfo<IParameter> paperFormat, [NotNull] IInputInfo printButton)
            : base(controller, null)
        {
            if (printViolations == null)
            {
                throw new ArgumentNullException("printViolations");
            }
            if (language == null)
            {
                throw new ArgumentNullException("language");
            }
            if (paperFormat == null)
            {
                throw new ArgumentNullException("paperFormat");
            }
            if (printButton == null)
            {
                throw new ArgumentNullException("printButton");
            }
            // Assignment happens only after all four checks pass, so a throwing constructor sets
            // none of the inputs.
            this.PrintViolations = printViolations;
            this.Language = language;
            this.PaperFormat = paperFormat;
            this.PrintButton = printButton;
        }
    }
}
