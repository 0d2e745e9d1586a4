/*
 * Describes a group that is also a node in a tree of groups. Through IList<IGroup> and the tree
 * interfaces it holds child groups, while IChildOf<IGroup> and the nullable ParentGroupId link it
 * upward. Filters and GroupUsers are get-only properties of IList type.
 */
namespace Vellalor.digiTICKET.Data.DataFramework {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Collections.Trees;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Provides the user-defined functionality for recognized groups.</summary>
    public interface IGroup : IDataFrameworkServerLookup, IDataFrameworkClientLookup, IDataFrameworkBase, IXmlConvertiblePrint, IDatabaseObject, IXmlConvertible, IEquatable<IGroup>, ITreeNode<IGroup>, ITree<IGroup>, ITreeNodeCollection<IGroup>, IList<IGroup>, ICollection<IGroup>, IEnumerable<IGroup>, IEnumerable, IChildOf<IGroup> {

        string Description { get; }

        IList<Filter> Filters { get; }

        int GroupId { get; }
        
        IList<GroupUser> GroupUsers { get; }

        string Name { get; }

        int? ParentGroupId { get; }

    }

}
