/*
 * Module record with change tracking and property-change notification; its one own member,
 * ModuleState, is a nullable int that callers may set.
 */
namespace Vellalor.digiTICKET.Data.DataFramework {
    using System.ComponentModel;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Provides the user-defined functionality for recognized modules.</summary>
    public interface IModuleDataObject : IDataFramework, IDataFrameworkBase, IXmlConvertiblePrint, IChangeTracking, IDatabaseSelectable, IDatabaseObject, IXmlConvertible, INotifyPropertyChanged {

        int? ModuleState { get; set; }

    }

}
