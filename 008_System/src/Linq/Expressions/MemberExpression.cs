/*
 * Represents a member access node in an expression tree. The target expression and member are set
 * once at construction, and the node type is always MemberAccess.
 */
using System;
using System.Reflection;

namespace System.Linq.Expressions
{
    public sealed class MemberExpression : Expression
    {

        public Expression Expression
        {
            get;
            private set;
        }

        public MemberInfo Member
        {
            get;
            private set;
        }

        /// <summary>
        /// The result type is supplied by the caller rather than read from the member.
        /// </summary>
        internal MemberExpression(Expression expression, MemberInfo member, Type type)
            : base(ExpressionType.MemberAccess, type)
        {
            this.Expression = expression;
            this.Member = member;
        }

    }

}
