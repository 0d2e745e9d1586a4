using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace System.Linq.Expressions
{
    /// <summary>
    /// Represents an initializer for a single element of an <see cref="System.Collections.IEnumerable"/> collection when constructing a new <see cref="System.Collections.IEnumerable"/> object.
    /// </summary>
    public sealed class ElementInit
    {
        /// <summary>
        /// Gets the <see cref="MethodInfo"/> for the <see cref="System.Collections.IList"/>.Add method, or the <see cref="System.Collections.Generic.ICollection{T}"/>.Add method if the collection is a generic collection.
        /// </summary>
        public MethodInfo AddMethod { get; private set; }
        /// <summary>
        /// Gets an <see cref="System.Collections.ObjectModel.ReadOnlyCollection{T}"/> that contains the zero or more arguments of a call to the <see cref="System.Collections.IList"/>.Add method, or the <see cref="System.Collections.Generic.ICollection{T}"/>.Add method if the collection is a generic collection.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<Expression> Arguments { get; private set; }
        /// <summary>
        /// Only code in this assembly can create instances. The arguments are stored exactly as
        /// passed, with no check that they match the parameters of addMethod.
        /// </summary>
        internal ElementInit(MethodInfo addMethod, ReadOnlyCollection<Expression> arguments)
        {
            this.AddMethod = addMethod;
            this.Arguments = arguments;
        }
        /// <summary>
        /// Creates a <see cref="System.String"/> representation the element initialization expression.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> representation of the <see cref="ElementInit"/>.
        /// </returns>
        public override string ToString()
        {
            // The text comes from ExpressionPrinter, so this class holds no formatting logic of
            // its own.
            return ExpressionPrinter.ToString(this);
        }
    }
}
