#region Using Clauses

using System;
using System.Collections.Generic;
using System.Linq;

using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;


#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{

	public partial class Group : DataFrameworkObject, IGroup, IEquatable<IGroup>
	{
		 

/// <summary>
/// Gets the Children.
/// </summary>
/// <value>The Children.</value>
private IEnumerable<IGroup> Children
{
	get
	{
		// Children are not stored; each read filters the whole group cache by parent id, so
		// results reflect the cache at that moment.
		return GroupCache.Default.Where(o => o.ParentGroupId == GroupId);
	}
} 

/// <summary>
/// Gets the Path.
/// </summary>
/// <value>The Path.</value>
public string Path
{
	get
	{
		return DataFrameworkExtends.GetPath(this);
	}
}

	}
}
