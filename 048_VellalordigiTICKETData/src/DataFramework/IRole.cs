/*
 * Describes a get-only user role with a key, a Localizable text and its ILocalized counterpart,
 * and an optional link to a group through the nullable GroupId and the Group object.
 */
namespace Vellalor.digiTICKET.Data.DataFramework {
    using System;
    using System.ComponentModel;
    using Vellalor.digiTICKET.Utilities.Localization;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Represents the user-defined functionality for a user role.</summary>
    public interface IRole : IDataFrameworkServerLookup, IDataFrameworkClientLookup, IDataFrameworkBase, IXmlConvertiblePrint, IDatabaseObject, IXmlConvertible, IEquatable<IRole> {

        IGroup Group { get; }

        int? GroupId { get; }

        string Key { get; }

        ILocalized<string> LocalizedText { get; }

        int RoleId { get; }

        [Localizable(true)]
        string Text { get; }

    }

}
