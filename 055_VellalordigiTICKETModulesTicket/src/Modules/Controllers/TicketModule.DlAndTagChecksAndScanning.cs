using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.Decal;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.Location;
using Vellalor.digiTICKET.Decoding.StateDecal;
using Vellalor.digiTICKET.Decoding.Vehicle;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers
{
    /// <summary>
    /// The licence and tag placeholders, the print and finalizing pages, the toolbar actions and
    /// the scan handling the customer modules build on.
    /// </summary>
    public abstract partial class TicketModule
    {
        #region Licence and tag placeholders

        /// <summary>
        /// The licence numbers that mean the defendant has none.
        /// </summary>
        protected virtual IEnumerable<string> NoDlNumberCheckValues
        {
            get { return new[] { "NO DL", "NONE" }; }
        }

        /// <summary>
        /// The licence states that mean there is no licence state.
        /// </summary>
        protected virtual IEnumerable<string> NoDlStateCheckValues
        {
            get { return new[] { "NA", "OTHER" }; }
        }

        /// <summary>
        /// The tag numbers that mean the vehicle has no usable tag.
        /// </summary>
        protected virtual IEnumerable<string> NoTagNumberCheckValues
        {
            get { return new[] { "NO TAG", "NONE" }; }
        }

        /// <summary>
        /// The licence state written in when there is no licence number.
        /// </summary>
        protected virtual IParameter NoDlNumberStateValue
        {
            get { return ParameterCache.Default.Lookup("States", NoDlStateCheckValues.First()); }
        }

        /// <summary>
        /// The tag state written in when there is no tag number.
        /// </summary>
        protected virtual IParameter NoTagNumberStateValue
        {
            get { return ParameterCache.Default.Lookup("States", NoDlStateCheckValues.First()); }
        }

        /// <summary>
        /// The licence fields required only while there is a licence number.
        /// </summary>
        protected virtual IEnumerable<IInputInfo> NoDlNumberRequiredFields
        {
            get
            {
                return new List<IInputInfo>
                {
                    IncidentInputs.DriverLicense.State,
                    IncidentInputs.DriverLicense.Class,
                    IncidentInputs.DriverLicense.Expiration.Month,
                    IncidentInputs.DriverLicense.Expiration.Year
                };
            }
        }

        /// <summary>
        /// The licence fields required only while there is a licence state.
        /// </summary>
        protected virtual IEnumerable<IInputInfo> NoDlStateRequiredFields
        {
            get
            {
                return new List<IInputInfo>
                {
                    IncidentInputs.DriverLicense.Class,
                    IncidentInputs.DriverLicense.Expiration.Month,
                    IncidentInputs.DriverLicense.Expiration.Year
                };
            }
        }

        /// <summary>
        /// The tag fields required only while there is a tag number.
        /// </summary>
        protected virtual IEnumerable<IInputInfo> NoTagNumberRequiredFields
        {
            get { return new List<IInputInfo> { IncidentInputs.Vehicle.Tag.State }; }
        }

        /// <summary>
        /// The licence class takes its placeholder while there is no licence state, else its default.
        /// </summary>
        protected virtual IEnumerable<TrueFalseInputValueSetter> DlStateFieldDefaults
        {
            get { return new[] { new TrueFalseInputValueSetter(IncidentInputs.DriverLicense.Class, DefaultDefendantDlClassParking, DefaultDefendantDlClass) }; }
        }

        /// <summary>
        /// The licence class the page XML gives as the input's default.
        /// </summary>
        protected virtual string DefaultDefendantDlClass
        {
            get { return IncidentInputs.DriverLicense.Class.Exists ? IncidentInputs.DriverLicense.Class.Input.DefaultValue : null; }
        }

        /// <summary>
        /// The licence class placeholder for a citation without a licence.
        /// </summary>
        protected virtual string DefaultDefendantDlClassParking
        {
            get { return NoDlStateCheckValues.First(); }
        }

        /// <summary>
        /// The licence fields stop being required (parking, or a placeholder number), or become
        /// required again.
        /// </summary>
        protected virtual void TriggerDlNumberCheck(string checkValue)
        {
            var noDlNumber = NoDlNumberCheckValues.Contains(checkValue ?? IncidentInputs.DriverLicense.Number.Value ?? string.Empty);
            foreach (var item in NoDlNumberRequiredFields)
            {
                item.IsRequired = !noDlNumber && !IsParkingChecked;
            }
        }

        /// <summary>
        /// Called when licence information is set (number, state or parking).
        /// </summary>
        protected virtual void TriggerDLInfoSet([NotNull] string checkValue)
        {
            TriggerDlNumberCheck(null);
        }

        #endregion

        #region Pages and toolbar actions

        protected bool HasPrinted
        {
            get { return ModuleStateContainsFlag(ModuleStates.Printed); }
        }

        /// <summary>
        /// The page holding the print inputs.
        /// </summary>
        protected virtual Page PrintPage
        {
            get { return IncidentInputs.Printing.PrintViolations.Page ?? IncidentInputs.Printing.PrintButton.Page; }
        }

        /// <summary>
        /// The first page of the finalizing steps (print, signature, comments).
        /// </summary>
        protected virtual Page FinalizingPage
        {
            get { return PrintPage ?? CompletePage; }
        }

        protected void ClearSignature()
        {
            SignatureController.Clear();
        }

        protected void ShowTicketLookup()
        {
            ViolationsController.ShowViolationLookup();
        }

        /// <summary>
        /// Locks the violation inputs that may change only while no violation is added; the
        /// common violation inputs have none.
        /// </summary>
        protected virtual void TriggerEnableDisableViolationList()
        {
        }

        /// <summary>
        /// Shows the at-or-near inputs of the type whose key is the new value (none for no value).
        /// </summary>
        protected void SetAtOrNearType(string oldValue, string newValue)
        {
            IParameter type = null;
            if (!string.IsNullOrEmpty(newValue))
            {
                ParameterCache.Default.TryLookup(InputInfos.AtOrNearInputCollection.AT_OR_NEAR_TYPES_PARAMETER_CATEGORY, newValue, out type);
            }
            IncidentInputs.AtOrNear.AtOrNearType = type;
        }

        /// <summary>
        /// Whether the selected violation, or else the selected ordinance, is a speeding one.
        /// </summary>
        protected bool IsSpeeding()
        {
            var ordinance = ViolationsController.SelectedViolation != null ? ViolationsController.SelectedViolation.Ordinance : ViolationsController.SelectedOrdinance;
            return ordinance != null && IsSpeeding(ordinance);
        }

        /// <summary>
        /// The numbers (years) from start to end, both included, in that order.
        /// </summary>
        protected static IEnumerable<string> DataSourceFromRange(int start, int end)
        {
            int step = start <= end ? 1 : -1;
            for (int i = start; i != end + step; i += step)
            {
                yield return i.ToString();
            }
        }

        #endregion

        #region Scanning

        /// <summary>
        /// Each decoded object fills the inputs it matches.
        /// </summary>
        public override bool TryProcessScan(IEnumerable<IDecodedObject> decodedObjects)
        {
            if (decodedObjects == null) throw new ArgumentNullException("decodedObjects");
            var context = new ScannedValueContext();
            var result = false;
            foreach (var value in decodedObjects)
            {
                OnScan(context, value);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// The reasons a scanned object may not be taken; none by default.
        /// </summary>
        protected virtual IEnumerable<ValidationResult> ValidateScan([NotNull] IDecodedObject value)
        {
            return Enumerable.Empty<ValidationResult>();
        }

        protected virtual void OnScan(ITypeDescriptorContext context, [NotNull] IDecodedObject value)
        {
            ValidationResult error;
            if (ValidateScan(value).TryGetFirst(out error))
            {
                throw new ValidationException(error, null, null);
            }
            if (value is IDecodedOperator)
                OnScan(context, (IDecodedOperator)value);
            else if (value is IDecodedVehicleRegistration)
                IncidentInputs.Vehicle.TrySetValue(context, (IDecodedVehicleRegistration)value);
            else if (value is IDecodedVehicle)
                IncidentInputs.Vehicle.TrySetValue(context, (IDecodedVehicle)value);
            else if (value is IDecodedVin)
                IncidentInputs.Vehicle.TrySetValue(context, (IDecodedVin)value);
            else if (value is IDecodedStateDecal)
                IncidentInputs.Vehicle.TrySetValue(context, (IDecodedStateDecal)value);
            else if (value is IDecodedLocation)
                IncidentInputs.AtOrNear.TrySetValue(context, (IDecodedLocation)value);
            else if (value is IDecodedDecal)
                OnScan(context, (IDecodedDecal)value);
        }

        /// <summary>
        /// A driver licence fills the defendant and the licence inputs.
        /// </summary>
        protected virtual bool OnScan(ITypeDescriptorContext context, [NotNull] IDecodedOperator decodedOperator)
        {
            var result = IncidentInputs.Defendant.TrySetValue(context, decodedOperator);
            return IncidentInputs.DriverLicense.TrySetValue(context, decodedOperator) || result;
        }

        /// <summary>
        /// Parking decals are customer-specific; none is taken by default.
        /// </summary>
        protected virtual bool OnScan(ITypeDescriptorContext context, [NotNull] IDecodedDecal decodedDecal)
        {
            return false;
        }

        #endregion
    }
}
