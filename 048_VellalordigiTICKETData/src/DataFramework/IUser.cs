/*
 * Extends a person with login data: user name, role, group links, property collections and
 * password state. Password is the only member declared here with a setter. Properties holds
 * UserProperty records as a list, while PropertyDictionary can be read by int, string or
 * IParameter key.
 */
namespace Vellalor.digiTICKET.Data.DataFramework {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Provides the user-defined functionality for recognized users.</summary>
    public interface IUser : IPerson, IDataFramework, IDataFrameworkBase, IXmlConvertiblePrint, IChangeTracking, IDatabaseSelectable, INotifyPropertyChanged, IExternalMapping, IDatabaseObject, IXmlConvertible {

        int UserId { get; }

        IList<GroupUser> GroupUsers { get; }

        IList<UserProperty> Properties { get; }

        int RoleId { get; }

        IRole Role { get; }
        
        bool? UseActiveDirectory { get; }

        string UserName { get; }

        string Password { get; set; }

        DateTime? PasswordExpiration { get; }

        /// <summary>
        /// PasswordHasExpired is a plain bool, while PasswordExpiration is nullable.
        /// </summary>
        bool PasswordHasExpired { get; }

        string PlainTextPassword { get; }

        IGroup PrimaryGroup { get; }

        IDataFrameworkPropertyDictionary<string> PropertyDictionary { get; }

    }

}
