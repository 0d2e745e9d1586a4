/*
 * Gathers a vehicle's inputs into one collection tied to the given module, and works out how far
 * the charged weight is over the legal weight. The constructor creates thirteen single-value
 * inputs, each with its own string key and the module, and adds them in declaration order. It then
 * appends the tag and owner collections as two nested entries. ChargedOverLegal reads the two
 * weight inputs' current values each time it is called, so it changes as they change.
 */
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
	public class VehicleInputInfos : InputInfoCollection
	{
		public IInputInfo<bool> IsInvolved { get; set; }
		public IInputInfo<string> VIN { get; set; }
		public IInputInfo<string> Make { get; set; }
		public IInputInfo<string> Model { get; set; }
		public IInputInfo<int?> ModelYear { get; set; }
		public IInputInfo<string> Style { get; set; }
		public IInputInfo<string> Color { get; set; }
		public IInputInfo<bool> IsCommercial { get; set; }
		public IInputInfo<bool> IsHazMatPlacard { get; set; }
		public IInputInfo<bool> IsSixteenPlusPersons { get; set; }
		public IInputInfo<bool> IsOverweight { get; set; }
		public IInputInfo<int?> ChargedWeight { get; set; }
		public IInputInfo<int?> LegalWeight { get; set; }
		public VehicleTagInputInfos Tag { get; private set; }
		public VehicleOwnerInputInfos Owner { get; private set; }

		/// <summary>
		/// Charged weight minus legal weight, computed on every read with no stored result: charged
		/// 85000 and legal 80000 give 5000, charged 78000 gives -2000, and a missing value on
		/// either side gives null.
		/// </summary>
		public int? ChargedOverLegal
		{
			get
			{
				return GetValueOverPosted(ChargedWeight.Value, LegalWeight.Value);
			}
		}

		public VehicleInputInfos(IModuleInternal module)
			: base(module)
		{
			IsInvolved = new InputInfo<bool>("chkVehicleInvolved", module);
			VIN = new InputInfo<string>("txtVIN", module);
			Make = new InputInfo<string>("cboMake", module);
			Model = new InputInfo<string>("txtModel", module);
			ModelYear = new InputInfo<int?>("cboModelYear", module);
			Style = new InputInfo<string>("ddlStyle", module);
			Color = new InputInfo<string>("ddlColor", module);
			IsCommercial = new InputInfo<bool>("chkCommercial", module);
			IsHazMatPlacard = new InputInfo<bool>("chkHazMatPlacard", module);
			IsSixteenPlusPersons = new InputInfo<bool>("chkSixteenPlusPersons", module);
			IsOverweight = new InputInfo<bool>("chkIsOverweight", module);
			ChargedWeight = new InputInfo<int?>("txtChargedWeight", module);
			LegalWeight = new InputInfo<int?>("txtLegalWeight", module);
			// Replacing one of these properties through its public setter after construction
			// leaves the original input in the collection.
			this.AddRange(new IInputInfo[]
			{
				IsInvolved,
				VIN,
				Make,
				Model,
				ModelYear,
				Style,
				Color,
				IsCommercial,
				IsHazMatPlacard,
				IsSixteenPlusPersons,
				IsOverweight,
        ChargedWeight,
				LegalWeight
			});

			// Tag is added before Owner, and both come after the thirteen single inputs.
			Tag = new VehicleTagInputInfos(module);
			Owner = new VehicleOwnerInputInfos(module);
			Add(Tag);
			Add(Owner);
		}

		/// <summary>
		/// Negative differences are returned as they are, not clamped to zero.
		/// </summary>
		private static int? GetValueOverPosted(int? value, int? posted)
		{
			return (value.HasValue && posted.HasValue) ? value.Value - posted.Value : (int?)null;
		}
	}
}
