/*
 * Gathers the input controls that describe one vehicle on a ticket and fills them from decoded
 * vehicle, VIN, registration or state-decal data. The short constructor builds every child input
 * from one shared controller and the element-name constants. The long constructor takes the
 * children ready-made and rejects nulls before storing them. AllInputs adds all the children to
 * the base inputs, so code that walks AllInputs reaches them too. Each TrySetValue overload pushes
 * decoded fields into the matching children and returns true if any child reported a change. The
 * registration and decal overloads reuse the vehicle and VIN overloads rather than repeating those
 * fields.
 */
using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding.StateDecal;
using Vellalor.digiTICKET.Decoding.Vehicle;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
    /// <summary>
    /// Registered with the base as a container under VEHICLE_CONTAINER_INPUT_NAME. Its children are
    /// either single inputs or nested collections (Tag, Owner, Weight).
    /// </summary>
    public class VehicleInputCollection : InputInfo
    {
        /// <summary>
        /// Element names the short constructor passes to the controller, one per child input.
        /// Renaming one changes which element that child is bound to. There is no constant for an
        /// actual weight: that slot is built with a null name.
        /// </summary>
        public const string CHARGED_WEIGHT_INPUT_NAME = "txtChargedWeight";
        public const string COLOR_INPUT_NAME = "ddlColor";
        public const string HAZ_MAT_PLACARD_INPUT_NAME = "chkHazMatPlacard";
        public const string IS_COMMERCIAL_INPUT_NAME = "chkCommercial";
        public const string IS_INVOLVED_INPUT_NAME = "chkVehicleInvolved";
        public const string IS_OVERWEIGHT_INPUT_NAME = "chkIsOverweight";
        public const string IS_SIXTEEN_PLUS_PERSONS_INPUT_NAME = "chkSixteenPlusPersons";
        public const string LEGAL_WEIGHT_INPUT_NAME = "txtLegalWeight";
        public const string MAKE_INPUT_NAME = "cboMake";
        public const string MODEL_INPUT_NAME = "txtModel";
        public const string MODEL_YEAR_INPUT_NAME = "cboModelYear";
        public const string STYLE_INPUT_NAME = "ddlStyle";
        public const string VEHICLE_CONTAINER_INPUT_NAME = "cntVehicle";
        public const string VIN_INPUT_NAME = "txtVIN";

        /// <summary>
        /// Each backing field is written once, by the constructor through its property's private
        /// setter. Nothing else in this class reassigns them.
        /// </summary>
        private IInputInfo<IParameter> color;
        /// <summary>
        /// The flags below, and ModelYear, use nullable input infos. IsInvolved is a plain bool
        /// input.
        /// </summary>
        private INullableInputInfo<bool> isCommercial;
        private INullableInputInfo<bool> isHazMatPlacard;
        private IInputInfo<bool> isInvolved;
        private INullableInputInfo<bool> isOverweight;
        private INullableInputInfo<bool> isSixteenPlusPersons;
        private IInputInfo<string> make;
        private IInputInfo<string> model;
        private INullableInputInfo<int> modelYear;
        /// <summary>
        /// Owner, Tag and Weight are nested collections. The TrySetValue overloads reach into Tag's
        /// Number, State and Expiration inputs directly.
        /// </summary>
        private VehicleOwnerInputCollection owner;
        private IInputInfo<IParameter> style;
        private VehicleTagInputCollection tag;
        private IInputInfo<string> vin;
        private AllowedChargedActualInputCollection weight;

        public IInputInfo<IParameter> Color
        {
            get
            {
                return color;
            }
            private set
            {
                color = value;
            }
        }
        public INullableInputInfo<bool> IsCommercial
        {
            get
            {
                return isCommercial;
            }
            private set
            {
                isCommercial = value;
            }
        }
        public INullableInputInfo<bool> IsHazMatPlacard
        {
            get
            {
                return isHazMatPlacard;
            }
            private set
            {
                isHazMatPlacard = value;
            }
        }
        public IInputInfo<bool> IsInvolved
        {
            get
            {
                return isInvolved;
            }
            private set
            {
                isInvolved = value;
            }
        }
        public INullableInputInfo<bool> IsOverweight
        {
            get
            {
                return isOverweight;
            }
            private set
            {
                isOverweight = value;
            }
        }
        public INullableInputInfo<bool> IsSixteenPlusPersons
        {
            get
            {
                return isSixteenPlusPersons;
            }
            private set
            {
                isSixteenPlusPersons = value;
            }
        }
        public IInputInfo<string> Make
        {
            get
            {
                return make;
            }
            private set
            {
                make = value;
            }
        }
        public IInputInfo<string> Model
        {
            get
            {
                return model;
            }
            private set
            {
                model = value;
            }
        }
        public INullableInputInfo<int> ModelYear
        {
            get
            {
                return modelYear;
            }
            private set
            {
                modelYear = value;
            }
        }
        public VehicleOwnerInputCollection Owner
        {
            get
            {
                return owner;
            }
            private set
            {
                owner = value;
            }
        }
        public IInputInfo<IParameter> Style
        {
            get
            {
                return style;
            }
            private set
            {
                style = value;
            }
        }
        public VehicleTagInputCollection Tag
        {
            get
            {
                return tag;
            }
            private set
            {
                tag = value;
            }
        }
        public IInputInfo<string> Vin
        {
            get
            {
                return vin;
            }
            private set
            {
                vin = value;
            }
        }
        public AllowedChargedActualInputCollection Weight
        {
            get
            {
                return weight;
            }
            private set
            {
                weight = value;
            }
        }

        /// <summary>
        /// Builds a new sequence on every read: the base inputs followed by these fourteen children
        /// in a fixed order. Owner, Tag and Weight appear as single entries here, so whether their
        /// inner inputs are visited depends on how those collections are walked.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<IInputInfo> AllInputs
        {
            get
            {
                return base.AllInputs
                    .Concat(new IInputInfo[]
                    {
                        IsInvolved,
                        Color,
                        IsCommercial,
                        IsHazMatPlacard,
                        IsOverweight,
                        IsSixteenPlusPersons,
                        Make,
                        Model,
                        ModelYear,
                        Owner,
                        Style,
                        Tag,
                        Vin,
                        Weight
                    });
            }
        }

        /// <summary>
        /// Convenience constructor: every child shares the given controller. Weight gets no
        /// container and a null actual name, so only the legal (allowed) and charged weight names
        /// are supplied.
        /// </summary>
        public VehicleInputCollection([NotNull] IInputElementsController controller)
            : this(
            controller: controller,
            isInvolved: new InputInfo<bool>(inputElementsController: controller, inputName: IS_INVOLVED_INPUT_NAME),
            vin: new InputInfo<string>(inputElementsController: controller, inputName: VIN_INPUT_NAME),
            make: new InputInfo<string>(inputElementsController: controller, inputName: MAKE_INPUT_NAME),
            model: new InputInfo<string>(inputElementsController: controller, inputName: MODEL_INPUT_NAME),
            modelYear: new NullableInputInfo<int>(inputElementsController: controller, inputName: MODEL_YEAR_INPUT_NAME),
            color: new InputInfo<IParameter>(inputElementsController: controller, inputName: COLOR_INPUT_NAME),
            style: new InputInfo<IParameter>(inputElementsController: controller, inputName: STYLE_INPUT_NAME),
            tag: new VehicleTagInputCollection(controller),
            isCommercial: new NullableInputInfo<bool>(inputElementsController: controller, inputName: IS_COMMERCIAL_INPUT_NAME),
            isHazMatPlacard: new NullableInputInfo<bool>(inputElementsController: controller, inputName: HAZ_MAT_PLACARD_INPUT_NAME),
            isOverweight: new NullableInputInfo<bool>(inputElementsController: controller, inputName: IS_OVERWEIGHT_INPUT_NAME),
            isSixteenPlusPersons: new NullableInputInfo<bool>(inputElementsController: controller, inputName: IS_SIXTEEN_PLUS_PERSONS_INPUT_NAME),
            weight: new AllowedChargedActualInputCollection(
                controller: controller,
                container: null,
                allowedName: LEGAL_WEIGHT_INPUT_NAME,
                chargedName: CHARGED_WEIGHT_INPUT_NAME,
                actualName: null),
            owner: new VehicleOwnerInputCollection(controller))
        {
        }
        /// <summary>
        /// Takes fully built children, for example so a caller can supply its own implementations.
        /// The base constructor runs first with the container name. The children are then checked
        /// in order, and the first null one raises ArgumentNullException naming that parameter.
        /// </summary>
        public VehicleInputCollection(
            [NotNull] IInputElementsController controller,
            [NotNull] IInputInfo<bool> isInvolved,
            [NotNull] IInputInfo<string> vin,
            [NotNull] IInputInfo<string> make,
            [NotNull] IInputInfo<string> model,
            [NotNull] INullableInputInfo<int> modelYear,
            [NotNull] IInputInfo<IParameter> color,
            [NotNull] IInputInfo<IParameter> style,
            [NotNull] VehicleTagInputCollection tag,
            [NotNull] INullableInputInfo<bool> isCommercial,
            [NotNull] INullableInputInfo<bool> isHazMatPlacard,
            [NotNull] INullableInputInfo<bool> isOverweight,
            [NotNull] INullableInputInfo<bool> isSixteenPlusPersons,
            [NotNull] AllowedChargedActualInputCollection weight,
            [NotNull] VehicleOwnerInputCollection owner)
            : base(controller, VEHICLE_CONTAINER_INPUT_NAME)
        {
            if (isInvolved == null)
                throw new ArgumentNullException("isInvolved");
            if (vin == null)
                throw new ArgumentNullException("vin");
            if (make == null)
                throw new ArgumentNullException("make");
            if (model == null)
                throw new ArgumentNullException("model");
            if (modelYear == null)
                throw new ArgumentNullException("modelYear");
            if (color == null)
                throw new ArgumentNullException("color");
            if (style == null)
                throw new ArgumentNullException("style");
            if (tag == null)
                throw new ArgumentNullException("tag");
            if (isCommercial == null)
                throw new ArgumentNullException("isCommercial");
            if (isHazMatPlacard == null)
                throw new ArgumentNullException("isHazMatPlacard");
            if (isOverweight == null)
                throw new ArgumentNullException("isOverweight");
            if (isSixteenPlusPersons == null)
                throw new ArgumentNullException("isSixteenPlusPersons");
            if (weight == null)
                throw new ArgumentNullException("weight");
            if (owner == null)
                throw new ArgumentNullException("owner");
            // Assignment happens only after every check has passed, so a constructed instance
            // never has a null child.
            IsInvolved = isInvolved;
            Vin = vin;
            Make = make;
            Model = model;
            ModelYear = modelYear;
            Color = color;
            Style = style;
            Tag = tag;
            IsCommercial = isCommercial;
            IsHazMatPlacard = isHazMatPlacard;
            IsOverweight = isOverweight;
            IsSixteenPlusPersons = isSixteenPlusPersons;
            Weight = weight;
            Owner = owner;
        }

        /// <summary>
        /// Copies a decoded vehicle into the children. In each step the child's TrySetValue sits on
        /// the left of the OR, so it always runs. With changes first, short-circuiting would skip
        /// every later setter once one returned true.
        /// </summary>
        public bool TrySetValue(ITypeDescriptorContext context, [NotNull] IDecodedVehicle value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            bool changes = false;
            // A present VIN goes through the VIN overload, which may also set Make and ModelYear
            // from the VIN decode. The two lines after it then try Make and ModelYear again from
            // the vehicle's own fields.
            if (value.VIN != null)
                changes = TrySetValue(context, value.VIN);
            // Example: if the VIN step returned false and Make returns true, changes becomes true.
            // The later setters still run, and changes stays true whatever they return.
            changes = Make.TrySetValue(context, value.Make) || changes;
            changes = ModelYear.TrySetValue(context, value.ModelYear) || changes;
            // The plate number goes into the tag's number input, not a field of this collection.
            changes = Tag.Number.TrySetValue(context, value.PlateNumber) || changes;
            changes = Model.TrySetValue(context, value.Model) || changes;
            changes = Color.TrySetValue(context, value.Color) || changes;
            changes = Style.TrySetValue(context, value.BodyStyle) || changes;
            return changes;
        }
        /// <summary>
        /// Fills inputs from a VIN decode. Vin and Make (from Manufacturer) are always attempted.
        /// ModelYear is attempted only when the decode has a year.
        /// </summary>
        public bool TrySetValue(ITypeDescriptorContext context, [NotNull] IDecodedVin value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            bool changes = Vin.TrySetValue(context, value.Vin);
            changes = Make.TrySetValue(context, value.Manufacturer) || changes;
            // ModelYear is nullable on the decoded value and is unwrapped with Value. Skipping it
            // when absent keeps an existing model year from being targeted with nothing.
            if (value.ModelYear != null)
                changes = ModelYear.TrySetValue(context, value.ModelYear.Value) || changes;
            return changes;
        }
        /// <summary>
        /// Fills inputs from a registration decode, which the cast shows is also an
        /// IDecodedVehicle. The owner is tried first, then the shared vehicle fields, then the
        /// registration state and expiration on the tag.
        /// </summary>
        public bool TrySetValue(ITypeDescriptorContext context, [NotNull] IDecodedVehicleRegistration value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            bool changes = false;
            if (value.Owner != null)
                changes = Owner.TrySetValue(context, value.Owner);
            // Reuses the vehicle overload for VIN, make, year, plate, model, color and style, so
            // those rules live in one place.
            changes = TrySetValue(context, (IDecodedVehicle)value) || changes;
            // RegState is passed without a null check. The expiration below is guarded because
            // ExpDate is nullable and read through Value.
            changes = Tag.State.TrySetValue(context, value.RegState) || changes;
            if (value.ExpDate != null)
                changes = Tag.Expiration.TrySetValue(context, value.ExpDate.Value) || changes;
            return changes;
        }
        /// <summary>
        /// Fills inputs from a state-decal decode: the embedded VIN decode if present, then the
        /// expiration and state on the tag, then the plate number.
        /// </summary>
        public bool TrySetValue(ITypeDescriptorContext context, [NotNull] IDecodedStateDecal value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            bool changes = false;
            // Only the VIN overload is used here, not the vehicle one. A decal therefore sets Vin,
            // Make and ModelYear but never Model, Color or Style.
            if (value.DecodedVin != null)
                changes = TrySetValue(context, value.DecodedVin);
            if (value.ExpDate != null)
                changes = Tag.Expiration.TrySetValue(context, value.ExpDate.Value) || changes;
            // The decal state is applied only when present. Unlike the registration overload, a
            // missing state leaves Tag.State untouched here.
            if (value.DecalState != null)
                changes = Tag.State.TrySetValue(context, value.DecalState) || changes;
            // The plate number is attempted without a null check. Whatever the tag's number input
            // does with a missing value decides the outcome.
            changes = Tag.Number.TrySetValue(context, value.PlateNumber) || changes;
            return changes;
        }
    }
}
