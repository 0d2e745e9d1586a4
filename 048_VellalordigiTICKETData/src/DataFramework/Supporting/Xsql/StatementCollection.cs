using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {
	/// <summary>
	/// Collection of <see cref="IStatement" />.
	/// </summary>
	class StatementCollection : CollectionBase<IStatement>, IStatement {
		#region Constructors

		/// <summary>
		/// StatementCollection
		/// </summary>
		public StatementCollection() {
		}

		/// <summary>
		/// StatementCollection
		/// </summary>
		/// <param name="collection">Collection.</param>
		public StatementCollection([NotNull] System.Collections.Generic.IEnumerable<IStatement> collection)
			: base(collection) {
		}

		#endregion

		#region IStatement Members

		/// <summary>
		/// Gets string value.
		/// </summary>
		public string Value {
			get {
				// The statements are joined with semicolons in collection order, with no trailing
				// separator. An empty collection gives an empty string, and nested collections
				// flatten the same way because each one is itself an IStatement.
				return string.Join(";", this.Select(x => x.Value).ToArray());
			}
		}

		#endregion
	}
}
