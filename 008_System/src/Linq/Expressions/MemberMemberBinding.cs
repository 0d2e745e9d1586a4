using System.Collections.ObjectModel;
using System.Reflection;

namespace System.Linq.Expressions
{
	/// <summary>
	/// Represents initializing members a member of an object that is being
	/// created with a MemberInitExpression.
	/// </summary>
	public sealed class MemberMemberBinding : MemberBinding
	{
		private ReadOnlyCollection<MemberBinding> _Bindings;

		/// <summary>
		/// Gets the collection of mappings of the member to expressions used to
		/// initialize a member of a newly created object.
		/// </summary>
		public ReadOnlyCollection<MemberBinding> Bindings
		{
			get { return _Bindings; }
			private set { _Bindings = value; }
		}

		/// <summary>
		/// The binding type is always MemberBinding. The nested bindings are stored as given and
		/// exposed read-only.
		/// </summary>
		internal MemberMemberBinding(MemberInfo member, ReadOnlyCollection<MemberBinding> bindings)
			: base(MemberBindingType.MemberBinding, member)
		{
			Bindings = bindings;
		}
	}
}
