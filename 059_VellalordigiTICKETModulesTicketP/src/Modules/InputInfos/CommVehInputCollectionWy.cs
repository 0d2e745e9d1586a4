/*
 * Groups eight inputs for a commercial vehicle: three nullable check-box flags, text for the
 * HazMat id, DOT number, company name and city, and a company state selection, so they are handled
 * alongside the base InputInfo's inputs. The short constructor creates each input from the
 * controller and one of the name constants. The long constructor accepts prebuilt inputs, rejects
 * nulls and stores them in properties that only the constructor sets. AllInputs appends all eight
 * to the base sequence, which is how anything walking AllInputs reaches them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.InputElements;

namespace Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.InputInfos
{
    public class CommVehInputCollectionWy : InputInfo
    {
        #region CONSTANTS

        /// <summary>
        /// Names passed with the controller to each input's constructor in the short constructor;
        /// they are not used anywhere else here.
        /// </summary>
        public const string COMM_VEH_COMM_VIOL_INPUT_NAME = "chkCommViolation";
        public const string COMM_VEH_COMM_UNDER_26000_INPUT_NAME = "chkComm26000";
        public const string COMM_VEH_OVER_26000_INPUT_NAME = "chkComOver26000";
        public const string COMM_VEH_HAZ_MAT_ID_INPUT_NAME = "txtHazMatID";
        public const string COMM_VEH_DOT_NUMBER_INPUT_NAME = "txtUsDotNum";
        public const string COMM_VEH_COMPANY_NAME_INPUT_NAME = "txtCompanyName";
        public const string COMM_VEH_COMPANY_CITY_INPUT_NAME = "txtCompanyCity";
        public const string COMM_VEH_COMPANY_STATE_INPUT_NAME = "ddlCompanyState";

        #endregion

        #region PROPERTIES
        /// <summary>
        /// The base inputs come first, then these eight in this order, which differs from the order
        /// in which the properties are declared.
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs
        {
            get
            {
                return base.AllInputs.Concat(CommCompanyCity,
                                             CommCompanyName,
                                             CommCompanyState,
                                             CommDotNum,
                                             CommHazMatId,
                                             IsCommOver2600,
                                             IsCommUnder2600,
                                             IsCommViolation);
            }
        }

        /// <summary>
        /// The three flags are nullable inputs, so their value can also be unset, while the text
        /// and state inputs use plain IInputInfo.
        /// </summary>
        public INullableInputInfo<bool> IsCommViolation { get; private set; }
        public INullableInputInfo<bool> IsCommUnder2600 { get; private set; }
        public INullableInputInfo<bool> IsCommOver2600 { get; private set; }
        public IInputInfo<string> CommHazMatId { get; private set; }
        public IInputInfo<string> CommDotNum { get; private set; }
        public IInputInfo<string> CommCompanyName { get; private set; }
        public IInputInfo<string> CommCompanyCity { get; private set; }
        /// <summary>
        /// The company state is held as a parameter rather than text, to match its drop-down
        /// element.
        /// </summary>
        public IInputInfo<IParameter> CommCompanyState { get; private set; }

        #endregion
        /// <summary>
        /// Argument order must match the long constructor's parameters. The three flag inputs share
        /// a type, so swapping two of them would still compile but attach each property to the
        /// wrong element.
        /// </summary>
        public CommVehInputCollectionWy([NotNull] IInputElementsController controller)
            : this(controller,
                   new NullableInputInfo<bool>(controller, COMM_VEH_COMM_VIOL_INPUT_NAME),
                   new NullableInputInfo<bool>(controller, COMM_VEH_COMM_UNDER_26000_INPUT_NAME),
                   new NullableInputInfo<bool>(controller, COMM_VEH_OVER_26000_INPUT_NAME),
                   new InputInfo<string>(controller, COMM_VEH_HAZ_MAT_ID_INPUT_NAME),
                   new InputInfo<string>(controller, COMM_VEH_DOT_NUMBER_INPUT_NAME),
                   new InputInfo<string>(controller, COMM_VEH_COMPANY_NAME_INPUT_NAME),
                   new InputInfo<string>(controller, COMM_VEH_COMPANY_CITY_INPUT_NAME),
                   new InputInfo<IParameter>(controller, COMM_VEH_COMPANY_STATE_INPUT_NAME))
        {
        }

        /// <summary>
        /// Passes null as the base class's second argument. Any null input raises
        /// ArgumentException, not ArgumentNullException, with the name as its message, and the
        /// check happens before any property is set.
        /// </summary>
        public CommVehInputCollectionWy([NotNull] IInputElementsController controller,
                                      [NotNull] INullableInputInfo<bool> isCommViolation,
                                      [NotNull] INullableInputInfo<bool> isCommUnder2600,
                                      [NotNull] INullableInputInfo<bool> isCommOver2600,
                                      [NotNull] IInputInfo<string> commHazMatId,
                                      [NotNull] IInputInfo<string> commDotNum,
                                      [NotNull] IInputInfo<string> commCompanyName,
                                      [NotNull] IInputInfo<string> commCompanyCity,
                                      [NotNull] IInputInfo<IParameter> commCompanyState)
            : base(controller, null)
        {
            #region PARAMETER VALIDATION

            if (isCommViolation == null) throw new ArgumentException("IsCommViolation");
            if (isCommUnder2600 == null) throw new ArgumentException("isCommUnder2600");
            if (isCommOver2600 == null) throw new ArgumentException("IsCommOver2600");
            if (commHazMatId == null) throw new ArgumentException("commHazMatId");
            if (commDotNum == null) throw new ArgumentException("commDotNum");
            if (commCompanyName == null) throw new ArgumentException("commCompanyName");
            if (commCompanyCity == null) throw new ArgumentException("commCompanyCity");
            if (commCompanyState == null) throw new ArgumentException("commCompanyState");

            #endregion

            // Private setters mean these inputs stay fixed once the constructor has assigned them.
            IsCommOver2600 = isCommOver2600;
            IsCommViolation = isCommViolation;
            IsCommUnder2600 = isCommUnder2600;
            CommHazMatId = commHazMatId;
            CommDotNum = commDotNum;
            CommCompanyName = commCompanyName;
            CommCompanyCity = commCompanyCity;
            CommCompanyState = commCompanyState;
        }
    }
}
