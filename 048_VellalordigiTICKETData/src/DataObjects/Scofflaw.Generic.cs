/*
 * Lets subclasses match against one concrete data framework type; the sealed non-generic IsMatch
 * casts its argument to T and forwards.
 */
namespace Vellalor.digiTICKET.Data.DataObjects {
	public abstract class Scofflaw<T> : Scofflaw where T : DataFramework.IDataFramework {
		#region Construction

		protected Scofflaw() {}

		#endregion

		#region Abstract Members

		public abstract MatchType IsMatch(T value);

		#endregion

		#region Scofflaw Members

		public sealed override MatchType IsMatch(DataFramework.IDataFramework value) {
			return IsMatch((T)value);
		}

		#endregion
	}
}
