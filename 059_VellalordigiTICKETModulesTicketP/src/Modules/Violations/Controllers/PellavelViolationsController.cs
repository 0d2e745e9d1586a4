/*
 * Checks the selected ordinance against the incident's speeding, weight and vehicle inputs before
 * passing it to the base controller. Speeding ordinances need positive posted and charged speeds,
 * with the charged speed above the posted one. Overweight ordinances need an over-allowed weight,
 * which must meet a minimum read from the parameter cache. Speeding also needs an involved vehicle
 * with a make. Each failed check throws ValidationException, so the base add runs only after every
 * check passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Annotations;

#pragma warning disable 0419
namespace Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.Violations.Controllers
{
    public class PellavelViolationsController : ViolationsController
    {
        /// <summary>
        /// The key used to create an overweight minimum over
        /// </summary>
        public const string OVERWEIGHT_MIN_OVER_CATEGORY = "OverweightMinOver";

        /// <summary>
        /// The key used to retrieve the ordinance overweight category
        /// </summary>
        public const string OVERWEIGHT_CATEGORY_KEY = "ISOVERWEIGHT";

        /// <summary>
        /// The category to retrieve values from.
        /// </summary>
        public const string ORDINANCE_OVERWEIGHT_CATEGORY = "OrdinanceCategories3";

        /// <summary>
        /// The key used for "overweight += 20,000" category
        /// </summary>
        public const string OVERWEIGHT_20000_PLUS_CATEGORY = "OrdinanceCategories4";

        /// <summary>
        /// Gets the OrdinanceIsOverweightParameter
        /// </summary>
        /// <value>The ordinance is overweight parameter.</value>
        protected virtual IParameter OrdinanceIsOverweightParameter
        {
            get
            {
                // The parameter is fetched from the cache on every access, not stored.
                // AddSelectedViolation compares it by Equals with the selected ordinance's
                // Category3.
                return ParameterCache.Default.Lookup(ORDINANCE_OVERWEIGHT_CATEGORY, OVERWEIGHT_CATEGORY_KEY);
            }
        }

        protected virtual IEnumerable<string> OverweightChartKeys
        {
            get
            {
                // A new list is built on each access. Only ordinances whose Category4 key is in
                // this list get the minimum-over check.
                return new List<string> {"OVERWEIGHT"};
            }
        }

        /// <summary>
        /// Initializes a new instance of the PellavelViolationsController class.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="inputElement">The input element.</param>
        /// <param name="comparer">The comparer.</param>
        public PellavelViolationsController([NotNull] ITicketModule module, [NotNull] IInputElement inputElement, [CanBeNull] IComparer<Violation> comparer)
            : base(module, inputElement, comparer)
        {
        }

        /// <summary>
        /// Gets the minimum overweight allowance of the violation.
        /// </summary>
        /// <param name="ordinance">The ordinance.</param>
        public virtual int MinimumOverweightAllowance(IOrdinance ordinance)
        {
            int overAmount;

            // The minimum is the Description text of the parameter found under
            // OVERWEIGHT_MIN_OVER_CATEGORY by the ordinance's Category4 key. For example, a
            // Description of "500" gives 500, and text that isn't an integer gives 0. Callers
            // below check Category4 for null before calling.
            if (!int.TryParse(ParameterCache.Default.Lookup(OVERWEIGHT_MIN_OVER_CATEGORY, ordinance.Category4.Key).Description, out overAmount))
                overAmount = 0;
            
            return overAmount;
        }

       

        public override void AddSelectedViolation()
        {
            if (SelectedOrdinance.IsSpeeding != null && (bool)SelectedOrdinance.IsSpeeding)
            {
                // Allowed holds the posted speed and Charged holds the speed being charged. Both
                // are nullable and must be present.
                int? postedSpeed = Module.IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
                int? speed = Module.IncidentInputs.Violation.Speeding.Speed.Charged.Value;

                if (!postedSpeed.HasValue || !speed.HasValue)
                {
                    throw new ValidationException("Please enter the speeding values before adding a speeding violation.");
                }

                if (speed.Value <= 0 || postedSpeed.Value <= 0)
                {
                    throw new ValidationException("Please enter valid values into the speeding values before adding a speeding violation.");
                }

                // Equal speeds fail as well. With a posted speed of 35, a charged speed of 35
                // throws and 36 passes.
                if (speed.Value <= postedSpeed)
                {
                    throw new ValidationException("Please enter a Charged Speed value greater than the Posted Speed value.");
                }

            }


            // The overweight checks run only when the ordinance's Category3 key is exactly
            // ISOVERWEIGHT.
            if (SelectedOrdinance.Category3 != null && (SelectedOrdinance.Category3.Key.Equals(OVERWEIGHT_CATEGORY_KEY)))
            {

                int? over = Module.IncidentInputs.Vehicle.Weight.ChargedOverAllowed;
                int allowed = Module.IncidentInputs.Vehicle.Weight.Allowed.Value ?? 0;
                int charged = Module.IncidentInputs.Vehicle.Weight.Charged.Value ?? 0;

                // A missing over-allowed value stops the add, so the comparisons below always see
                // a value.
                if (!over.HasValue)
                {
                    throw new ValidationException(
                        "Please enter the overweight values before adding an violation.");
                }

                // This applies only to chart keys whose Category3 equals the cached overweight
                // parameter. For example, with a minimum of 500, an over of 400 throws a message
                // naming 500, while 500 passes. The minimum is looked up again to build the
                // message.
                if (SelectedOrdinance.Category4 != null &&
                    OverweightChartKeys.Any(x => x.Equals(SelectedOrdinance.Category4.Key))
                    && SelectedOrdinance.Category3.Equals(OrdinanceIsOverweightParameter)
                    &&
                    over < MinimumOverweightAllowance(SelectedOrdinance))
                {
                    throw new ValidationException(
                        String.Format("The overweight values must be at least {0} LBS over to use this violation.",
                                  MinimumOverweightAllowance(SelectedOrdinance)));
                }
                
                // This catches ordinances outside the chart keys, and those whose minimum resolves
                // to 0. For any such ordinance with a Category4, an over of exactly zero is
                // rejected.
                if (SelectedOrdinance.Category4 != null &&
                    SelectedOrdinance.Category3.Equals(OrdinanceIsOverweightParameter)
                    && over == 0)
                {
                    throw new ValidationException(
                        String.Format("The overweight values must at least be 1Lb over {0}.",
                                  MinimumOverweightAllowance(SelectedOrdinance)));
                }
            }
            // The vehicle requirement is checked after the weight checks, so a speeding ordinance
            // first passes the speed checks above.
            if (SelectedOrdinance.IsSpeeding != null && (bool)SelectedOrdinance.IsSpeeding)
            {
                if (!Module.IncidentInputs.Vehicle.IsInvolved.Value || string.IsNullOrWhiteSpace(Module.IncidentInputs.Vehicle.Make.Value))
                {
                    // Before throwing, the vehicle is flagged as involved and the module moves to
                    // the page before the current one. Both changes remain in place when the
                    // exception propagates.
                    Module.IncidentInputs.Vehicle.IsInvolved.Value = true;
                    Module.SelectedPage = Module.GetPreviousPage(Module.SelectedPage);
                    throw new ValidationException(string.Format("A vehicle is required to add a speeding violation."));
                }
            }

            // This is reached only when none of the checks above has thrown.
            base.AddSelectedViolation();
        }


    }

  

}
