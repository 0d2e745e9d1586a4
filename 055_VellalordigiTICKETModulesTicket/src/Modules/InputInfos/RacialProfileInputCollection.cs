/*
 * Groups a traffic stop's racial-profile inputs (stop reason, stop resolution, occupant count,
 * whether occupants were frisked, a category and a nested set of search inputs) into one
 * collection. The short constructor binds each part to its named control and builds the search
 * inputs from the same controller. The long constructor takes ready-made parts with an optional
 * container and rejects any null part.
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
	public class RacialProfileInputCollection : InputInfo
	{
		/// <summary>
		/// Control names the short constructor binds each part to; Searches takes no name here.
		/// </summary>
		public const string CATEGORY3_INPUT_NAME = "ddlCategory3";
		public const string NUMBER_OF_OCCUPANTS_INPUT_NAME = "ddlNumberofOccupants";
		public const string OCCUPANTS_FRISKED_INPUT_NAME = "ddlOccupantsFrisked";
		public const string STOP_REASON_INPUT_NAME = "ddlRPStopReason";
		public const string STOP_RESOLUTION_INPUT_NAME = "ddlStopReasonResolution";

		/// <summary>
		/// Adds the six parts to the base enumeration; Searches is itself a collection, nested as a
		/// single entry.
		/// </summary>
		protected override IEnumerable<IInputInfo> AllInputs
		{
			get
			{
				return base.AllInputs.Concat(new IInputInfo[]
				{
					Category3,
					IsOccupantFrisked,
					NumberOfOccupants,
					Searches,
					StopReason,
					StopResolution
				});
			}
		}

		public IInputInfo<IParameter> Category3
		{
			get;
			private set;
		}

		public IInputInfo<IParameter> IsOccupantFrisked
		{
			get;
			private set;
		}

		/// <summary>
		/// Held as a string, not an IParameter, unlike the other dropdown-named parts.
		/// </summary>
		public IInputInfo<string> NumberOfOccupants
		{
			get;
			private set;
		}

		public RacialProfileSearchInputCollection Searches
		{
			get;
			private set;
		}

		public IInputInfo<IParameter> StopReason
		{
			get;
			private set;
		}

		public IInputInfo<IParameter> StopResolution
		{
			get;
			private set;
		}

		/// <summary>
		/// Arguments follow the long constructor's order, which differs from the order in which
		/// AllInputs lists the parts.
		/// </summary>
		public RacialProfileInputCollection([NotNull] IInputElementsController controller)
			: this(controller, null,
				   new InputInfo<IParameter>(controller, STOP_REASON_INPUT_NAME),
				   new InputInfo<IParameter>(controller, STOP_RESOLUTION_INPUT_NAME),
				   new InputInfo<string>(controller, NUMBER_OF_OCCUPANTS_INPUT_NAME),
				   new InputInfo<IParameter>(controller, OCCUPANTS_FRISKED_INPUT_NAME),
				   new InputInfo<IParameter>(controller, CATEGORY3_INPUT_NAME),
				   new RacialProfileSearchInputCollection(controller))
		{
		}

		public RacialProfileInputCollection([NotNull] IInputElementsController controller,
			string container,
			[NotNull] IInputInfo<IParameter> stopReason,
			[NotNull] IInputInfo<IParameter> stopResolution,
			[NotNull] IInputInfo<string> numberOfOccupants,
			[NotNull] IInputInfo<IParameter> isOccupantFrisked,
			[NotNull] IInputInfo<IParameter> category3,
			[NotNull] RacialProfileSearchInputCollection searches)
			: base(controller, container)
		{
			// Every part is checked before any property is assigned; only container may be null.
			if (stopReason == null)
			{
				throw new ArgumentNullException("stopReason");
			}

			if (stopResolution == null)
			{
				throw new ArgumentNullException("stopResolution");
			}

			if (numberOfOccupants == null)
			{
				throw new ArgumentNullException("numberOfOccupants");
			}

			if (isOccupantFrisked == null)
			{
				throw new ArgumentNullException("isOccupantFrisked");
			}

			if (category3 == null)
			{
				throw new ArgumentNullException("category3");
			}

			if (searches == null)
			{
				throw new ArgumentNullException("searches");
			}

			this.StopReason = stopReason;
			this.StopResolution = stopResolution;
			this.NumberOfOccupants = numberOfOccupants;
			this.IsOccupantFrisked = isOccupantFrisked;
			this.Category3 = category3;
			this.Searches = searches;
		}
	}
}
