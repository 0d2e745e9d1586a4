/*
 * Visits a lambda's expression tree and throws InvalidOperationException for any visited parameter
 * that shares a name with one of the lambda's own parameters but is not equal to it.
 */
namespace System.Linq.jvm
{
	using System;
	using System.Linq.Expressions;
	class ExpressionValidator : ExpressionVisitor
	{
		LambdaExpression _Lambda;

		public ExpressionValidator(LambdaExpression lambda)
		{
			_Lambda = lambda; 
		}

		public void Validate()
		{
			Visit(_Lambda);
		}

		protected override void Visit(ParameterExpression parameter)
		{
			foreach (var item in _Lambda.Parameters)
			{
				if (item.Name == parameter.Name && !item.Equals(parameter))
				{
					throw new InvalidOperationException("Lambda Parameter not in scope");
				}
			}
		}
	}
}
