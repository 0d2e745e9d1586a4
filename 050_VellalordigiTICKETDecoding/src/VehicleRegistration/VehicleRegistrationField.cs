namespace Vellalor.digiTICKET.Decoding.VehicleRegistration
{
    /// <summary>
    /// <para>
    /// Fields for a vehicle registration.
    /// </para>
    /// </summary>
    public enum VehicleRegistrationField : int
    {
        /// <summary>
        /// <para>
        /// Field value will be ignored.
        /// </para>
        /// </summary>
        Ignore,

        /// <summary>
        /// <para>
        /// Full name field.
        /// </para>
        /// </summary>
        NameFull,

        /// <summary>
        /// <para>
        /// First name field.
        /// </para>
        /// </summary>
        FirstName,

        /// <summary>
        /// <para>
        /// Last name field.
        /// </para>
        /// </summary>
        LastName,

        /// <summary>
        /// <para>
        /// Company name field.
        /// </para>
        /// </summary>
        BusnessName,

        /// <summary>
        /// <para>
        /// Address field.
        /// </para>
        /// </summary>
        Address,

        /// <summary>
        /// <para>
        /// Address line field.
        /// </para>
        /// </summary>
        AddressLine1,

        /// <summary>
        /// <para>
        /// Address line field.
        /// </para>
        /// </summary>
        AddressLine2,

        /// <summary>
        /// <para>
        /// Address city field.
        /// </para>
        /// </summary>
        AddressCity,

        /// <summary>
        /// <para>
        /// Address state field.
        /// </para>
        /// </summary>
        AddressState,

        /// <summary>
        /// <para>
        /// Address zipcode field.
        /// </para>
        /// </summary>
        AddressZipCode,

        /// <summary>
        /// <para>
        /// Address country field.
        /// </para>
        /// </summary>
        AddressCountry,

        /// <summary>
        /// <para>
        /// Address county field.
        /// </para>
        /// </summary>
        AddressCounty,

        /// <summary>
        /// <para>
        /// Registration record number.
        /// </para>
        /// </summary>
        RecordNumber,

        /// <summary>
        /// Current registration date.
        /// </summary>
        RegDate,

        /// <summary>
        /// <para>
        /// Current registration year.
        /// </para>
        /// </summary>
        RegYear,

        /// <summary>
        /// <para>
        /// Current registration month.
        /// </para>
        /// </summary>
        RegMonth,

        /// <summary>
        /// <para>
        /// Current registration day.
        /// </para>
        /// </summary>
        RegDay,

        /// <summary>
        /// Expiration date.
        /// </summary>
        ExpDate,

        /// <summary>
        /// <para>
        /// Expiration year.
        /// </para>
        /// </summary>
        ExpYear,

        /// <summary>
        /// <para>
        /// Expiration month.
        /// </para>
        /// </summary>
        ExpMonth,

        /// <summary>
        /// <para>
        /// Expiration day.
        /// </para>
        /// </summary>
        ExpDay,

        /// <summary>
        /// <para>
        /// Original registration date.
        /// </para>
        /// </summary>
        FirstRegDate,

        /// <summary>
        /// <para>
        /// Original registration year.
        /// </para>
        /// </summary>
        FirstRegYear,

        /// <summary>
        /// <para>
        /// Original registration month.
        /// </para>
        /// </summary>
        FirstRegMonth,

        /// <summary>
        /// <para>
        /// Original registration day.
        /// </para>
        /// </summary>
        FirstRegDay,

        /// <summary>
        /// Registration type.
        /// </summary>
        RegType,

        /// <summary>
        /// Registration state.
        /// </summary>
        RegState,

        /// <summary>
        /// <para>
        /// Registration decal.
        /// </para>
        /// </summary>
        RegDecal,

        /// <summary>
        /// Vehicle identification number.
        /// </summary>
        VIN,

        /// <summary>
        /// <para>
        /// License plate number.
        /// </para>
        /// </summary>
        PlateNumber,

        /// <summary>
        /// <para>
        /// Unit number.
        /// </para>
        /// </summary>
        UnitNumber,

        /// <summary>
        /// <para>
        /// Vehicle make.
        /// </para>
        /// </summary>
        Make,

        /// <summary>
        /// <para>
        /// Vehicle model.
        /// </para>
        /// </summary>
        Model,

        /// <summary>
        /// <para>
        /// Vehicle model year.
        /// </para>
        /// </summary>
        ModelYear,

        /// <summary>
        /// <para>
        /// Vehicle body style.
        /// </para>
        /// </summary>
        BodyStyle,

        /// <summary>
        /// <para>
        /// Vehicle color.
        /// </para>
        /// </summary>
        Color,

        /// <summary>
        /// <para>
        /// Vehicle use.
        /// </para>
        /// </summary>
        VehUse,

        /// <summary>
        /// <para>
        /// Vehicle fuel type.
        /// </para>
        /// </summary>
        FuelType,

        /// <summary>
        /// <para>
        /// Vehicle axles.
        /// </para>
        /// </summary>
        Axles,

        /// <summary>
        /// <para>
        /// Vehicle cylinders.
        /// </para>
        /// </summary>
        Cylinders,

        /// <summary>
        /// <para>
        /// Vehicle gross weight.
        /// </para>
        /// </summary>
        GrossWeight,
    }
}
