namespace Vellalor.digiTICKET.Utilities.Annotations
{
	/// <summary>
	/// Names the condition an assertion annotation checks: true, false, null or not null.
	/// </summary>
	public enum AssertionConditionType
	{
		IS_TRUE = 0,
		IS_FALSE = 1,
		IS_NULL = 2,
		IS_NOT_NULL = 3,
	}
}
