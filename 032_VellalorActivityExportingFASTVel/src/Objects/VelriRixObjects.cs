/*
 * Plain data classes describe a citation. Citation is the root and groups an array of Charge
 * records, a Citedperson, an Information block and a Vehicleview. Information in turn holds a
 * Courtinformation and an array of Customfield label/value pairs, and Vehicleview holds an array
 * of Owner names. Every class has only public auto-properties with getters and setters, and none
 * has a constructor or logic.
 */
using System;

namespace Vellalor.Activity.Exporting.FAST.VelriRix.Objects
{
    public class Charge
    {
        public string Description { get; set; }
        public bool IsWarning { get; set; }
        public string Number { get; set; }
        public string StateCode { get; set; }
    }

    public class Citedperson
    {
        public string Apartment { get; set; }
        public string CellPhone { get; set; }
        public string City { get; set; }
        /// <summary>
        /// Nullable, so an unset birth date stays null rather than DateTime.MinValue; the two
        /// license dates work the same way.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }
        public string Ethnicity { get; set; }
        public string EyeColor { get; set; }
        public string First { get; set; }
        public string FullName { get; set; }
        public string HairColor { get; set; }
        /// <summary>
        /// Height and Weight are plain ints, so an unset value reads as 0 and cannot be told apart
        /// from a real zero.
        /// </summary>
        public int Height { get; set; }
        public string HomePhone { get; set; }
        public bool IsOperatorLicenseCommercial { get; set; }
        public string Last { get; set; }
        public string Middle { get; set; }
        public string OperatorLicense { get; set; }
        public DateTime? OperatorLicenseIssueDate { get; set; }
        public string OperatorLicenseState { get; set; }
        public string OperatorLicenseType { get; set; }
        public string PostalCode { get; set; }
        public string Race { get; set; }
        public string Sex { get; set; }
        public string State { get; set; }
        public string StreetAddress { get; set; }
        public string Suffix { get; set; }
        public int Weight { get; set; }
    }

    public class Courtinformation
    {
        /// <summary>
        /// Null when no court date is set.
        /// </summary>
        public DateTime? CourtDate { get; set; }
    }

    public class Customfield
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }

    public class Information
    {
        public string CitationNumber { get; set; }
        public string CitedBy { get; set; }
        public string CitedByBadgeNumber { get; set; }
        public DateTime? CitedDateTime { get; set; }
        public Courtinformation CourtInformation { get; set; }
        public Customfield[] CustomFields { get; set; }
        /// <summary>
        /// Id is a plain int and defaults to 0 when unset.
        /// </summary>
        public int Id { get; set; }
        public string InitialDivision { get; set; }
        public bool IsAccident { get; set; }
        /// <summary>
        /// Unlike the other flags in this class, this one is nullable, so unknown stays distinct
        /// from false.
        /// </summary>
        public bool? IsCommercialVehicle { get; set; }
        public bool IsHazardousMaterial { get; set; }
        public bool IsParkingViolation { get; set; }
        public bool IsVehicleSearched { get; set; }
        public string OccurenceCity { get; set; }
        public string OccurenceState { get; set; }
        public string OccurenceAddress { get; set; }
    }

    public class Citation
    {
        /// <summary>
        /// The array properties (Charges, CustomFields, Owners) start null, since nothing
        /// initialises them, so readers must check for null before iterating.
        /// </summary>
        public Charge[] Charges { get; set; }
        public Citedperson CitedPerson { get; set; }
        public Information Information { get; set; }
        public Vehicleview VehicleView { get; set; }
    }

    public class Owner
    {
        public string FullName { get; set; }
    }

    public class Vehicleview
    {
        public string Color1 { get; set; }
        public string Color2 { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public Owner[] Owners { get; set; }
        public string PlateNumber { get; set; }
        public string PlateState { get; set; }
        public string PlateYear { get; set; }
        public string Style { get; set; }
        public string Vin { get; set; }
        /// <summary>
        /// Year is a nullable int, while PlateYear is kept as a string.
        /// </summary>
        public int? Year { get; set; }
    }



}
