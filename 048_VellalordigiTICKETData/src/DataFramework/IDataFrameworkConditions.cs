/*
 * Data framework entity that exposes an IList of grouped parameters.
 */
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Data.DataFramework {
	public interface IDataFrameworkConditions : IDataFramework {
		IList<GroupedParameter> ParameterGroup {
			get;
		}
	}
}
