/*
 * Declares the full set of Visit overloads, one for each expression node class, binding class and
 * collection shape, all abstract and protected, so a concrete walker must supply every one;
 * ExpressionVisitor implements them all with a default descent.
 */
namespace System.Linq.Expressions
{
    using System;
    using System.Collections.ObjectModel;

    internal abstract class Visitor
    {
        protected Visitor()
        {
        }

        /// <summary>
        /// Takes a node of any kind; the ExpressionVisitor implementation dispatches on NodeType to
        /// the typed overloads below.
        /// </summary>
        protected abstract void Visit(Expression expression);
        protected abstract void Visit(BinaryExpression binary);
        protected abstract void Visit(MemberBinding binding);
        protected abstract void Visit(ReadOnlyCollection<MemberBinding> list);
        protected abstract void Visit(ConditionalExpression conditional);
        protected abstract void Visit(ConstantExpression constant);
        protected abstract void Visit(ElementInit initializer);
        protected abstract void Visit(ReadOnlyCollection<ElementInit> list);
        protected abstract void Visit(ReadOnlyCollection<Expression> list);
        protected abstract void Visit(InvocationExpression invocation);
        protected abstract void Visit(LambdaExpression lambdaExpression);
        /// <summary>
        /// A generic helper that applies a per-element overload to a collection; the three
        /// collection overloads use it.
        /// </summary>
        protected abstract void Visit<T>(ReadOnlyCollection<T> list, Action<T> visitor);
        protected abstract void Visit(ListInitExpression init);
        protected abstract void Visit(MemberExpression member);
        protected abstract void Visit(MemberAssignment assignment);
        protected abstract void Visit(MemberInitExpression init);
        protected abstract void Visit(MemberListBinding binding);
        protected abstract void Visit(MemberMemberBinding binding);
        protected abstract void Visit(MethodCallExpression methodCall);
        protected abstract void Visit(NewExpression nex);
        protected abstract void Visit(NewArrayExpression newArray);
        protected abstract void Visit(ParameterExpression parameter);
        protected abstract void Visit(TypeBinaryExpression type);
        protected abstract void Visit(UnaryExpression unary);
    }

}
