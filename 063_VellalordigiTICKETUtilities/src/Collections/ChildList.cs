namespace Vellalor.digiTICKET.Utilities.Collections
{
	/// <summary>
	/// The name its callers give ChildCollection: a list that stamps its owner onto each child.
	/// </summary>
	public class ChildList<TParent, TChild> : ChildCollection<TParent, TChild>
		where TParent : class
		where TChild : IChildOf<TParent>
	{
		public ChildList(TParent parent)
			: base(parent)
		{
		}
	}
}
