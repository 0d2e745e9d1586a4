/*
 * Describes a person whose identifying, contact and address fields are settable, with change
 * tracking and property-change notification for those edits. FullName, HasSignature and
 * Fingerprints have getters only, while Signature itself can be set. Gender is offered both as an
 * IParameter and as its nullable id, and both can be set.
 */
namespace Vellalor.digiTICKET.Data.DataFramework {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Represents the user-defined functionality for a non-specific person.</summary>
    public interface IPerson : IDataFramework, IDataFrameworkBase, IXmlConvertiblePrint, IChangeTracking, IDatabaseSelectable, IDatabaseObject, IXmlConvertible, INotifyPropertyChanged {

        Address Address { get; set; }

        DateTime? DateOfBirth { get; set; }

        string EmailAddress { get; set; }

        IList<Fingerprint> Fingerprints { get; }

        string FirstName { get; set; }

        string FullName { get; }

        IParameter Gender { get; set; }

        int? GenderParameterId { get; set; }

        bool HasSignature { get; }

        string LastName { get; set; }

        string MiddleName { get; set; }

        /// <summary>
        /// PersonId has a setter, unlike the id properties of the lookup interfaces such as IRole
        /// and IGroup.
        /// </summary>
        int PersonId { get; set; }

        string PrimaryPhoneNumber { get; set; }

        Address SecondaryAddress { get; set; }

        string SecondaryPhoneNumber { get; set; }

        Signature Signature { get; set; }

        string SocialSecurityNumber { get; set; }

        string Suffix { get; set; }

    }

}
