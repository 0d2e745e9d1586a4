using System;

namespace System.Linq.Expressions
{
	/// <summary>
	/// Represents a named parameter expression.
	/// </summary>
	public sealed class ParameterExpression : Expression, IEquatable<ParameterExpression>
	{
		/// <summary>
		/// Gets the name of the parameter or variable.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Name is stored as given; null is not checked.
		/// </summary>
		internal ParameterExpression(Type type, string name)
			: base(ExpressionType.Parameter, type)
		{
			Name = name;
		}

		/// <summary>
		/// Indicates that the node is equal to another node.
		/// </summary>
		/// <param name="other">The node to compare this node to.</param>
		/// <returns>True if the nodes are equal, otherwise false.</returns>
		public bool Equals(ParameterExpression other)
		{
			// Two nodes are equal only if their names match and the base comparison also holds. A
			// null argument returns false.
			return other != null && other.Name == Name && base.Equals(other);
		}
	}
}
