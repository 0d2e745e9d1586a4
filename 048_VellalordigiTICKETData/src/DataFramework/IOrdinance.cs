/*
 * Describes an ordinance as a get-only record whose lookup values come in pairs: each IParameter
 * property, such as Category1 or CourtType, sits beside an integer id property. The
 * ParameterCategory attribute on the IParameter member names the parameter category it belongs to.
 * Text members marked Localizable also have ILocalized<string> counterparts. An ordinance can be
 * compared for equality with another and carries an active date range through
 * IDataFrameworkActiveDateRange.
 */
namespace Vellalor.digiTICKET.Data.DataFramework {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
    using Vellalor.digiTICKET.Utilities.Localization;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Provides the user-defined functionality for recognized ordinances.</summary>
    public interface IOrdinance : IDataFrameworkServerLookup, IDataFrameworkClientLookup, IExternalMapping, IEquatable<IOrdinance>, IDataFrameworkActiveDateRange, IDataFrameworkBase, IXmlConvertiblePrint, IDatabaseObject, IXmlConvertible {

        /// <summary>
        /// These nullable booleans have three states, and null is distinct from false, so callers
        /// must decide how to treat it.
        /// </summary>
        bool? CanAddMultiple { get; }

        /// <summary>
        /// Categories is a read-only list of IParameter values, offered beside the ten single
        /// CategoryN properties and their nullable ids.
        /// </summary>
        IReadOnlyList<IParameter> Categories { get; }

        [ParameterCategory("OrdinanceCategories1")]
        IParameter Category1 { get; }

        [ParameterCategory("OrdinanceCategories10")]
        IParameter Category10 { get; }

        int? Category10ParameterId { get; }

        int? Category1ParameterId { get; }

        [ParameterCategory("OrdinanceCategories2")]
        IParameter Category2 { get; }

        int? Category2ParameterId { get; }

        [ParameterCategory("OrdinanceCategories3")]
        IParameter Category3 { get; }

        int? Category3ParameterId { get; }

        [ParameterCategory("OrdinanceCategories4")]
        IParameter Category4 { get; }

        int? Category4ParameterId { get; }

        [ParameterCategory("OrdinanceCategories5")]
        IParameter Category5 { get; }

        int? Category5ParameterId { get; }

        [ParameterCategory("OrdinanceCategories6")]
        IParameter Category6 { get; }

        int? Category6ParameterId { get; }

        [ParameterCategory("OrdinanceCategories7")]
        IParameter Category7 { get; }

        int? Category7ParameterId { get; }

        [ParameterCategory("OrdinanceCategories8")]
        IParameter Category8 { get; }

        int? Category8ParameterId { get; }

        [ParameterCategory("OrdinanceCategories9")]
        IParameter Category9 { get; }

        int? Category9ParameterId { get; }

        /// <summary>
        /// CommonListValue is the only member of this interface marked with the Column attribute.
        /// </summary>
        [Column]
        int? CommonListValue { get; }

        [ParameterCategory("CourtTypes")]
        IParameter CourtType { get; }

        /// <summary>
        /// Unlike the nullable CategoryN ids, the court type id is a plain int, so it cannot be
        /// null.
        /// </summary>
        int CourtTypeParameterId { get; }

        [Localizable(true)]
        string Description { get; }

        string DPSCode { get; }

        /// <summary>
        /// Fines are nullable decimals, so a missing fine stays null rather than reading as zero.
        /// </summary>
        decimal? Fine1 { get; }

        decimal? Fine2 { get; }

        decimal? Fine3 { get; }

        decimal? Fine4 { get; }

        decimal? Fine5 { get; }

        /// <summary>
        /// Fines offers fine values as a read-only list of nullable decimals, beside the single
        /// properties Fine1 to Fine5.
        /// </summary>
        IReadOnlyList<decimal?> Fines { get; }

        bool? IsParking { get; }

        bool? IsSpeeding { get; }

        bool? IsTicketUpdateable { get; }

        bool? IsTraffic { get; }

        /// <summary>
        /// Each ILocalized&lt;string&gt; member pairs with a Localizable string property below:
        /// Description, Name, Other and OtherDescription.
        /// </summary>
        ILocalized<string> LocalizedDescription { get; }

        ILocalized<string> LocalizedName { get; }

        ILocalized<string> LocalizedOther { get; }

        ILocalized<string> LocalizedOtherDescription { get; }

        [Localizable(true)]
        string Name { get; }

        [Localizable(true)]
        string Notations { get; }

        /// <summary>
        /// OrdinanceId is a string, unlike the integer id properties of the other interfaces here.
        /// </summary>
        string OrdinanceId { get; }

        [Localizable(true)]
        string Other { get; }

        [Localizable(true)]
        string OtherDescription { get; }

    }
    
}
