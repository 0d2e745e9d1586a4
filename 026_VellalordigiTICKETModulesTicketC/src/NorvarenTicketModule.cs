using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.Decal;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.CustomLookups;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer
{
    internal class NorvarenDecalProvider : CustomLookupContentProvider<IDecodedDecal, NorvarenDecal>
    {
        private static NorvarenDecalProvider _Default = new NorvarenDecalProvider();

        /// <summary>
        /// The <see cref="CustomLookupType"/>.
        /// </summary>
        protected override string CustomLookupType { get { return "NorvarenDecal"; } }

        /// <summary>
        /// Determines whether the <paramref name="decal"/> is a match for <paramref name="decodedDecal"/>.
        /// </summary>
        /// <param name="decodedDecal">The left-hand value.</param>
        /// <param name="decal">The right-hand value.</param>
        protected override bool IsMatch(IDecodedDecal decodedDecal, NorvarenDecal decal)
        {
            // Decal numbers match regardless of letter case, so a scanned lowercase prefix still
            // finds the stored sticker.
            return string.Equals(decodedDecal.DecalNumber, decal.StickerNumber, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the default instance.
        /// </summary>
        public static NorvarenDecalProvider Default { get { return _Default; } }
    }
}

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers
{
    public class Module : TicketModule
    {
        /// <summary>
        /// Determines whether the Print button should be shown.
        /// </summary>
        protected override bool CanPrint { get { return Violations != null && ViolationsController.CanPrint; } }

        /// <summary>
        /// Gets the input elements for the <see cref="Ticket.Modules.InputInfos.IncidentInfo"/>.
        /// </summary>
        public new IncidentInputCollectionPritaNix IncidentInputs { get { return (IncidentInputCollectionPritaNix)base.IncidentInputs; } }

        /// <summary>
        /// Creates a new instance of <see cref="Module"/>.
        /// </summary>
        /// <param name="module">The <see cref="ModuleManagers.PritaNixModuleManager"/>.</param>
        public Module(PritaNixModuleManager module) : base(module)
        {
        }

        /// <summary>
        /// Creates the input elements for the <see cref="Ticket.Modules.InputInfos.IncidentInfo"/> for the module.
        /// </summary>
        /// <param name="controller">The <see cref="IInputElementsController"/>.</param>
        protected override Ticket.Modules.InputInfos.IncidentInputCollection CreateIncidentInputCollection(IInputElementsController controller)
        {
            return new IncidentInputCollectionPritaNix(controller);
        }

        /// <summary>
        /// Adds the <see cref="AtOrNearEvaluation"/> for At Or Near and At Or Near Description.
        /// </summary>
        /// <param name="type">The <see cref="IParameter"/> for the <see cref="IIncident.AtOrNear"/>.</param>
        /// <param name="collection">The <see cref="AtOrNearEvaluationCollectionProvider"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> or <paramref name="collection"/> is null.</exception>
        protected override void AddAtOrNearEvaluations(IParameter type, AtOrNearEvaluationCollectionProvider collection)
        {
            if (type == null) { throw new ArgumentNullException("type"); }
            if (collection == null) { throw new ArgumentNullException("collection"); }
        }

        /// <summary>
        /// Performs operations when a <see cref="IDecodedObject"/> is scanned with the <see cref="ExecutionElement"/> is null. This will cause all <see cref="IScannableElementContainer{ParameterType}"/>s to be processed regardless of the <see cref="ElementType"/>.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/>.</param>
        /// <param name="value">The <see cref="IDecodedObject"/>.</param>
        protected override void OnScan(ITypeDescriptorContext context, IDecodedObject value)
        {
            ValidationResult validateResult;
            // Any scan validation error stops processing before the value is treated as a decal or
            // passed to the base handler.
            if (ValidateScan(value).TryGetFirst(out validateResult))
            {
                throw new ValidationException(validateResult, null, null);
            }
            if (value is IDecodedDecal)
            {
                // A decal that is not found, or that fills no field, is reported to the user as
                // invalid through a validation exception.
                if (!OnScan(context, (IDecodedDecal)value))
                {
                    throw new ValidationException(string.Format(CultureInfo.InvariantCulture, "Not a valid {0}.  Please try again.", "Decal"));
                }
            }
            else
            {
                base.OnScan(context, value);
            }
        }

        /// <summary>
        /// Called when <see cref="IDecodedDecal"/> is scanned.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/>.</param>
        /// <param name="decodedDecal">The <see cref="IDecodedDecal"/>.</param>
        /// <returns>True if search is successful.</returns>
        protected override bool OnScan(ITypeDescriptorContext context, IDecodedDecal decodedDecal)
        {
            NorvarenDecal decal;
            // A lookup hit with an empty sticker number counts as a failed scan, so no fields are
            // filled from a blank record.
            return NorvarenDecalProvider.Default.TryGetItem(decodedDecal, out decal)
                && !string.IsNullOrEmpty(decal.StickerNumber)
                && TrySetDecalValues(context, decal);
        }

        /// <summary>
        /// Sets the <see cref="InputInfo.Value"/>s with the values in the <see cref="NorvarenDecal"/>.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/>.</param>
        /// <param name="value">The <see cref="NorvarenDecal"/>.</param>
        /// <returns>True if any are set to the value.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
        protected bool TrySetDecalValues(ITypeDescriptorContext context, [NotNull] NorvarenDecal value)
        {
            if (value == null) { throw new ArgumentNullException("value"); }
            // The decal number is always written first; each later field is set only when the
            // record holds a value, so existing input is kept for missing data.
            var ret = IncidentInputs.Vehicle.DecalNumber.TrySetValue(context, value.StickerNumber);
            // The call sits left of "|| ret" so it still runs after an earlier success; swapping
            // the operands would short-circuit and skip the remaining fields.
            if (value.AssignedLot != null) { ret = IncidentInputs.AtOrNear.Area.TrySetValue(context, value.AssignedLot) || ret; }
            if (value.BannerId != null) { ret = IncidentInputs.Defendant.IdNumber.TrySetValue(context, value.BannerId) || ret; }
            if (value.BodyStyle != null) { ret = IncidentInputs.Vehicle.Style.TrySetValue(context, value.BodyStyle) || ret; }
            if (value.FirstName != null) { ret = ((PersonInputCollection)IncidentInputs.Defendant).Name.First.TrySetValue(context, value.FirstName) || ret; }
            if (value.LastName != null) { ret = ((PersonInputCollection)IncidentInputs.Defendant).Name.Last.TrySetValue(context, value.LastName) || ret; }
            if (value.LicensePlateNumber != null) { ret = IncidentInputs.Vehicle.Tag.Number.TrySetValue(context, value.LicensePlateNumber) || ret; }
            if (value.LicState != null) { ret = ((IInputInfo)IncidentInputs.Vehicle.Tag.State).TrySetValue(context, value.LicState) || ret; }
            if (value.VehicleColor != null) { ret = IncidentInputs.Vehicle.Color.TrySetValue(context, value.VehicleColor) || ret; }
            if (value.VehicleMake != null) { ret = IncidentInputs.Vehicle.Make.TrySetValue(context, value.VehicleMake) || ret; }
            if (value.VehicleModel != null) { ret = IncidentInputs.Vehicle.Model.TrySetValue(context, value.VehicleModel) || ret; }
            // Model year is set without a null check, unlike the other fields.
            ret = IncidentInputs.Vehicle.ModelYear.TrySetValue(context, value.VehicleYear) || ret;
            return ret;
        }


        /// <summary>
        /// Gets the default <see cref="ICourt"/>
        /// </summary>
        protected override ICourt DefaultCourt { get { return CourtCache.Default.FirstOrDefault(); } }

        /// <summary>
        /// Gets the signature text that should be bolded.
        /// </summary>
        protected override ILocalized<string> SignatureTextBold { get { return new Localized<string>(""); } }

        /// <summary>
        /// Gets the signature text that should not be bolded.
        /// </summary>
        protected override ILocalized<string> SignatureTextNormal { get { return new Localized<string>(""); } }

        protected override void Open(Incident value, bool isNew)
        {
            if (!isNew)
            {
                // An existing incident keeps its stored location type; this is set before the base
                // open so the inputs match the loaded data.
                IncidentInputs.AtOrNear.AtOrNearType = value.AtOrNear.Type;
            }
            base.Open(value, isNew);
        }

        protected override Incident NewDataObject
        {
            get
            {
                var value = base.NewDataObject;
                // New incidents default to the free-form location type on both the inputs and the
                // data object so the two agree.
                IncidentInputs.AtOrNear.AtOrNearType = ParameterCache.Default.Lookup("AtOrNearTypes", "FreeForm");
                value.AtOrNear.Type = ParameterCache.Default.Lookup("AtOrNearTypes", "FreeForm");
                return value;
            }
        }

        protected override IEnumerable<ValidationResult> Validate(string method, string checkValue, IEnumerable<string> memberNames)
        {
            switch (method)
            {
                case "ValidateChargedSpeed": return ValidateChargedSpeed(memberNames);
                case "ValidatePostedSpeed": return ValidatePostedSpeed(memberNames);
                default: return base.Validate(method, checkValue, memberNames);
            }
        }

        private IEnumerable<ValidationResult> ValidatePostedSpeed(IEnumerable<string> memberNames)
        {
            var ordinance = ViolationsController.SelectedOrdinance;
            // A posted speed below 1 is rejected only while the selected ordinance is a speeding
            // one; with no ordinance nothing is checked.
            if (ordinance != null && IsSpeeding(ordinance) && IncidentInputs.Violation.Speeding.Speed.Allowed.Value < 1)
            {
                yield return new ValidationResult("Posted Speed must be greater than 0.", memberNames);
            }
        }

        private IEnumerable<ValidationResult> ValidateChargedSpeed(IEnumerable<string> memberNames)
        {
            var ordinance = ViolationsController.SelectedOrdinance;
            if (ordinance != null && IsSpeeding(ordinance) && IncidentInputs.Violation.Speeding.Speed.Charged.Value < 1)
            {
                yield return new ValidationResult("Charged Speed must be greater than 0.", memberNames);
            }
        }

        protected override string TriggerFired(string method, string oldValue, string newValue)
        {
            string ret = null;
            switch (method)
            {
                case "PopulateDecalFields": TriggerPopulateDecalFields(); break;
                default: ret = base.TriggerFired(method, oldValue, newValue); break;
            }
            return ret;
        }

        private void TriggerPopulateDecalFields()
        {
            var decalScan = IncidentInputs.Vehicle.DecalNumber != null ? IncidentInputs.Vehicle.DecalNumber.Value : string.Empty;
            IDecodedDecal decodedDecal;
            // Re-decodes the typed decal number so manual entry follows the same lookup path as a
            // scan.
            if (!new DecodedDecalProvider().TryGetItem(decalScan, out decodedDecal)
                || !OnScan(new ScannedValueContext(), decodedDecal))
            {
                // The hint shows the expected format using the two-digit current year, so the year
                // part of the example changes every January.
                MessageHandler.ShowInfo(string.Format("No results found for \"{0}\"\r\nPlease make sure decal is formatted like: A{1}-12345", decalScan, DateTime.Now.Year.ToString().Substring(2)), "No Results Found");
            }
        }

        protected override void TriggerDLInfoSet([NotNull] string checkValue)
        {
            // A parking ticket with no license number gets the first "no number" value so license
            // rules are satisfied.
            if (IsParkingChecked && string.IsNullOrEmpty(IncidentInputs.DriverLicense.Number.Value))
            {
                IncidentInputs.DriverLicense.Number.TrySetValue(null, NoDlNumberCheckValues.FirstOrDefault());
            }
            else if (!IsParkingChecked && NoDlNumberCheckValues.Contains(IncidentInputs.DriverLicense.Number.Value))
            {
                IncidentInputs.DriverLicense.Number.ClearValue();
            }
            else
            {
                TriggerDlNumberCheck(null);
            }
        }

        protected override void TriggerDlNumberCheck(string checkValue)
        {
            // A null license number is treated as empty so the placeholder check does not fail on
            // null.
            var isNoDriverNumber = NoDlNumberCheckValues.Contains(IncidentInputs.DriverLicense.Number.Value ?? "");
            var hasDriverInfo = !string.IsNullOrEmpty(IncidentInputs.DriverLicense.Number.Value);
            var isRequired = !IsParkingChecked && !isNoDriverNumber;
            foreach (var item in NoDlNumberRequiredFields)
            {
                // Fields are required only for non-parking tickets with a real license number; a
                // placeholder number also clears them.
                item.IsRequired = isRequired && hasDriverInfo ? true : isRequired;
                if (isNoDriverNumber)
                {
                    item.ClearValue();
                }
            }
        }


        protected override string GetUnboundValue([NotNull] string elementName)
        {
            if (elementName == null) { throw new ArgumentNullException("elementName"); }
            string ret;
            switch (elementName)
            {
                case "chkVehicleInvolved":
                    // The vehicle counts as involved only when it holds more filled fields than
                    // the blank template, e.g. 5 against 3; a stored ticket that dropped its
                    // vehicle holds none.
                    var notEmptyCount = DataObject.Vehicle != null ? DataObject.Vehicle.GetNonEmptyFieldsWithValues().Count() : 0;
                    var emptyCount = Vehicle.GetTemplate(DataFrameworkObject.ClientTemplateParts).GetNonEmptyFieldsWithValues().Count();
                    var isNotEmpty = notEmptyCount > emptyCount;
                    if (!isNotEmpty)
                    {
                        // A vehicle with no more than template values is reset to a fresh
                        // template, dropping any stray partial data.
                        DataObject.Vehicle = Vehicle.GetTemplate(DataFrameworkObject.ClientTemplateParts);
                    }
                    ret = isNotEmpty.ToString();
                    break;
                default: ret = base.GetUnboundValue(elementName); break;
            }
            return ret;
        }
    }
}
