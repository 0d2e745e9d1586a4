/*
 * Walks a LINQ expression tree depth-first without rebuilding it: the Expression overload reads
 * NodeType and casts to the matching node class, and each typed overload then passes its child
 * expressions, argument lists and member bindings back through these overloads. Collections go
 * through the generic list helper, which applies the matching overload to each element in order.
 * Constants and parameters are leaves and stop the descent, and node kinds missing from the switch
 * raise ArgumentException. Every method returns void, so a derived visitor gathers results by
 * overriding overloads and keeping its own state.
 */
namespace System.Linq.Expressions
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A base for read-only tree walks: the type is abstract and every overload is protected, so a
    /// derived class starts a walk by calling Visit from its own members.
    /// </summary>
    internal abstract class ExpressionVisitor : Visitor
    {
        protected ExpressionVisitor()
        {
        }

        protected override void Visit(Expression expression)
        {
            // A null child, such as the absent instance of a static method call, is skipped here,
            // so callers can pass optional children without checking them first.
            if (expression != null)
            {
                // The cast in each case picks the typed overload at compile time; for example an
                // Add node is cast to BinaryExpression, so it reaches Visit(BinaryExpression),
                // which then walks Left and Right.
                switch (expression.NodeType)
                {
                    case ExpressionType.Add:
                    case ExpressionType.AddChecked:
                    case ExpressionType.And:
                    case ExpressionType.AndAlso:
                    case ExpressionType.ArrayIndex:
                    case ExpressionType.Coalesce:
                    case ExpressionType.Divide:
                    case ExpressionType.Equal:
                    case ExpressionType.ExclusiveOr:
                    case ExpressionType.GreaterThan:
                    case ExpressionType.GreaterThanOrEqual:
                    case ExpressionType.LeftShift:
                    case ExpressionType.LessThan:
                    case ExpressionType.LessThanOrEqual:
                    case ExpressionType.Modulo:
                    case ExpressionType.Multiply:
                    case ExpressionType.MultiplyChecked:
                    case ExpressionType.NotEqual:
                    case ExpressionType.Or:
                    case ExpressionType.OrElse:
                    case ExpressionType.Power:
                    case ExpressionType.RightShift:
                    case ExpressionType.Subtract:
                    case ExpressionType.SubtractChecked:
                        this.Visit((BinaryExpression)expression);
                        break;
                    case ExpressionType.ArrayLength:
                    case ExpressionType.Convert:
                    case ExpressionType.ConvertChecked:
                    case ExpressionType.Negate:
                    case ExpressionType.UnaryPlus:
                    case ExpressionType.NegateChecked:
                    case ExpressionType.Not:
                    case ExpressionType.Quote:
                    case ExpressionType.TypeAs:
                        this.Visit((UnaryExpression)expression);
                        break;
                    case ExpressionType.Call:
                        this.Visit((MethodCallExpression)expression);
                        break;
                    case ExpressionType.Conditional:
                        this.Visit((ConditionalExpression)expression);
                        break;
                    case ExpressionType.Constant:
                        this.Visit((ConstantExpression)expression);
                        break;
                    case ExpressionType.Invoke:
                        this.Visit((InvocationExpression)expression);
                        break;
                    case ExpressionType.Lambda:
                        this.Visit((LambdaExpression)expression);
                        break;
                    case ExpressionType.ListInit:
                        this.Visit((ListInitExpression)expression);
                        break;
                    case ExpressionType.MemberAccess:
                        this.Visit((MemberExpression)expression);
                        break;
                    case ExpressionType.MemberInit:
                        this.Visit((MemberInitExpression)expression);
                        break;
                    case ExpressionType.New:
                        this.Visit((NewExpression)expression);
                        break;
                    case ExpressionType.NewArrayInit:
                    case ExpressionType.NewArrayBounds:
                        this.Visit((NewArrayExpression)expression);
                        break;
                    case ExpressionType.Parameter:
                        this.Visit((ParameterExpression)expression);
                        break;
                    case ExpressionType.TypeIs:
                        this.Visit((TypeBinaryExpression)expression);
                        break;
                    // Any NodeType value not listed above ends the walk with an ArgumentException
                    // that names the kind, instead of being skipped.
                    default:
                        throw new ArgumentException(string.Format("Unhandled expression type: '{0}'", expression.NodeType));
                }
            }
        }

        /// <summary>
        /// Children are visited in a fixed order: left operand, then right operand, then the
        /// optional conversion lambda, so overrides that record order see them in that sequence.
        /// </summary>
        protected override void Visit(BinaryExpression binary)
        {
            this.Visit(binary.Left);
            this.Visit(binary.Right);
            if (binary.Conversion != null)
            {
                // Conversion is typed as LambdaExpression, so this call goes straight to the
                // lambda overload and bypasses the NodeType switch.
                this.Visit(binary.Conversion);
            }
        }

        protected override void Visit(MemberBinding binding)
        {
            // Bindings have their own kind enumeration, so they are dispatched here and not in the
            // expression switch; each case returns, and only an unknown BindingType reaches the
            // throw.
            switch (binding.BindingType)
            {
                case MemberBindingType.Assignment:
                    this.Visit((MemberAssignment)binding);
                    return;

                case MemberBindingType.MemberBinding:
                    this.Visit((MemberMemberBinding)binding);
                    return;

                case MemberBindingType.ListBinding:
                    this.Visit((MemberListBinding)binding);
                    return;
            }
            throw new ArgumentException(string.Format("Unhandled binding type '{0}'", binding.BindingType));
        }

        protected override void Visit(ReadOnlyCollection<MemberBinding> list)
        {
            // Sends each binding back through the dispatching overload above, by way of the
            // generic helper.
            this.Visit<MemberBinding>(list, new Action<MemberBinding>(this.Visit));
        }

        /// <summary>
        /// The order is test, then true branch, then false branch.
        /// </summary>
        protected override void Visit(ConditionalExpression conditional)
        {
            this.Visit(conditional.Test);
            if (conditional.IfTrue != null)
            {
                this.Visit(conditional.IfTrue);
            }
            if (conditional.IfFalse != null)
            {
                this.Visit(conditional.IfFalse);
            }
        }

        /// <summary>
        /// A constant has no child expressions, so the walk ends here unless a subclass overrides
        /// this.
        /// </summary>
        protected override void Visit(ConstantExpression constant)
        {
        }

        /// <summary>
        /// Only the arguments passed to the Add method are walked; the method itself is a
        /// MethodInfo, not an expression.
        /// </summary>
        protected override void Visit(ElementInit initializer)
        {
            this.Visit(initializer.Arguments);
        }

        protected override void Visit(ReadOnlyCollection<ElementInit> list)
        {
            this.Visit<ElementInit>(list, new Action<ElementInit>(this.Visit));
        }

        protected override void Visit(ReadOnlyCollection<Expression> list)
        {
            this.Visit<Expression>(list, new Action<Expression>(this.Visit));
        }

        /// <summary>
        /// Arguments are visited before the invoked expression, the reverse of the method-call
        /// overload, which visits the target object first.
        /// </summary>
        protected override void Visit(InvocationExpression invocation)
        {
            this.Visit(invocation.Arguments);
            this.Visit(invocation.Expression);
        }

        /// <summary>
        /// Only the body is walked and the parameter declarations are not, so
        /// Visit(ParameterExpression) runs only for parameters that the body uses.
        /// </summary>
        protected override void Visit(LambdaExpression lambdaExpression)
        {
            this.Visit(lambdaExpression.Body);
        }

        /// <summary>
        /// Applies the supplied overload to each element in list order; an empty list does nothing.
        /// </summary>
        protected override void Visit<T>(ReadOnlyCollection<T> list, Action<T> visitor)
        {
            foreach (T local in list)
            {
                visitor(local);
            }
        }

        protected override void Visit(ListInitExpression init)
        {
            // NewExpression is statically typed, so the constructor call goes to
            // Visit(NewExpression) directly, before the element initializers are walked.
            this.Visit(init.NewExpression);
            this.Visit(init.Initializers);
        }

        /// <summary>
        /// Expression is null for static member access, and the dispatching overload ignores null.
        /// </summary>
        protected override void Visit(MemberExpression member)
        {
            this.Visit(member.Expression);
        }

        protected override void Visit(MemberAssignment assignment)
        {
            this.Visit(assignment.Expression);
        }

        protected override void Visit(MemberInitExpression init)
        {
            // The constructor call is walked first, then each binding in order through the binding
            // dispatcher.
            this.Visit(init.NewExpression);
            this.Visit(init.Bindings);
        }

        protected override void Visit(MemberListBinding binding)
        {
            this.Visit(binding.Initializers);
        }

        /// <summary>
        /// Nested bindings recurse back into the binding-list overload, which dispatches each one
        /// again by BindingType.
        /// </summary>
        protected override void Visit(MemberMemberBinding binding)
        {
            this.Visit(binding.Bindings);
        }

        protected override void Visit(MethodCallExpression methodCall)
        {
            // Object is null for static methods; the target is visited before the arguments.
            this.Visit(methodCall.Object);
            this.Visit(methodCall.Arguments);
        }

        protected override void Visit(NewExpression nex)
        {
            this.Visit(nex.Arguments);
        }

        protected override void Visit(NewArrayExpression newArray)
        {
            this.Visit(newArray.Expressions);
        }

        /// <summary>
        /// Parameters are leaves, so nothing lies beneath them to visit.
        /// </summary>
        protected override void Visit(ParameterExpression parameter)
        {
        }

        protected override void Visit(TypeBinaryExpression type)
        {
            this.Visit(type.Expression);
        }

        /// <summary>
        /// Each unary kind routed from the switch, including Quote around a nested lambda,
        /// continues into its single operand.
        /// </summary>
        protected override void Visit(UnaryExpression unary)
        {
            this.Visit(unary.Operand);
        }
    }

}
