/*
 * Holds the inputs for an at-or-near location: a base pair of type and travel-direction inputs,
 * plus one group of address and category inputs for each at-or-near type parameter, built when the
 * object is constructed. The selected type picks which group every overridden input property
 * forwards to, through CurrentGroup. CurrentGroup marks that group selected and deselects the
 * previous one. Enumeration includes the group's inputs, and loading reaches the group, only once
 * a type is set. Reading any forwarded input before a type is set throws.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
	public class AtOrNearInputInfos : AtOrNearInputInfosBase
	{
		#region Properties
		internal const string AT_OR_NEAR_TYPES_PARAMETER_CATEGORY = "AtOrNearTypes";

		private Parameter _AtOrNearType;
		public Parameter AtOrNearType
		{
			// The Type input wins when it exists; the private field is only a fallback for when
			// that input is absent.
			get { return Type.Exists ? Type.Value : _AtOrNearType; }
			set
			{
				if (Type.Exists)
				{
					Type.Value = value;
				}
				else
				{
					_AtOrNearType = value;
				}
			}
		}

		private readonly Dictionary<int, AtOrNearInputInfosGroup> _InternalDictionary = new Dictionary<int, AtOrNearInputInfosGroup>();

		private InputInfoCollection _BaseInputs;

		private AtOrNearInputInfosGroup _CurrentGroup;
		private AtOrNearInputInfosGroup CurrentGroup
		{
			get
			{
				// Every forwarded input property comes through here, so the type must be chosen
				// before any of them is read.
				Parameter atOrNearType = AtOrNearType;
				if (atOrNearType == null)
				{
					throw new System.InvalidOperationException("At or near type not set");
				}
				int atOrNearTypeId = atOrNearType.ParameterId;

				if (_CurrentGroup == null)
				{
					// On first selection every group is cleared, so exactly one group ends up
					// marked selected.
					_InternalDictionary.Values.ForEach(x => x.IsSelected = false);
					// Throws KeyNotFoundException if the type's id was not among the parameters
					// looked up in the constructor.
					_CurrentGroup = _InternalDictionary[atOrNearTypeId];
					_CurrentGroup.IsSelected = true;
				}
				else if (_CurrentGroup.AtOrNearType.ParameterId != atOrNearTypeId)
				{
					// Switching types only deselects the old group; its input values are left as
					// they were.
					_CurrentGroup.IsSelected = false;
					_CurrentGroup = _InternalDictionary[atOrNearTypeId];
					_CurrentGroup.IsSelected = true;
				}

				return _CurrentGroup;
			}
		}
		#endregion Properties

		public IInputInfo<Parameter> Type { get; private set; }
		public IInputInfo<string> TravelDirection { get; private set; }

		#region Input Info Overloads
		public override IInputInfo<Parameter> Category1
		{
			get { return CurrentGroup.Category1; }
		}

		public override IInputInfo<Parameter> Category2
		{
			get { return CurrentGroup.Category2; }
		}

		public override IInputInfo<Parameter> Category3
		{
			get { return CurrentGroup.Category3; }
		}

		public override IInputInfo<Parameter> Category4
		{
			get { return CurrentGroup.Category4; }
		}

		public override IInputInfo<Parameter> Category5
		{
			get { return CurrentGroup.Category5; }
		}

		public override IInputInfo<string> NumberRange
		{
			get { return CurrentGroup.NumberRange; }
		}

		public override IInputInfo<string> PreDirection
		{
			get { return CurrentGroup.PreDirection; }
		}

		public override IInputInfo<string> Name
		{
			get { return CurrentGroup.Name; }
		}

		public override IInputInfo<string> Suffix
		{
			get { return CurrentGroup.Suffix; }
		}

		public override IInputInfo<string> PostDirection
		{
			get { return CurrentGroup.PostDirection; }
		}

		public override IInputInfo<string> OccupancyCode
		{
			get { return CurrentGroup.OccupancyCode; }
		}

		public override IInputInfo<string> OccupancyNumber
		{
			get { return CurrentGroup.OccupancyNumber; }
		}

		public override IInputInfo<string> XPreDirection
		{
			get { return CurrentGroup.XPreDirection; }
		}

		public override IInputInfo<string> XName
		{
			get { return CurrentGroup.XName; }
		}

		public override IInputInfo<string> XSuffix
		{
			get { return CurrentGroup.XSuffix; }
		}

		public override IInputInfo<string> XPostDirection
		{
			get { return CurrentGroup.XPostDirection; }
		}

		public override IInputInfo<string> Area
		{
			get { return CurrentGroup.Area; }
		}

		public override IInputInfo<string> Other
		{
			get { return CurrentGroup.Other; }
		}

		public override IInputInfo<string> City
		{
			get { return CurrentGroup.City; }
		}

		public override IInputInfo<Parameter> State
		{
			get { return CurrentGroup.State; }
		}

		public override IInputInfo<string> ZipCode
		{
			get { return CurrentGroup.ZipCode; }
		}
		#endregion Input Info Overloads

		public AtOrNearInputInfos(IModuleInternal module)
			: base(module)
		{
			Type = new InputInfo<Parameter>("ddlAtNear", module);
			TravelDirection = new InputInfo<string>("ddlTravelDirection", module);

			_BaseInputs = new InputInfoCollection(module) { Type, TravelDirection };
			Add(_BaseInputs);

			// Fill in the AtOrNear Type dictionary
			foreach (var parameter in Parameter.Lookup(AT_OR_NEAR_TYPES_PARAMETER_CATEGORY))
			{
				var group = new AtOrNearInputInfosGroup(module, parameter);
				// Dictionary.Add throws if the lookup returns two parameters with the same
				// ParameterId.
				_InternalDictionary.Add(parameter.ParameterId, group);
			}
		}

		public override IEnumerator<IInputInfo> GetEnumerator()
		{
			return AtOrNearType == null
				? base.GetEnumerator() // If there is no at or near type selected, we only want the base AtOrNear inputs
				: base.GetEnumerator().Concat(CurrentGroup.GetEnumerator()); // Otherwise, we want the whole enchilada, all the way down to the 5 categories
		}

		public override void Reset()
		{
			// Resets only the group used most recently; _CurrentGroup itself stays set and is
			// re-checked against the type on the next access.
			var currentGroup = _CurrentGroup;
			if (currentGroup != null)
			{
				currentGroup.Reset();
			}
			_AtOrNearType = null;
			// Only base inputs that exist are reset, highest Sequence first.
			foreach (var input in _BaseInputs.Where(x => x.Exists).OrderByDescending(x => x.Input.Sequence))
			{
				input.Reset();
			}
		}

		public override void LoadFrom(IDataFramework value)
		{
			// Base inputs load first so a type coming from the Type input is seen before falling
			// back to the incident record.
			_BaseInputs.LoadFrom(value);

			// Check for At or Near type
			if (AtOrNearType == null)
			{
				// The value must be an Incident, or the cast throws InvalidCastException; a
				// TypeParameterId of 0 counts as no type recorded.
				var atOrNear = ((Incident) value).AtOrNear;
				if (atOrNear != null && atOrNear.TypeParameterId != 0)
				{
					AtOrNearType = Parameter.Lookup(atOrNear.TypeParameterId);
				}
			}

			// If at or near type is set, load that information
			if (AtOrNearType != null)
			{
				// Runs after the type is settled, so CurrentGroup selects the group matching the
				// loaded type.
				CurrentGroup.LoadFrom(value);
			}
		}

		public override void CopyTo(IDataFramework value)
		{
			base.CopyTo(value);

			// If at or near type is not set, fill it in
			var atOrNear = ((Incident) value).AtOrNear;
			// Only fills a missing type id: a record already holding a nonzero id keeps it, and
			// nothing is written when no type is selected.
			if (atOrNear != null && atOrNear.TypeParameterId == 0 && AtOrNearType != null)
			{
				atOrNear.TypeParameterId = AtOrNearType.ParameterId;
			}
		}
	}
}
